/*
 * Reads options given as --name value pairs, builds every part of the scene through GameScene
 * before any frame runs, and then steps StandIn.Frame at GameScene.FrameTime for the requested
 * simulated time. Start runs inside the first frame, so PathFinder finds the whole scene, cars
 * included. The parking-menu and city-table messages are checked on every frame but printed once;
 * the radio presses and the status lines happen only on the last frame of each second.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does Unity's part. It builds the game's scene, runs its frames with the player's input from the
/// arguments and prints, once a simulated second, what happens.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string Arg(string name, string fallback)
        {
            int i = Array.IndexOf(args, "--" + name);
            // The first "--name" wins, and a flag that is last or absent gives the fallback:
            // {"--speed", "15"} gives "15".
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : fallback;
        }
        // The invariant culture makes "12.5" parse the same on any machine; text that is not a
        // number throws.
        float Number(string name, string fallback) => float.Parse(Arg(name, fallback), CultureInfo.InvariantCulture);

        float seconds = Number("seconds", "10");
        // The cast truncates, so "2.7" presses twice.
        int presses = (int)Number("radio", "0");

        GameScene.Camera(new Vector3(150, 50, 150));
        Rigidbody truck = GameScene.Truck(new Vector3(-50, 0, 0), Number("speed", "10"));
        Transform wheel = truck.transform.Find("Steering Wheel");
        GameScene.Joystick().newPos.x = Number("joystick", "0");
        RadioController radio = GameScene.Radio();
        GameController game = GameScene.Game();
        GameScene.ParkingLot(new Vector3(-50, 0, 80));
        GameObject offer = GameScene.OfferButton();
        CityDistanceCalculator calculator = GameScene.Cities();
        GameScene.Waypoints();
        GameScene.PathFinder();
        // All four cars exist before the first frame, so PathFinder.Start, which runs then,
        // collects them.
        TrafficSystemCar[] cars = new TrafficSystemCar[4];
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i] = GameScene.TrafficCar("Car " + (i + 1));
        }
        foreach (char key in Arg("keys", "").ToUpperInvariant())
        {
            // "bh" holds B and H for the whole run; letters other than B, H, M and N throw in
            // Enum.Parse.
            Input.held.Add(Enum.Parse<KeyCode>(key.ToString()));
        }

        // The editor drew the scene's gizmos, and with them the waypoints' curves.
        StandIn.DrawGizmos();
        bool menuShown = false, tableShown = false;
        // 1 / 0.02f is not exactly 50 in float, so it is rounded.
        int framesPerSecond = (int)Math.Round(1 / GameScene.FrameTime);
        // 10 seconds gives 500 frames, and 2.5 seconds gives 125.
        for (int frame = 1; frame <= seconds * framesPerSecond; frame++)
        {
            StandIn.Frame(GameScene.FrameTime);
            if (game.menuAutoParking.activeSelf && !menuShown)
            {
                menuShown = true;
                Console.WriteLine("The truck is in the parking lot: the auto-parking menu opens.");
            }
            if (calculator.smallestDistance.city != null && !tableShown)
            {
                tableShown = true;
                foreach (CityDistanceCalculator.CityDistance city in calculator.cityDistances)
                {
                    Console.WriteLine("     " + city.city + ": " + string.Join(", ", city.distance.Select(d => d.target + " " + d.distance.ToString("F0", CultureInfo.InvariantCulture))));
                }
                CityDistanceCalculator.TargetDistance closest = calculator.smallestDistance.distance[0];
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "     Closest pair: {0} - {1}, {2:F0}", calculator.smallestDistance.city, closest.target, closest.distance));
            }
            // Only frames 50, 100, 150 and so on go on.
            if (frame % framesPerSecond != 0)
            {
                continue;
            }
            int second = frame / framesPerSecond;
            // One press of the radio button a second, as its OnClick calls it.
            if (second <= presses)
            {
                // With --radio 3 the radio is pressed at 1, 2 and 3 s, before the line below,
                // which therefore shows the new label.
                radio.ChangeRadio();
            }
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,3}s truck {1} {2:F1} m/s, wheel {3:F1}, radio \"{4}\", offer button {5}",
                second, truck.transform.position, truck.velocity.magnitude, wheel.localEulerAngles.z, radio.textRadio.text, offer.activeSelf ? "shown" : "hidden"));
            foreach (TrafficSystemCar car in cars)
            {
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "     {0} {1} lane {2}, {3:F1} km/h, {4}",
                    car.name, car.transform.position, car.lane, car.carSpeed, car.alive ? "alive" : "dead"));
            }
        }
    }
}
