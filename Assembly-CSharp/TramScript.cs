/*
 * Runs trains on two tracks while isStopped is false. Each train is a front car that moves
 * linearly from the a-point to the b-point over speed seconds. A middle car follows after midTimer
 * and a rear car after endTimer on the same path. Each track repeats on its own interval, and
 * every spawned car is recorded so Deactivate can destroy the ones still alive.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TramScript : MonoBehaviour
{

    public float speed;
    public Transform spawn1a;
    public Transform spawn1b;
    public Transform spawn2a;
    public Transform spawn2b;
    public GameObject tramFront;
    public GameObject tramMid;

    public float leftTimer;
    float leftFTimer;
    public float rightTimer;
    float rightFTimer;

    /// <summary>
    /// This delay is shared by both tracks, but each track keeps its own countdown and flag, so
    /// each train spawns one middle car.
    /// </summary>
    public float midTimer;
    float leftMidTimer;
    float rightMidTimer;
    bool spawnLeftMid;
    bool spawnRightMid;

    /// <summary>
    /// With midTimer 1 and endTimer 2, a train spawned at t=0 gets its middle car at about t=1 and
    /// its rear car at about t=2.
    /// </summary>
    public float endTimer;
    float leftEndTimer;
    float rightEndTimer;
    bool spawnLeftEnd;
    bool spawnRightEnd;

    /// <summary>
    /// While true, no countdown advances and nothing spawns; cars already spawned are not touched
    /// here.
    /// </summary>
    public bool isStopped;

    public List<GameObject> cars;

    // Use this for initialization
    public virtual void Start()
    {
        // Only the left track gets a tram at start, its middle and end cars to follow; the right
        // timer starts at 0, so its first tram appears on the first Update.
        SpawnCar(spawn1a, spawn1b);
        leftFTimer = leftTimer;
        leftMidTimer = midTimer;
        leftEndTimer = endTimer;
        spawnLeftMid = true;
        spawnLeftEnd = true;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (!isStopped)
        {
            // On the frame the countdown reaches zero it is reset instead of decremented, so
            // trains start about every leftTimer seconds plus one frame.
            if (leftFTimer <= 0)
            {
                leftFTimer = leftTimer;
                SpawnCar(spawn1a, spawn1b);

                // Restarting the follower countdowns here means a new train overrides any of the
                // previous train's cars not yet spawned.
                leftMidTimer = midTimer;
                leftEndTimer = endTimer;
                spawnLeftMid = true;
                spawnLeftEnd = true;
            }
            else
                leftFTimer -= Time.deltaTime;

            if (rightFTimer <= 0)
            {
                rightFTimer = rightTimer;
                SpawnCar(spawn2a, spawn2b);
                rightMidTimer = midTimer;
                rightEndTimer = endTimer;
                spawnRightMid = true;
                spawnRightEnd = true;
            }
            else
                rightFTimer -= Time.deltaTime;

            // The flag makes each follower spawn once per train; without it the countdown would
            // stay at or below zero and spawn a car every frame.
            if (spawnLeftMid)
            if (leftMidTimer <= 0)
            {
                SpawnMid(spawn1a, spawn1b);
                spawnLeftMid = false;
            }
            else
                leftMidTimer -= Time.deltaTime;

            if (spawnRightMid)
            if (rightMidTimer <= 0)
            {
                SpawnMid(spawn2a, spawn2b);
                spawnRightMid = false;
            }
            else
                rightMidTimer -= Time.deltaTime;

            if (spawnLeftEnd)
            if (leftEndTimer <= 0)
            {
                SpawnEnd(spawn1a, spawn1b);
                spawnLeftEnd = false;
            }
            else
                leftEndTimer -= Time.deltaTime;

            if (spawnRightEnd)
            if (rightEndTimer <= 0)
            {
                SpawnEnd(spawn2a, spawn2b);
                spawnRightEnd = false;
            }
            else
                rightEndTimer -= Time.deltaTime;

        }
    }

    public virtual void SpawnCar(Transform start, Transform end)
    {
        GameObject temp = Instantiate(tramFront, start.position, start.rotation) as GameObject;
        cars.Add(temp);

        temp.GetComponent<CarScript>().timer = speed; //expensive but whatever
        iTween.MoveTo(temp, iTween.Hash("position", end, "time", speed, "easeType", iTween.EaseType.linear));
        temp.transform.SetParent(transform, true);

        temp.layer = gameObject.layer;
    }

    public virtual void SpawnMid(Transform start, Transform end)
    {
        GameObject temp = Instantiate(tramMid, start.position, start.rotation) as GameObject;
        cars.Add(temp);
        temp.transform.eulerAngles = new Vector3(temp.transform.eulerAngles.x,temp.transform.eulerAngles.y, temp.transform.eulerAngles.z - 90);
        temp.GetComponent<CarScript>().timer = speed; //expensive but whatever
        iTween.MoveTo(temp, iTween.Hash("position", end, "time", speed, "easeType", iTween.EaseType.linear));
        temp.transform.SetParent(transform, true);

        temp.layer = gameObject.layer;
    }

    public virtual void SpawnEnd(Transform start, Transform end)
    {
        GameObject temp = Instantiate(tramFront, start.position, start.rotation) as GameObject;
        cars.Add(temp);
        // The rear car reuses the front prefab but is turned 180 degrees about z, where SpawnMid
        // turns its car 90.
        temp.transform.eulerAngles = new Vector3(temp.transform.eulerAngles.x, temp.transform.eulerAngles.y, temp.transform.eulerAngles.z - 180);
        temp.GetComponent<CarScript>().timer = speed; //expensive but whatever
        iTween.MoveTo(temp, iTween.Hash("position", end, "time", speed, "easeType", iTween.EaseType.linear));
        temp.transform.SetParent(transform, true);

        temp.layer = gameObject.layer;
    }

    public virtual void Deactivate()
    {
        // Entries already destroyed compare equal to null in Unity and are skipped; the list
        // itself is not cleared.
        foreach (GameObject car in cars)
            if (car != null)
                Destroy(car);
    }

}
