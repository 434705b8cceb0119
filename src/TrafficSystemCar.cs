/*
 * Drives a pooled traffic car along a waypoint graph held in PathFinder.path. Inicializar places
 * the car at its first target and starts IncreaseChangeCounter once per second. CarBehavior then
 * runs from FixedUpdate, Update or LateUpdate depending on the quality level read in Start; it
 * checks the rear wheels for ground, steers and sets velocity in MoveCar, moves to the next target
 * when close, and may attempt a lane change. Targets are world positions and have
 * TGGameManager.offset subtracted before use. Desativar makes the body kinematic and moves the car
 * 3000 units up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrafficSystemCar : MonoBehaviour
{
    /// <summary>
    /// The waypoint's next, left and right fields are indices into PathFinder.path, and -1 means
    /// there is no exit.
    /// </summary>
    public WaypointListItem targetWaypoint;
    private WaypointListItem lastWaypoint;

    /// <summary>
    /// target is the world-space goal. correctedTarget is target minus TGGameManager.offset, and it
    /// is the value that movement and distance checks use.
    /// </summary>
    private Vector3 target;
    private Vector3 correctedTarget;
    public bool alive;
    public bool collided;
    /// <summary>
    /// Guards CheckDistance against calling SetTarget again while a call is already running.
    /// </summary>
    private bool nextCalculated;

    /// <summary>
    /// Any entry with responsible set makes CheckStop halt the car.
    /// </summary>
    public List<CarCollision> carCollisions = new List<CarCollision>();

    /// <summary>
    /// Squared distance to correctedTarget, so thresholds are squares: 25 means 5 units and 60 * 60
    /// means 60 units.
    /// </summary>
    public float distance;
    public float angleToTarget;
    public float rotationSpeed;
    public float speedLerpTime;
    /// <summary>
    /// Divided by 3.6 when applied as velocity and when added to changeCounter.
    /// </summary>
    public float carSpeed;

    [HideInInspector]
    public Rigidbody rb;
    [HideInInspector]
    private WheelCollider[] wheelColliders;
    private Transform[] wheelMeshes;
    private Transform[] wheelMeshesChildsZero;
    private bool grounded;

    private bool stopCar;

    /// <summary>
    /// Signed lane index. Positive lanes lie to the right of the road direction and negative lanes
    /// to the left. Lane 0 is the centre line, used on odd or single-lane roads.
    /// </summary>
    public int lane;
    /// <summary>
    /// Sideways offset from the waypoint in world units, derived from lane in ChangeLane.
    /// </summary>
    private float lanePosition;
    /// <summary>
    /// When true, ChangeLane leaves lane and lanePosition unchanged.
    /// </summary>
    private bool sameConfig;


    public bool inicializado;

    /// <summary>
    /// Index of the next point in targetWaypoint.positionsBezier to drive to.
    /// </summary>
    public int bezierIndex;
    
    Vector3 lastTarget;
    Vector3 correctedLastTarget;

    
    /// <summary>
    /// Distance between the new-lane targets at the previous and current waypoints, set when a lane
    /// change starts.
    /// </summary>
    private float totalDistance;
    private float maneuverAngle;
    /// <summary>
    /// Grows by carSpeed / 3.6 each second on straight multi-lane roads. Once it passes 150, a lane
    /// change is considered.
    /// </summary>
    public float changeCounter;
    private bool changingLane;

    /// <summary>
    /// CheckSides sets this true and reads it 0.2 seconds later. Any write that clears it in
    /// between cancels the lane change.
    /// </summary>
    [HideInInspector]
    public bool pathIsFree;
    private int newLane;
    private Vector3 tempTarget;

    private GameObject laneChangeSensor;

    /// <summary>
    /// Absolute difference in rotation.x between the current and next waypoint, clamped to 0..20.
    /// MoveCar uses it to lower the target speed.
    /// </summary>
    private float angleDif;
    
    public VehicleColorPresets colorPresets;
    public SkinnedMeshRenderer carMeshRenderer;
    public SkinnedMeshRenderer opacityMeshRenderer;
    public Material renderMaterial;


    /// <summary>
    /// Start sets at most one of these flags to choose which Unity loop runs CarBehavior.
    /// </summary>
    private bool doFixed;
    private bool doUpdate;
    private bool doLateUpdate;

    /// <summary>
    /// Squared distance to the main camera, refreshed once per second.
    /// </summary>
    private float distanceFromCamera;
    private bool updateWheelsVisual;
    private Transform myTransform;


    /// <summary>
    /// Runs on each behaviour tick on straight multi-lane roads. When no change is underway and
    /// changeCounter passes 150 while the target is over 60 units away, there is a 50% chance of
    /// picking an adjacent lane and probing it with CheckSides. The counter resets after each such
    /// check, whether or not a change starts. During a change, the method ends it once the car's
    /// heading toward tempTarget matches the lane direction.
    /// </summary>
    void LaneChangeHandler()
    {
        if (!changingLane)
        {
            if (changeCounter > 150)
            {
                if (distance > 60 * 60)
                {
                    int chance = Random.Range(0, 100);
                    if (chance < 50)
                    {

                        // Mathf.CeilToInt(lanes / 2) divides as integers first, giving 1 for 3
                        // lanes and 2 for 4 lanes. A car in the outermost positive or negative
                        // lane can only move inward. From lane 1 on a 2-lane road newLane would be
                        // 0, so the even-lane check moves it to -1.
                        if (Mathf.Abs(lane) == Mathf.CeilToInt(targetWaypoint.lanes / 2))
                        {
                            newLane = lane + (int)Mathf.Sign(lane) * -1;
                            if (targetWaypoint.lanes % 2 == 0 && newLane == 0)
                            {
                                newLane = newLane + -(int)Mathf.Sign(lane);
                            }
                        }
                        else
                        {
                            int decision = 0;
                            // Random.Range(-1, 2) yields -1, 0 or 1. The loop drops 0, so the car
                            // always moves one lane. As above, even lane counts skip lane 0.
                            while (decision == 0)
                            {
                                decision = Random.Range(-1, 2);
                            }
                            newLane = lane + decision;
                            if (targetWaypoint.lanes % 2 == 0 && newLane == 0)
                            {
                                newLane = newLane + decision;
                            }
                        }

                       

                        StartCoroutine(CheckSides());

                    }
                }
                changeCounter = 0;
                
            }

        }
        else
        {
            // Places tempTarget on the new-lane line about 10 units ahead of the car. For example,
            // with totalDistance 100 and the car 60 units from target, t is (60 - 10) / 100 = 0.5,
            // which puts it midway, 50 units before the target.
            tempTarget = Vector3.Lerp(correctedTarget, correctedLastTarget, (Mathf.Sqrt(distance) - 10f) / totalDistance);
            // Once the direction to tempTarget is within 5 degrees of the lane line, the car has
            // merged and the change ends.
            maneuverAngle = Vector3.Angle(tempTarget - myTransform.position, correctedTarget - correctedLastTarget);


            if (maneuverAngle < 5)
            {
                changingLane = false;
            }
        }
    }

    /// <summary>
    /// Probes the target lane by placing the lane-change sensor 0.7 units forward and to that side,
    /// enabling it for 0.2 seconds, and then committing through ChangeLane(true) only if pathIsFree
    /// is still set.
    /// </summary>
    IEnumerator CheckSides()
    {

        pathIsFree = true;

        laneChangeSensor.transform.localPosition = new Vector3(0, 0, 0.7f);
        Vector3 triggerPosition = laneChangeSensor.transform.localPosition;
        // The sensor goes to the side of the new lane. Moving from lane 1 to lane 2 puts it at x =
        // 1.3. Mathf.Sign(0) is 1.
        triggerPosition.x = Mathf.Sign(newLane - lane) * 1.3f;
        laneChangeSensor.transform.localPosition = triggerPosition;

        laneChangeSensor.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        laneChangeSensor.SetActive(false);

        if (pathIsFree)
        {
            changingLane = true;
            sameConfig = false;
            ChangeLane(true);
        }
    }

    /// <summary>
    /// Caches the transform, collects wheel colliders under Colliders, and collects wheel meshes
    /// from the children of Model/Car. The mesh arrays hold four entries, and each wheel child
    /// needs a child at index 0 for RotateWheels to spin.
    /// </summary>
    void FindWheels()
    {
        myTransform = transform;

        wheelColliders = transform.Find("Colliders").GetComponentsInChildren<WheelCollider>();

        wheelMeshes = new Transform[4];
        wheelMeshesChildsZero = new Transform[4];
        int i = 0;
        foreach (Transform child in transform.Find("Model").Find("Car"))
        {
            wheelMeshes[i] = child;
            wheelMeshesChildsZero[i] = wheelMeshes[i].GetChild(0);
            i++;
        }
    }

    /// <summary>
    /// Parks the car instead of destroying it. It clears the lane-change state, cancels the
    /// repeating IncreaseChangeCounter, and moves the car 3000 units up in local space.
    /// </summary>
    public void GoToPool()
    {
        changingLane = false;
        CancelInvoke();
        transform.Translate(new Vector3(0, 3000, 0));
    }

    /// <summary>
    /// Runs once per second through InvokeRepeating. It adds carSpeed / 3.6 to changeCounter, and
    /// uses the squared camera distance to stop wheel animation beyond 50 units and hide the
    /// opacity renderer beyond 150 units.
    /// </summary>
    void IncreaseChangeCounter()
    {
        if (!targetWaypoint.bezier && targetWaypoint.lanes > 1 && !changingLane && inicializado)
        {
            changeCounter += (carSpeed/3.6f);
        }

        distanceFromCamera = (myTransform.position - Camera.main.transform.position).sqrMagnitude;
        if (distanceFromCamera > 2500)
        {
            updateWheelsVisual = false;
        }
        else
        {
            updateWheelsVisual = true;
        }

        if (distanceFromCamera > 22500)
        {
            opacityMeshRenderer.enabled = false;
        }
        else
        {
            opacityMeshRenderer.enabled = true;
        }
    }

    /// <summary>
    /// Within 5 units of correctedTarget (25 squared), this moves on to the next target.
    /// </summary>
    void CheckDistance()
    {
        distance = (myTransform.position - correctedTarget).sqrMagnitude;
        if (distance < 25 && !nextCalculated)
        {
            nextCalculated = true;
            SetTarget();
            nextCalculated = false;
        }
    }

    /// <summary>
    /// Advances the car's goal. A waypoint with no exits deactivates the car. On a straight
    /// waypoint, or once a bezier curve is used up, it draws random exits until a permitted one is
    /// found, moves to that waypoint, and places the target through ChangeLane. On a bezier
    /// waypoint it then steps to the next curve point, offset sideways by lanePosition.
    /// </summary>
    void SetTarget()
    {
        int decision = -1;

        if (targetWaypoint.next == -1 && targetWaypoint.right == -1 && targetWaypoint.left == -1)
        {
            Desativar();
            return;
        }
        // Once bezierIndex reaches the last curve point, the curve is finished and a new waypoint
        // is chosen.
        if (!targetWaypoint.bezier || (targetWaypoint.bezier && bezierIndex >= targetWaypoint.positionsBezier.Length - 1))
        {
            bezierIndex = 0;
            do
            {
                switch (Random.Range(0, 3))
                {
                    // The straight exit may be -1, which forces another draw.
                    case 0:
                        decision = targetWaypoint.next;
                        break;
                    case 1:
                        // Turning left is allowed from the outermost negative lane, on a
                        // single-lane road, or with no straight exit when the car is not in the
                        // outermost positive lane or left is the only exit. The lane then restarts
                        // at 1.
                        if (lane == -Mathf.CeilToInt(targetWaypoint.lanes / 2) ||
                            targetWaypoint.lanes == 1 ||
                            targetWaypoint.next == -1 && (targetWaypoint.right == -1 || lane != Mathf.CeilToInt(targetWaypoint.lanes / 2)) && targetWaypoint.left != -1)
                        {
                            decision = targetWaypoint.left;
                            if (decision != -1)
                            {
                                // A left turn sets lane to 1 and a right turn sets it to -1.
                                // ChangeLane, running with sameConfig false, then picks a lane on
                                // the positive or negative side of the new road.
                                lane = 1;
                            }
                        }
                        break;
                    case 2:
                        //right
                        if (lane == Mathf.CeilToInt(targetWaypoint.lanes / 2) ||
                            targetWaypoint.lanes == 1 ||
                            targetWaypoint.next == -1 && targetWaypoint.right != -1 && (targetWaypoint.left == -1 || lane != -Mathf.CeilToInt(targetWaypoint.lanes / 2)))
                        {
                            decision = targetWaypoint.right;
                            if (decision != -1)
                            {
                                lane = -1;
                            }
                        }
                        break;
                }
            } while (decision == -1);

            // sameConfig true makes ChangeLane keep the current lanePosition on a road with the
            // same lane count. A turn takes a new one, and past a crossing the choice made before
            // it holds.
            if (targetWaypoint.lanes == PathFinder.path[decision].lanes && !targetWaypoint.crossing)
            {
                sameConfig = true;
            }
            if (targetWaypoint.lanes != PathFinder.path[decision].lanes
                ||
                decision != targetWaypoint.next)
            {
                sameConfig = false;
            }

            lastWaypoint = targetWaypoint;
            targetWaypoint = PathFinder.path[decision];

            // When the new waypoint has no next, angleDif keeps its previous value before being
            // clamped.
            if (targetWaypoint.next != -1)
            {
                angleDif = targetWaypoint.rotation.x - PathFinder.path[targetWaypoint.next].rotation.x;
            }
            angleDif = Mathf.Abs(angleDif);
            angleDif = Mathf.Clamp(angleDif, 0, 20);

            // A crossing waypoint is never driven to. SetTarget runs again immediately to choose
            // an exit beyond it.
            if (targetWaypoint.crossing)
            {
                SetTarget();
                return;
            }

            ChangeLane(false);
        }

        if (targetWaypoint.bezier && bezierIndex < targetWaypoint.positionsBezier.Length - 1)
        {
            Vector3 perpendicular = -Vector3.Cross((targetWaypoint.positionsBezier[bezierIndex + 1] - targetWaypoint.positionsBezier[bezierIndex]).normalized, Vector3.up);

            target = targetWaypoint.positionsBezier[bezierIndex] + perpendicular * lanePosition;


            bezierIndex++;

            nextCalculated = false;

        }
    }

    /// <summary>
    /// Sets lane and lanePosition for targetWaypoint and places target beside it. Single-lane roads
    /// use the centre line. With forceLane the lane comes from newLane; otherwise, unless
    /// sameConfig is set, a random lane on the current side is drawn. Even lane counts have no lane
    /// 0.
    /// </summary>
    void ChangeLane(bool forceLane)
    {
        if (targetWaypoint.lanes == 1)
        {
            lane = 0;
            lanePosition = 0;
            target = targetWaypoint.position;
            return;
        }

        if (forceLane)
        {
            lane = newLane;
        }


        if (targetWaypoint.lanes % 2 == 0)
        {

            if (!sameConfig)
            {
                if (!forceLane)
                {
                    if (lane > 0)
                    {
                        lane = 0;
                        while (lane == 0)
                        {
                            // Random.Range(0, lanes / 2 + 1) can return 0, so the loop redraws
                            // until it gets a positive lane, for example 1 or 2 on a 4-lane road.
                            lane = Random.Range(0, (targetWaypoint.lanes / 2) + 1);
                        }
                    }
                    else if (lane < 0)
                    {
                        lane = 0;
                        while (lane == 0)
                        {
                            // The upper bound 0 is exclusive, so the first draw already gives a
                            // lane from -lanes / 2 to -1.
                            lane = Random.Range(-targetWaypoint.lanes / 2, 0);
                        }
                    }
                    else
                    {
                        while (lane == 0)
                        {
                            lane = Random.Range(-targetWaypoint.lanes / 2, (targetWaypoint.lanes / 2) + 1);
                        }
                    }
                }
                // Lane n sits n - 0.5 lane widths from the centre. For example, with 4 lanes and
                // laneDistance 2.5, lane -2 gives -(5 - 1.25) = -3.75 and lane 1 gives 1.25.
                lanePosition = Mathf.Sign(lane) * ((targetWaypoint.laneDistance * Mathf.Abs(lane)) - (targetWaypoint.laneDistance / 2f));
            }
        }
        else
        {
            if (!sameConfig)
            {
                if (!forceLane)
                {
                    if (lane > 0)
                    {
                        // Odd roads allow lane 0, so a car on the positive side may move to the
                        // centre. For 3 lanes the range is 0..1.
                        lane = Random.Range(0, Mathf.CeilToInt(targetWaypoint.lanes / 2) + 1);
                    }
                    else if (lane < 0)
                    {
                        lane = Random.Range(-Mathf.CeilToInt(targetWaypoint.lanes / 2), 0);
                    }
                    else
                    {
                        lane = Random.Range(-Mathf.CeilToInt(targetWaypoint.lanes / 2), Mathf.CeilToInt(targetWaypoint.lanes / 2) + 1);
                    }
                }
                // Lane n sits n widths out. For example, with laneDistance 2.5, lane 1 gives 2.5,
                // and lane 0 gives 0 because the product is zero even though Mathf.Sign(0) is 1.
                lanePosition = (Mathf.Sign(lane) * (targetWaypoint.laneDistance * Mathf.Abs(lane)));
            }
        }

        // The road direction runs from this waypoint toward the next one. With no next waypoint,
        // world forward is used, so the offset points along world x.
        Vector3 dir = targetWaypoint.position + Vector3.forward;
        if(targetWaypoint.next != -1)
        {
            dir = PathFinder.path[targetWaypoint.next].position;
        }
        
        target = targetWaypoint.position + GetRightVector(targetWaypoint.position, dir) * lanePosition;

        // During a lane change, the previous waypoint also gets a target in the new lane, so
        // LaneChangeHandler can interpolate along that line.
        if (changingLane)
        {
            dir = lastWaypoint.position + Vector3.forward;
            if (lastWaypoint.next != -1)
            {
                dir = PathFinder.path[lastWaypoint.next].position;
            }
            lastTarget = lastWaypoint.position + GetRightVector(lastWaypoint.position, dir) * lanePosition;
            totalDistance = Vector3.Distance(target, lastTarget);
        }

        nextCalculated = false;

    }

    /// <summary>
    /// Returns the horizontal vector to the right of the direction from v1 to v2; for a direction
    /// along +z it returns +x. It has unit length only when the direction is level, and it is zero
    /// for a vertical or zero direction.
    /// </summary>
    Vector3 GetRightVector(Vector3 v1, Vector3 v2)
    {
        return -Vector3.Cross((v2 - v1).normalized, Vector3.up);
    }

    /// <summary>
    /// Applies the offset to the targets, advances the target when close, and then sets speed and
    /// heading. Speed eases toward the waypoint speed, scaled down by slope and by how far the car
    /// must turn, or toward zero when stopping. Rotation slerps toward the target, or toward
    /// tempTarget during a lane change.
    /// </summary>
    void MoveCar()
    {
        correctedTarget = target - TGGameManager.offset;
        correctedLastTarget = lastTarget - TGGameManager.offset;

        CheckDistance();


        if (!changingLane)
        {
            angleToTarget = Vector3.Angle(myTransform.forward, Vector3.Normalize(correctedTarget - myTransform.position));
        }
        else
        {
            // During a lane change the angle is measured against the lane line, so the sideways
            // drift does not cut speed.
            angleToTarget = Vector3.Angle(myTransform.forward, Vector3.Normalize(correctedTarget - correctedLastTarget));
        }

        // Gives 1 when facing the target and 0 at 90 degrees, then rises again: 45 degrees gives
        // 0.5 and 180 degrees gives 1.
        float angleSpeedMultiplier = Mathf.Clamp(Mathf.Abs((angleToTarget / 90f) - 1f), 0f, 1f);

        // A red light slows the car only between 10 and 12 units from the target (100 and 144
        // squared). Closer or farther than that, it has no effect.
        if (stopCar || (targetWaypoint.redLight && distance > 100 && distance < 144))
        {
            carSpeed = Mathf.Lerp(carSpeed, 0, Time.deltaTime * speedLerpTime * 10f);
        }
        else
        {
            // Slope slows the car: angleDif 20 caps speed at 60% of the waypoint speed.
            carSpeed = Mathf.Lerp(carSpeed, targetWaypoint.speed * (1 - (angleDif / 50)) * angleSpeedMultiplier, Time.deltaTime * (speedLerpTime / 4));


            if (!changingLane)
            {
                // The turn rate grows with speed: carSpeed / 33 is clamped to 1..3 and added to
                // rotationSpeed.
                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(correctedTarget - myTransform.position), Time.deltaTime * (rotationSpeed + Mathf.Clamp(carSpeed/33, 1, 3)));
            }
            else
            {
                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(tempTarget - myTransform.position), Time.deltaTime * (rotationSpeed + Mathf.Clamp(carSpeed/33,1,3)));
            }
        }

        // After a vehicle collision, velocity is left to physics until ResetCollisionState or
        // OnCollisionExit clears collided.
        if (!collided)
        {
            rb.velocity = myTransform.forward * (carSpeed / 3.6f);
        }
    }

    /// <summary>
    /// stopCar becomes true when any entry is marked responsible. An empty list lets the car drive.
    /// </summary>
    public void CheckStop()
    {
        bool found = false;
        for (int i = 0; i < carCollisions.Count; i++)
        {
            if (carCollisions[i].responsible)
            {
                found = true;
            }
        }
        stopCar = found;
    }

    IEnumerator ResetCollisionState()
    {
        yield return new WaitForSeconds(0.1f);
        collided = false;
    }
    

    /// <summary>
    /// Only objects tagged Vehicle count. A relative speed above 20 sets alive to false, which
    /// stops CarBehavior from driving the car. collided is cleared again after 0.1 seconds.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
       
        if(inicializado && collision.gameObject.CompareTag("Vehicle"))
        {
            collided = true;
            if(collision.relativeVelocity.magnitude > 20)
            {
                alive = false;
            }
            StartCoroutine("ResetCollisionState");
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (inicializado && collision.gameObject.CompareTag("Vehicle"))
        {
            collided = false;
        }
    }

    /// <summary>
    /// Removes every entry with that name. The i-- re-checks the same index, because RemoveAt
    /// shifts the later entries down.
    /// </summary>
    public void RemoveFromCollisionList(string carName)
    {
        for (int i = 0; i < carCollisions.Count; i++)
        {
            if (carCollisions[i].otherName == carName)
            {
                carCollisions.RemoveAt(i);
                i--;
            }
        }
    }
    
    /// <summary>
    /// Spins each wheel mesh's first child by the first collider's rpm / 30 degrees per call. It
    /// steers the first two meshes by setting their local z angle to 270 plus or minus three times
    /// angleToTarget, depending on which side the target lies, clamped to 250..290. For example, a
    /// target 5 degrees to the right gives 285.
    /// </summary>
    void RotateWheels()
    {
        float steerAngle = 0;
        float carDir = Vector3.Dot(myTransform.right, correctedTarget - myTransform.position);
        if (carDir > 0)
        {
            steerAngle = 270 + angleToTarget * 3;
        }
        else
        {
            steerAngle = 270 - angleToTarget * 3;
        }

        steerAngle = Mathf.Clamp(steerAngle, 250, 290);

        float wheelRotate = wheelColliders[0].rpm / 30;

        for (int i = 0; i < 2; i++)
        {
            wheelMeshesChildsZero[i].Rotate(wheelRotate, 0f, 0f);
            wheelMeshesChildsZero[2 + i].Rotate(wheelRotate, 0f, 0f);

            wheelMeshes[i].localEulerAngles = new Vector3(0, 0, steerAngle);
        }
    }

    /// <summary>
    /// Only colliders from index 2 onward are checked. The car counts as grounded when all of them
    /// touch the ground, and MoveCar runs only then.
    /// </summary>
    void CheckGround()
    {
        bool allGrounded = true;
        for (int i = 2; i < wheelColliders.Length; i++)
        {
            if (!wheelColliders[i].isGrounded)
            {
                allGrounded = false;
            }
        }
        grounded = allGrounded;
    }
    
    /// <summary>
    /// Returns the car to the pool by stopping physics and driving before GoToPool moves it away.
    /// Inicializar reverses each setting made here.
    /// </summary>
    public void Desativar()
    {
        alive = false;
        rb.isKinematic = true;
        rb.useGravity = false;
        rb.interpolation = RigidbodyInterpolation.None;
        inicializado = false;
        GoToPool();
    }

    /// <summary>
    /// Spawns the car at targetWaypoint, which must already be set. ChangeLane(false) with lane 0
    /// picks a random lane and computes target, the car is placed there, and SetTarget with
    /// bezierIndex 1 then picks the next goal for the car to face. A random changeCounter of 0 to
    /// 59 staggers lane changes between cars.
    /// </summary>
    public void Inicializar()
    {
        carCollisions.Clear();
        lastWaypoint = null;
        changingLane = false;
        pathIsFree = false;
        rb.velocity = Vector3.zero;
        sameConfig = false;
        lane = 0;
        changeCounter = Random.Range(0, 60);
        alive = true;
        collided = false;
        nextCalculated = false;
        ChangeLane(false);
        myTransform.position = target - TGGameManager.offset;
        bezierIndex = 1;
        SetTarget();
        myTransform.LookAt(target - TGGameManager.offset);
        carSpeed = targetWaypoint.speed;
        stopCar = false;
        rb.isKinematic = false;
        rb.useGravity = true;
        rb.interpolation = RigidbodyInterpolation.Interpolate;
        inicializado = true;
        InvokeRepeating("IncreaseChangeCounter", 1f, 1f);
    }

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        // Each sensor is given this car as its parent. The lane-change sensor stays off until
        // CheckSides enables it.
        transform.Find("Triggers").Find("FrontSensor").GetComponent<TFCFrontSensor>().parent = this;
        laneChangeSensor = transform.Find("Triggers").Find("LaneChangeSensor").gameObject;
        laneChangeSensor.GetComponent<TFCLaneChangeSensor>().parent = this;
        laneChangeSensor.SetActive(false);
        // Reading Renderer.material gives this renderer its own material instance.
        renderMaterial = carMeshRenderer.material;

        FindWheels();
    }

    void Start()
    {
        doFixed = false;
        doUpdate = false;
        doLateUpdate = false;

        // Quality level 5 runs the car in FixedUpdate, levels 1 to 4 in Update, and level 0 in
        // LateUpdate. Higher levels run it in none of them.
        if (QualitySettings.GetQualityLevel() == 5)
        {
            doFixed = true;
        }
        else if (QualitySettings.GetQualityLevel() < 5 && QualitySettings.GetQualityLevel() > 0)
        {
            doUpdate = true;
        }
        else if (QualitySettings.GetQualityLevel() == 0)
        {
            doLateUpdate = true;
        }
    }

    /// <summary>
    /// A dead or airborne car is not driven, but its wheels still animate while it is near the
    /// camera.
    /// </summary>
    void CarBehavior()
    {
        if (alive)
        {
            CheckGround();
            if (inicializado && grounded)
            {
                MoveCar();

                if (!targetWaypoint.bezier && targetWaypoint.lanes > 1)
                {
                    LaneChangeHandler();
                }
            }

        }

        if (updateWheelsVisual)
        {
            RotateWheels();
        }
    }

    void FixedUpdate()
    {
        if (doFixed)
        {
            CarBehavior();
        }
    }

    void Update()
    {
        if (doUpdate)
        {
            CarBehavior();
        }
    }

    void LateUpdate()
    {
        if (doLateUpdate)
        {
            CarBehavior();
        }
    }
}
