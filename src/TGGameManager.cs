using UnityEngine;

/// <summary>
/// Holds the floating origin: offset is how far the scene has been shifted, zero unless something shifts it.
/// </summary>
public class TGGameManager
{
    public static Vector3 offset;
}
