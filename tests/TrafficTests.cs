using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class TrafficTests : SceneTest
{
    // One car on a straight two-lane road from its spawn point S0 to S1, a dead end.
    static TrafficSystemCar Straight(float length)
    {
        GameScene.Camera(Vector3.zero);
        Transform root = GameScene.Object("Waypoints").transform;
        Waypoint end = GameScene.Waypoint(root, "S1", 0, length);
        GameScene.Waypoint(root, "S0", 0, 0).next = end;
        end.notSpawner = true;
        GameScene.PathFinder();
        return GameScene.TrafficCar("Car");
    }

    // A road from the spawn point S0 to the junction J, which turns left through the crossing L and right through
    // R, each on to a road along x, and goes on to N if straight. Lanes are 20 apart.
    static TrafficSystemCar Junction(int lanes, bool straight)
    {
        GameScene.Camera(Vector3.zero);
        Transform root = GameScene.Object("Waypoints").transform;
        Waypoint junction = GameScene.Waypoint(root, "J", 0, 30, lanes);
        GameScene.Waypoint(root, "S0", 0, 0, lanes).next = junction;
        junction.left = GameScene.Waypoint(root, "L", -60, 30, lanes);
        junction.left.crossing = true;
        junction.left.next = GameScene.Waypoint(root, "L2", -200, 30, lanes);
        junction.left.next.next = GameScene.Waypoint(root, "L3", -300, 30, lanes);
        junction.right = GameScene.Waypoint(root, "R", 60, 30, lanes);
        junction.right.next = GameScene.Waypoint(root, "R2", 200, 30, lanes);
        junction.right.next.next = GameScene.Waypoint(root, "R3", 300, 30, lanes);
        if (straight)
        {
            junction.next = GameScene.Waypoint(root, "N", 0, 300, lanes);
        }
        foreach (Waypoint waypoint in root.GetComponentsInChildren<Waypoint>())
        {
            waypoint.laneDistance = 20;
            waypoint.notSpawner = waypoint.name != "S0";
        }
        GameScene.PathFinder();
        return GameScene.TrafficCar("Car");
    }

    [Fact]
    public void CarsFollowTheLinksAndComeBackFromADeadEnd()
    {
        GameScene.Camera(Vector3.zero);
        Transform waypoints = GameScene.Waypoints();
        GameScene.PathFinder();
        TrafficSystemCar car = GameScene.TrafficCar("Car");
        StandIn.DrawGizmos();
        Vector3[] curve = waypoints.Find("B").GetComponent<Waypoint>().positionsBezier;
        Run(GameScene.FrameTime);
        WaypointListItem deadEnd = PathFinder.path.Single(p => p.position.Equals(waypoints.Find("Dead End").position));

        bool curveDriven = false, restarted = false;
        for (int frame = 0; frame < 30000 && !(curveDriven && restarted); frame++)
        {
            WaypointListItem before = car.targetWaypoint;
            Run(GameScene.FrameTime);
            curveDriven |= Vector3.Distance(car.transform.position, curve[5]) < 3;
            WaypointListItem after = car.targetWaypoint;
            if (after != before && before == deadEnd)
            {
                restarted = true;
                Assert.True(car.alive && car.inicializado && car.transform.position.y < 1);
            }
            else if (after != before)
            {
                // Along next, left or right; a crossing is passed through.
                int[] links = { before.next, before.left, before.right };
                Assert.Contains(links, i => i >= 0 && (PathFinder.path[i] == after || PathFinder.path[i].crossing && PathFinder.path[PathFinder.path[i].next] == after));
            }
        }
        Assert.True(curveDriven && restarted);
    }

    [Fact]
    public async Task CarTurnsAtAJunctionIntoALaneOfTheNewRoad()
    {
        // With no straight exit a car in the middle lane turns as well.
        TrafficSystemCar car = Junction(3, false);
        Run(GameScene.FrameTime);
        car.lane = 0;
        await Task.Run(() => Run(5)).WaitAsync(System.TimeSpan.FromSeconds(10));
        Assert.True(Mathf.Abs(car.targetWaypoint.position.x) >= 60);

        // A turn with a straight exit beside it puts the car on its new lane's side of the new road.
        bool left = false, right = false;
        for (int attempt = 0; attempt < 20 && !(left && right); attempt++)
        {
            StandIn.Clear();
            car = Junction(2, true);
            for (float t = 0; t < 12 && Mathf.Abs(car.transform.position.x) < 120; t += GameScene.FrameTime)
            {
                car.changeCounter = 0;
                Run(GameScene.FrameTime);
            }
            float x = car.transform.position.x;
            if (Mathf.Abs(x) >= 120)
            {
                left |= x < 0;
                right |= x > 0;
                Assert.Equal(Mathf.Sign(car.lane), Mathf.Sign((car.transform.position.z - 30) * -Mathf.Sign(x)));
            }
        }
        Assert.True(left && right);
    }

    [Fact]
    public void QualityLevelPicksTheUpdate()
    {
        foreach (int level in new[] { 0, 3, 5, 6 })
        {
            StandIn.Clear();
            QualitySettings.SetQualityLevel(level);
            TrafficSystemCar car = Straight(500);
            Run(GameScene.FrameTime);
            Vector3 start = car.transform.position;
            Run(1);
            Assert.Equal(level <= 5, Vector3.Distance(start, car.transform.position) > 5);
        }
    }

    [Fact]
    public void CarChangesLaneOnlyWhenTheNewLaneIsFree()
    {
        TrafficSystemCar car = Straight(1000);
        Run(GameScene.FrameTime);
        int lane = car.lane;
        for (float t = 0; t < 50 && car.lane == lane; t += GameScene.FrameTime)
        {
            Run(GameScene.FrameTime);
        }
        Assert.Equal(-lane, car.lane);

        StandIn.Clear();
        car = Straight(1000);
        Rigidbody beside = GameScene.Truck(Vector3.zero, 0);
        GameObject sensor = car.transform.Find("Triggers").Find("LaneChangeSensor").gameObject;
        Run(GameScene.FrameTime);
        lane = car.lane;
        bool tried = false;
        for (float t = 0; t < 50; t += GameScene.FrameTime)
        {
            beside.transform.position = car.transform.position - car.transform.right * (lane * 2.5f);
            Run(GameScene.FrameTime);
            tried |= sensor.activeSelf;
            Assert.Equal(lane, car.lane);
        }
        Assert.True(tried);
    }

    [Fact]
    public void CarStopsBehindAVehicleAndOnlyOneOfTwoFacingCarsWaits()
    {
        TrafficSystemCar car = Straight(1000);
        Run(2);
        Rigidbody truck = GameScene.Truck(car.transform.position + car.transform.forward * 8, 0);
        Run(1);
        Vector3 stopped = car.transform.position;
        Run(1);
        Assert.True(car.carSpeed < 0.1f && Vector3.Distance(stopped, car.transform.position) < 0.01f);
        truck.transform.Translate(new Vector3(0, 3000, 0));
        Run(2);
        Assert.True(car.carSpeed > 10 && Vector3.Distance(stopped, car.transform.position) > 5);

        TrafficSystemCar other = GameScene.TrafficCar("Other");
        Run(GameScene.FrameTime);
        other.transform.position = car.transform.position + car.transform.forward * 6;
        other.transform.rotation = car.transform.rotation * Quaternion.Euler(0, 180, 0);
        Run(0.5f);
        Assert.True(car.carSpeed < 1 != other.carSpeed < 1);
    }

    [Fact]
    public void CarStopsBeforeARedLight()
    {
        TrafficSystemCar car = Straight(150);
        PathFinder.FindObjectOfType<Waypoint>().redLight = true;
        Run(15);
        Assert.Equal(150, car.targetWaypoint.position.z);
        Assert.True(car.carSpeed < 0.1f && car.distance > 100 && car.distance < 144);
    }

    [Fact]
    public void HitAbove20LeavesTheCarDead()
    {
        TrafficSystemCar car = Straight(1000);
        Run(2);
        GameScene.Truck(car.transform.position - car.transform.forward * 7, 25);
        Run(0.5f);
        Assert.True(car.alive);
        GameScene.Truck(car.transform.position - car.transform.forward * 7, 50);
        Run(0.5f);
        Assert.False(car.alive);
    }

    [Fact]
    public void GizmosComputeTheCurveAndDrawTheLinks()
    {
        Transform waypoints = GameScene.Waypoints();
        StandIn.DrawGizmos();
        Vector3[] curve = waypoints.Find("B").GetComponent<Waypoint>().positionsBezier;
        Assert.Equal(10, curve.Length);
        Assert.Equal(waypoints.Find("B").position, curve[0]);
        Assert.Equal(waypoints.Find("C").position, curve[9]);
        // At t = 1/3: (8 p0 + 12 p1 + 6 p2 + p3) / 27, with the handles B + (0, 0, 60) and C + (-60, 0, 0).
        Assert.Equal(340 / 27f, curve[3].x, 3);
        Assert.Equal(6820 / 27f, curve[3].z, 3);

        var lines = Gizmos.drawn.Where(d => d.shape == "line").ToList();
        Assert.Equal(5, lines.Count(d => d.color.Equals(Color.black)));
        Assert.Equal(9, lines.Count(d => d.color.Equals(Color.yellow)));
        Assert.Contains(lines, d => d.color.Equals(Color.blue) && d.to.Equals(waypoints.Find("Dead End").position));
        Assert.Contains(lines, d => d.color.Equals(Color.green) && d.to.Equals(waypoints.Find("Red Light").position));
        Assert.Equal(7, Gizmos.drawn.Count(d => d.shape == "Arrow"));
    }
}
