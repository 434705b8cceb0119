using UnityEngine;

public class SteeringWheelRotate : MonoBehaviour
{
    Joystick joystick;
    Vector3 newPos;
    float speed = 10f;

    // Start is called before the first frame update
    void Start()
    {
        joystick = FindObjectOfType<Joystick>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!joystick) return;
        newPos = joystick.newPos;
        // Joystick x across plus or minus MovementRange maps to 0 to -75 degrees. Half range gives
        // -37.5. Unclamped input beyond the range overshoots.
        transform.localEulerAngles = Vector3.LerpUnclamped(Vector3.zero, new Vector3(0, 0, -75), newPos.x / joystick.MovementRange);
    }
}
