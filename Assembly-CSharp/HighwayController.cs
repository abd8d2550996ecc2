/// <summary>
/// Spawns cars on two lanes, each on its own repeating timer. Each car tweens linearly from its
/// lane's spawn point to the lane's end over five seconds. It is parented to this object, put on
/// its layer and kept in cars. Deactivate destroys the cars still alive and stops further spawning.
/// </summary>
[System.Serializable]
public class HighwayController : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform spawn1a;
	public UnityEngine.Transform spawn1b;
	public UnityEngine.Transform spawn2a;
	public UnityEngine.Transform spawn2b;
	public UnityEngine.GameObject carPrefab;
	public float leftTimer;
	private float leftFTimer;
	public float rightTimer;
	private float rightFTimer;
	public bool isStopped;
	public System.Collections.Generic.List<UnityEngine.GameObject> cars;

	public virtual void Start()
	{
		// Spawns the left car immediately and starts the left timer; the right timer starts at
		// zero, so the first Update spawns the right car.
		SpawnCar(spawn1a, spawn1b);
		leftFTimer = leftTimer;
	}

	public virtual void Update()
	{
		if (!isStopped)
		{
			// Each lane spawns on the frame its countdown reaches zero and then reloads the
			// countdown, so spawns are at least leftTimer or rightTimer seconds apart.
			if (leftFTimer <= 0)
			{
				leftFTimer = leftTimer;
				SpawnCar(spawn1a, spawn1b);
			}
			else
			{
				leftFTimer -= UnityEngine.Time.deltaTime;
			}
			
			if (rightFTimer <= 0)
			{
				rightFTimer = rightTimer;
				SpawnCar(spawn2a, spawn2b);
			}
			else
			{
				rightFTimer -= UnityEngine.Time.deltaTime;
			}
		}
	}

	public virtual void SpawnCar(UnityEngine.Transform start, UnityEngine.Transform end)
	{
		var car = UnityEngine.Object.Instantiate(carPrefab, start.position, start.rotation) as UnityEngine.GameObject;
		cars.Add(car);
		// travelTime serves as both the tween length and the CarScript countdown, so the car's
		// end-of-trip handling fires as the tween finishes.
		var travelTime = 5f;
		car.GetComponent<CarScript>().timer = travelTime;
		iTween.MoveTo(car, iTween.Hash("position", end, "time", travelTime, "easeType", iTween.EaseType.linear));
		// Parenting keeps the world position, so the car stays at its spawn point.
		car.transform.SetParent(transform, true);
		car.layer = gameObject.layer;
	}

	public virtual void Deactivate()
	{
		foreach (UnityEngine.GameObject car in cars)
		{
			// Cars that have already destroyed themselves stay in the list but compare equal to
			// null, so they are skipped.
			if (car != null)
			{
				UnityEngine.Object.Destroy(car);
			}
		}
		isStopped = true;
	}

	public virtual void Main()
	{
	}
}
