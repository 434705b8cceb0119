using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds PathFinder.path from the scene's waypoints. The scene's traffic cars are the pool: a car that is not
/// initialised is put on a random spawn waypoint and started.
/// </summary>
public class PathFinder : MonoBehaviour
{
    public static List<WaypointListItem> path = new List<WaypointListItem>();

    List<int> spawnList = new List<int>();
    TrafficSystemCar[] cars;

    // Start is called before the first frame update
    void Start()
    {
        List<Waypoint> waypoints = new List<Waypoint>();
        foreach (Waypoint waypoint in FindObjectsOfType<Waypoint>())
        {
            if (!waypoint.inList)
            {
                waypoint.inList = true;
                waypoints.Add(waypoint);
            }
        }

        path = new List<WaypointListItem>();
        foreach (Waypoint waypoint in waypoints)
        {
            path.Add(new WaypointListItem(waypoint, waypoints));
            if (!waypoint.notSpawner && !waypoint.inSpawnerList)
            {
                waypoint.inSpawnerList = true;
                spawnList.Add(path.Count - 1);
            }
        }

        cars = FindObjectsOfType<TrafficSystemCar>();
    }

    void Update()
    {
        foreach (TrafficSystemCar car in cars)
        {
            if (!car.inicializado)
            {
                car.targetWaypoint = path[spawnList[Random.Range(0, spawnList.Count)]];
                car.Inicializar();
            }
        }
    }
}
