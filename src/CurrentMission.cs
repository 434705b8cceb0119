/*
 * Holds a mission number in a public field that other components can read or set.
 */
using UnityEngine;

public class CurrentMission : MonoBehaviour
{
    public int currentMission;
}
