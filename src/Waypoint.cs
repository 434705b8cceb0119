/*
 * Defines a road node placed in the editor, with lane count and spacing, speed, links to straight,
 * left and right successors, red-light and crossing flags, and optional cubic bezier control
 * offsets. Its only behaviour is gizmo drawing, which also recomputes positionsBezier each time
 * the scene view draws it, so the curve samples follow the handles and endpoints. Black lines and
 * arrows show straight links, green shows left, blue shows right, and yellow shows the curve and
 * its control spheres.
 */
using UnityEngine;

using System.Linq;

public class Waypoint : MonoBehaviour
{
    /// <summary>
    /// Lane count. laneDistance is the spacing between lanes in world units.
    /// </summary>
    public int lanes = 2;
    public float speed;

    public float laneDistance = 2.5f;

    public Waypoint next;
    public Waypoint left;
    public Waypoint right;

    [HideInInspector]
    public bool inList;

    public bool redLight;
    public bool crossing;

    public bool notSpawner;
    public bool inSpawnerList;

    public bool placeHolder;

    [Header("Bezier")]
    public bool bezier;
    public Vector3 positionV1;
    public Vector3 positionV2;

    [HideInInspector]
    public Vector3 correctedV1;
    [HideInInspector]
    public Vector3 correctedV2;

    public bool editMode = true;

    public Vector3[] positionsBezier;
    /// <summary>
    /// Number of samples passed to TGBezier.CalculateCubicBezierPoint for positionsBezier.
    /// </summary>
    public int NumeroDeVertices = 10;


    void OnDrawGizmos()
    {
        // Outside a parent named "Waypoints", the control offsets are rotated by the root's
        // orientation.
        if (transform.parent == null || transform.parent.name != "Waypoints")
        {
            correctedV1 = transform.root.TransformDirection(positionV1);
            correctedV2 = transform.root.TransformDirection(positionV2);
        }

        // Under "Waypoints" with editMode off, neither branch runs, so correctedV1 and correctedV2
        // keep their previous values.
        if (transform.parent != null && transform.parent.name == "Waypoints" && editMode)
        {
            correctedV1 = positionV1;
            correctedV2 = positionV2;
        }

        Gizmos.color = Color.black;

        if (next != null)
        {
            // Bezier links draw their curve further down instead of a straight line.
            if (!bezier)
            {
                Gizmos.DrawLine(transform.position, next.transform.position);
                // The arrow mesh is loaded from Resources on each draw and pointed toward the
                // linked waypoint.
                Gizmos.DrawMesh((Mesh)Resources.Load("Arrow", typeof(Mesh)), transform.position, Quaternion.LookRotation(next.transform.position - transform.position));
            }
        }

        Gizmos.color = Color.yellow;

        if (bezier && next != null)
        {
            
            
            // The spheres mark positionV1 and positionV2 unrotated, while the curve uses
            // correctedV1 and correctedV2, so the two match only when those values are equal.
            Gizmos.DrawSphere(transform.position + positionV1, 1);
            Gizmos.DrawSphere(next.transform.position + positionV2, 1);


            positionsBezier = TGBezier.CalculateCubicBezierPoint(NumeroDeVertices, transform.position, transform.position + transform.root.TransformDirection(positionV1), next.transform.position + transform.root.TransformDirection(positionV2), next.transform.position);
            positionsBezier = TGBezier.CalculateCubicBezierPoint(NumeroDeVertices, transform.position, transform.position + correctedV1, next.transform.position + correctedV2, next.transform.position);
            
            // Under a "Waypoints" parent the curve is built from local positions, and elsewhere
            // from world positions.
            if (transform.parent != null && transform.parent.name == "Waypoints")
            {
                positionsBezier = TGBezier.CalculateCubicBezierPoint(NumeroDeVertices, transform.localPosition, transform.localPosition + correctedV1, next.transform.localPosition + correctedV2, next.transform.localPosition);
            }
            else
            {
                positionsBezier = TGBezier.CalculateCubicBezierPoint(NumeroDeVertices, transform.position, transform.position + correctedV1, next.transform.position + correctedV2, next.transform.position);
            }
            

            // Segments are shifted by TGGameManager.offset, the same offset that traffic cars
            // subtract from their targets.
            for (int j = 0; j < positionsBezier.Count() - 1; j++)
            {
                Gizmos.DrawLine(positionsBezier[j] - TGGameManager.offset, positionsBezier[j + 1] - TGGameManager.offset);
            }
            
        }

        Gizmos.color = Color.green;
        if (left != null)
        {
            Gizmos.DrawLine(transform.position, left.transform.position);
            Gizmos.DrawMesh((Mesh)Resources.Load("Arrow", typeof(Mesh)), transform.position, Quaternion.LookRotation(left.transform.position - transform.position));
        }

        Gizmos.color = Color.blue;
        if (right != null)
        {
            Gizmos.DrawLine(transform.position, right.transform.position);
            Gizmos.DrawMesh((Mesh)Resources.Load("Arrow", typeof(Mesh)), transform.position, Quaternion.LookRotation(right.transform.position - transform.position));
        }
    }

    /// <summary>
    /// When the waypoint is selected, the control-point spheres are drawn again.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;

        if (bezier && next != null)
        {
            Gizmos.DrawSphere(transform.position + positionV1, 1);
            Gizmos.DrawSphere(next.transform.position + positionV2, 1);
        }

    }

}
