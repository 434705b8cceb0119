/*
 * Static factory methods each create one named GameObject tree, attach its components, fill the
 * fields those components read, and return the part a caller drives or inspects. Every object goes
 * through Object, which creates, parents and places it, so a child's position is an offset from
 * its parent. Radio and TrafficCar deactivate their object while adding components and reactivate
 * it last, which under Unity's rules holds back Awake and OnEnable until the fields are set. Names
 * and tags carry meaning: Program finds the steering wheel by name, MenuController finds cities by
 * name, Camera.main needs the MainCamera tag and the traffic sensors react only to the Vehicle
 * tag.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Builds the game's scene in code, as the scene and its prefabs hold it. The example and the tests use it.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// 0.02 s is Unity's default fixed timestep; Program rounds 1 / 0.02 to 50 frames per simulated
    /// second.
    /// </summary>
    public const float FrameTime = 0.02f;

    public static GameObject Object(string name, Transform parent = null, Vector3 position = default)
    {
        GameObject gameObject = new GameObject(name);
        // Parenting comes before the local position because Unity's SetParent keeps the world
        // position, so in the other order the offset would not be relative to the new parent; with
        // a null parent the object sits at the root and the local position is its world position.
        gameObject.transform.SetParent(parent);
        gameObject.transform.localPosition = position;
        return gameObject;
    }

    public static Camera Camera(Vector3 position)
    {
        GameObject camera = Object("Main Camera", null, position);
        // Camera.main returns the first camera with this tag, so without it Camera.main is null.
        camera.tag = "MainCamera";
        return camera.AddComponent<Camera>();
    }

    /// <summary>
    /// The player's truck, facing +z at speed (m/s), with its steering wheel.
    /// </summary>
    public static Rigidbody Truck(Vector3 position, float speed)
    {
        GameObject truck = Object("Truck", null, position);
        // Both traffic sensors ignore colliders without the Vehicle tag, so this tag is what lets
        // the truck stop cars and block their lane changes.
        truck.tag = "Vehicle";
        Rigidbody body = truck.AddComponent<Rigidbody>();
        body.mass = 8000;
        // A new object has no rotation, so forward is +z: speed 10 gives a velocity of (0, 0, 10).
        body.velocity = truck.transform.forward * speed;
        truck.AddComponent<BoxCollider>().size = new Vector3(2.5f, 3, 8);
        truck.AddComponent<NitroMothafocka>();
        truck.AddComponent<EndMission>();
        // At local (-0.5, 2, 3) it sits left of centre, 2 m up and 3 m forward; Program looks it
        // up by this exact name.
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
        // Deactivated so that the RadioController sees _audioSource and textRadio already set when
        // it is enabled at the end.
        radio.SetActive(false);
        RadioController controller = radio.AddComponent<RadioController>();
        controller._audioSource = radio.AddComponent<AudioSource>();
        controller.textRadio = Object("Radio Label", radio.transform).AddComponent<TextMeshProUGUI>();
        radio.SetActive(true);
        return controller;
    }

    /// <summary>
    /// y is always 0, and x and z are relative to the parent; each waypoint has 2 lanes and speed
    /// 60 unless given others.
    /// </summary>
    public static Waypoint Waypoint(Transform parent, string name, float x, float z, int lanes = 2, float speed = 60)
    {
        Waypoint waypoint = Object(name, parent, new Vector3(x, 0, z)).AddComponent<Waypoint>();
        waypoint.lanes = lanes;
        waypoint.speed = speed;
        return waypoint;
    }

    /// <summary>
    /// The road network: a two-lane loop with a bezier curve, a crossing, a junction to a dead end on the
    /// right and a turn to a red light on the left.
    /// </summary>
    public static Transform Waypoints()
    {
        Transform root = Object("Waypoints").transform;
        // With the root at the origin the loop runs A (0,0), B (0,200), C (100,300), D (200,300),
        // E (300,300), F (300,0) and back to A.
        Waypoint a = Waypoint(root, "A", 0, 0), b = Waypoint(root, "B", 0, 200), c = Waypoint(root, "C", 100, 300);
        Waypoint d = Waypoint(root, "D", 200, 300), e = Waypoint(root, "E", 300, 300), f = Waypoint(root, "F", 300, 0);
        // Both side branches have one lane at speed 30: the dead end is reached from C to the
        // right and the red light from E to the left.
        Waypoint deadEnd = Waypoint(root, "Dead End", 100, 200, 1, 30), redLight = Waypoint(root, "Red Light", 300, 400, 1, 30);
        a.next = b;
        b.next = c;
        b.bezier = true;
        b.positionV1 = new Vector3(0, 0, 60);
        b.positionV2 = new Vector3(-60, 0, 0);
        c.next = d;
        c.right = deadEnd;
        d.next = e;
        d.crossing = true;
        e.next = f;
        e.left = redLight;
        f.next = a;
        redLight.redLight = true;
        // PathFinder only spawns cars on waypoints without notSpawner, so cars start on A, B, C, E
        // or F.
        d.notSpawner = deadEnd.notSpawner = redLight.notSpawner = true;
        return root;
    }

    public static PathFinder PathFinder()
    {
        return Object("PathFinder").AddComponent<PathFinder>();
    }

    /// <summary>
    /// A traffic car as its prefab holds it.
    /// </summary>
    public static TrafficSystemCar TrafficCar(string name)
    {
        GameObject car = Object(name);
        // Kept inactive until all its children and the TrafficSystemCar fields are set.
        car.SetActive(false);
        car.tag = "Vehicle";
        car.AddComponent<Rigidbody>().mass = 1000;
        car.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4.5f);
        Transform colliders = Object("Colliders", car.transform).transform;
        Transform model = Object("Model", car.transform).transform;
        Transform body = Object("Car", model).transform;
        // i = 0..3 give x -0.8, 0.8, -0.8, 0.8 and z 1.4, 1.4, -1.4, -1.4: front left, front
        // right, rear left, rear right.
        for (int i = 0; i < 4; i++)
        {
            Vector3 position = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.3f, i < 2 ? 1.4f : -1.4f);
            Object("Wheel", colliders, position).AddComponent<WheelCollider>();
            // Each wheel position gets a WheelCollider under Colliders and a matching visual Wheel
            // with a Tyre child under Model/Car.
            Object("Tyre", Object("Wheel", body, position).transform);
        }
        Transform triggers = Object("Triggers", car.transform).transform;
        GameObject front = Object("FrontSensor", triggers, new Vector3(0, 0, 5));
        BoxCollider frontBox = front.AddComponent<BoxCollider>();
        frontBox.isTrigger = true;
        // Centred 5 m ahead and 5 m long, it covers z 2.5 to 7.5, just past the body's front at
        // 2.25.
        frontBox.size = new Vector3(1.8f, 1, 5);
        front.AddComponent<TFCFrontSensor>();
        GameObject side = Object("LaneChangeSensor", triggers);
        BoxCollider sideBox = side.AddComponent<BoxCollider>();
        sideBox.isTrigger = true;
        sideBox.size = new Vector3(2, 1, 6);
        side.AddComponent<TFCLaneChangeSensor>();

        TrafficSystemCar traffic = car.AddComponent<TrafficSystemCar>();
        traffic.rotationSpeed = 1;
        traffic.speedLerpTime = 4;
        traffic.carMeshRenderer = body.gameObject.AddComponent<SkinnedMeshRenderer>();
        traffic.opacityMeshRenderer = model.gameObject.AddComponent<SkinnedMeshRenderer>();
        car.SetActive(true);
        return traffic;
    }

    /// <summary>
    /// The game's controller with its auto-parking menu, closed.
    /// </summary>
    public static GameController Game()
    {
        GameController game = Object("GameController").AddComponent<GameController>();
        // The menu is a child of the controller and starts inactive; ShowMenuAutoParking activates
        // it, and Program watches its activeSelf.
        game.menuAutoParking = Object("Menu Auto Parking", game.transform);
        game.menuAutoParking.SetActive(false);
        return game;
    }

    public static GameObject ParkingLot(Vector3 position)
    {
        GameObject lot = Object("Parking Lot Collider", null, position);
        BoxCollider box = lot.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // A 10 by 10 m trigger: placed at z 80 it covers z 75 to 85.
        box.size = new Vector3(10, 4, 10);
        return lot;
    }

    public static GameObject OfferButton()
    {
        GameObject button = Object("Offer Button");
        button.AddComponent<HideOfferButtons>();
        return button;
    }

    /// <summary>
    /// The 11 cities, at their longitude and latitude in km, and the distance table with Execute ticked.
    /// </summary>
    public static CityDistanceCalculator Cities()
    {
        (string name, float longitude, float latitude)[] cities =
        {
            ("BERLIN", 13.4f, 52.5f), ("GRAZ", 15.4f, 47.1f), ("MILAN", 9.2f, 45.5f), ("MUNICH", 11.6f, 48.1f),
            ("NUREMBERG", 11.1f, 49.5f), ("PRAGUE", 14.4f, 50.1f), ("SALZBURGH", 13.0f, 47.8f), ("VENICE", 12.3f, 45.4f),
            ("VIENNA", 16.4f, 48.2f), ("ZURICH", 8.5f, 47.4f), ("PARIS", 2.4f, 48.9f)
        };
        foreach (var city in cities)
        {
            // 111 km per degree of latitude, and 73 km per degree of longitude, about right near
            // 49° N: Berlin lands at (978.2, 0, 5827.5).
            Object(city.name, null, new Vector3(city.longitude * 73, 0, city.latitude * 111));
        }
        CityDistanceCalculator calculator = Object("CityDistanceCalculator").AddComponent<CityDistanceCalculator>();
        // Program waits until this calculator sets smallestDistance.city before printing its
        // table.
        calculator.Execute = true;
        return calculator;
    }
}
