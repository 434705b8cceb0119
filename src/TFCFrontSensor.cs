using UnityEngine;

/// <summary>
/// The trigger in front of a traffic car: the car stops while it touches a vehicle.
/// </summary>
public class TFCFrontSensor : MonoBehaviour
{
    public TrafficSystemCar parent;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Vehicle"))
        {
            CarCollision carCollision = new CarCollision();
            carCollision.otherName = other.gameObject.name;
            carCollision.responsible = true;

            // Of two cars that see each other, only the first waits.
            TrafficSystemCar otherCar = other.gameObject.GetComponent<TrafficSystemCar>();
            if (otherCar)
            {
                foreach (CarCollision otherCollision in otherCar.carCollisions)
                {
                    if (otherCollision.otherName == parent.name && otherCollision.responsible)
                    {
                        carCollision.responsible = false;
                    }
                }
            }

            parent.carCollisions.Add(carCollision);
            parent.CheckStop();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Vehicle"))
        {
            parent.RemoveFromCollisionList(other.gameObject.name);
            parent.CheckStop();
        }
    }
}
