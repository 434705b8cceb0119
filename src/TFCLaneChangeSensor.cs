using UnityEngine;

/// <summary>
/// The trigger that CheckSides puts beside a traffic car: a vehicle in the new lane keeps the car in its lane.
/// </summary>
public class TFCLaneChangeSensor : MonoBehaviour
{
    public TrafficSystemCar parent;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Vehicle"))
        {
            parent.pathIsFree = false;
        }
    }
}
