/*
 * Applies forces to this object's Rigidbody on every frame that a key is held. N pushes along the
 * current velocity scaled by mass, H pushes along local up, B spins around local up, and M cuts
 * the velocity to a tenth.
 */
using UnityEngine;

public class NitroMothafocka : MonoBehaviour
{
    Rigidbody mybody;

    void Start()
    {
        mybody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.N))
        {
            // At zero velocity, normalized returns zero, so N adds no force.
            mybody.AddForce(mybody.velocity.normalized*mybody.mass*500);
        }

        if (Input.GetKey(KeyCode.H))
        {
            mybody.AddForce(transform.up * 50000);
        }

        if (Input.GetKey(KeyCode.B))
        {
            mybody.AddTorque(transform.up * 5000000);
        }

        if (Input.GetKey(KeyCode.M))
        {
        // This runs on every frame the key is held, so speed drops tenfold per frame.
        mybody.velocity = mybody.velocity * .1f;

        }
    }
}
