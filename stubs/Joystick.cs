// Stand-in for the touch joystick: newPos is the stick's offset from its centre, which the host sets from the
// player's input, up to MovementRange.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public int MovementRange = 100;
    public Vector3 newPos;
}
