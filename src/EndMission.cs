/*
 * Shows the GameController's auto-parking menu when an object named "Parking Lot Collider" enters
 * this trigger while GameController.inGame is set.
 */
using UnityEngine;

public class EndMission : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.name == "Parking Lot Collider" && GameController.inGame)
        {
            FindObjectOfType<GameController>().ShowMenuAutoParking();
        }
    }
}
