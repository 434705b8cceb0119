using UnityEngine;

public class MenuController : MonoBehaviour
{
    /// <summary>
    /// The distance between the scene's objects named cityA and cityB.
    /// </summary>
    public static float CalculateMissionDistance(string cityA, string cityB, string truckName)
    {
        return Vector3.Distance(GameObject.Find(cityA).transform.position, GameObject.Find(cityB).transform.position);
    }
}
