/*
 * Holds preset colours as an inspector array. TrafficSystemCar keeps a reference to one of these
 * components.
 */
using UnityEngine;


public class VehicleColorPresets : MonoBehaviour
{
    public Color[] PresetColors;
}
