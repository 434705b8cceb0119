using TMPro;
using UnityEngine;

/// <summary>
/// Builds the game's scene in code, as the scene and its prefabs hold it. The example and the tests use it.
/// </summary>
public static class GameScene
{
    public const float FrameTime = 0.02f;

    public static GameObject Object(string name, Transform parent = null, Vector3 position = default)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        gameObject.transform.localPosition = position;
        return gameObject;
    }

    public static Camera Camera(Vector3 position)
    {
        GameObject camera = Object("Main Camera", null, position);
        camera.tag = "MainCamera";
        return camera.AddComponent<Camera>();
    }

    /// <summary>
    /// The player's truck, facing +z at speed (m/s), with its steering wheel.
    /// </summary>
    public static Rigidbody Truck(Vector3 position, float speed)
    {
        GameObject truck = Object("Truck", null, position);
        truck.tag = "Vehicle";
        Rigidbody body = truck.AddComponent<Rigidbody>();
        body.mass = 8000;
        body.velocity = truck.transform.forward * speed;
        truck.AddComponent<BoxCollider>().size = new Vector3(2.5f, 3, 8);
        truck.AddComponent<NitroMothafocka>();
        Object("Steering Wheel", truck.transform, new Vector3(-0.5f, 2, 3)).AddComponent<SteeringWheelRotate>();
        return body;
    }

    public static Joystick Joystick()
    {
        return Object("Joystick").AddComponent<Joystick>();
    }

    public static RadioController Radio()
    {
        GameObject radio = Object("Radio");
        radio.SetActive(false);
        RadioController controller = radio.AddComponent<RadioController>();
        controller._audioSource = radio.AddComponent<AudioSource>();
        controller.textRadio = Object("Radio Label", radio.transform).AddComponent<TextMeshProUGUI>();
        radio.SetActive(true);
        return controller;
    }
}
