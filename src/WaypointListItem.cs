using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One node of PathFinder.path, taken from a Waypoint. next, left and right are indices into PathFinder.path,
/// -1 for none. position includes TGGameManager.offset, as the cars' stored targets do.
/// </summary>
public class WaypointListItem
{
    public Vector3 position;
    public Vector3 rotation;
    public int next;
    public int left;
    public int right;
    public int lanes;
    public float speed;
    public float laneDistance;
    public bool redLight;
    public bool crossing;
    public bool bezier;
    public Vector3[] positionsBezier;

    public WaypointListItem(Waypoint waypoint, List<Waypoint> waypoints)
    {
        position = waypoint.transform.position + TGGameManager.offset;
        rotation = waypoint.transform.eulerAngles;
        next = waypoints.IndexOf(waypoint.next);
        left = waypoints.IndexOf(waypoint.left);
        right = waypoints.IndexOf(waypoint.right);
        lanes = waypoint.lanes;
        speed = waypoint.speed;
        laneDistance = waypoint.laneDistance;
        redLight = waypoint.redLight;
        crossing = waypoint.crossing;
        bezier = waypoint.bezier;
        positionsBezier = waypoint.positionsBezier;
    }
}
