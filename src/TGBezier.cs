using UnityEngine;

public static class TGBezier
{
    /// <summary>
    /// count points of the cubic bezier curve from p0 (t = 0) to p3 (t = 1), evenly spaced in t. p1 and p2
    /// are the handles.
    /// </summary>
    public static Vector3[] CalculateCubicBezierPoint(int count, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        Vector3[] points = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            float t = i / (float)(count - 1);
            float u = 1 - t;
            points[i] = u * u * u * p0 + 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t * p3;
        }
        return points;
    }
}
