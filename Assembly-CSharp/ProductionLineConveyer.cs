/// <summary>
/// Spawns a box at startPos at Start, then every timer seconds while isStopped is false. It uses
/// boxPrefab, or a random entry of prefabs when multiplePrefabs is set. Each box tweens linearly to
/// endPos over speed seconds, and its CarScript gets speed as its countdown, so it acts as the move
/// ends. Multi-stage boxes also receive destinations, and fallAtEnd is passed on when set.
/// </summary>
[System.Serializable]
public class ProductionLineConveyer : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform startPos;
	public UnityEngine.Transform endPos;
	public UnityEngine.GameObject boxPrefab;
	public UnityEngine.Transform[] destinations;
	public bool fallAtEnd;
	public float timer;
	public float speed;
	private float fTimer;
	public bool isStopped;
	public bool multiplePrefabs;
	public UnityEngine.GameObject[] prefabs;

	public virtual void Start()
	{
		SpawnBox(startPos, endPos);
	}

	public virtual void Update()
	{
		if (!isStopped)
		{
			if (fTimer <= 0)
			{
				SpawnBox(startPos, endPos);
			}
			else
			{
				fTimer -= UnityEngine.Time.deltaTime;
			}
		}
	}

	public virtual void SpawnBox(UnityEngine.Transform start, UnityEngine.Transform end)
	{
		UnityEngine.GameObject box = null;
		if (!multiplePrefabs)
		{
			box = UnityEngine.Object.Instantiate(boxPrefab, start.position, start.rotation) as UnityEngine.GameObject;
		}
		else
		{
			// Integer Random.Range excludes its upper bound, so any index of prefabs can be
			// picked.
			box = UnityEngine.Object.Instantiate(prefabs[UnityEngine.Random.Range(0, prefabs.Length)], start.position, start.rotation) as UnityEngine.GameObject;
		}
		// Every spawned prefab must carry a CarScript.
		CarScript boxScript = box.GetComponent<CarScript>();
		boxScript.timer = speed;
		iTween.MoveTo(box, iTween.Hash("position", end, "time", speed, "easeType", iTween.EaseType.linear));
		box.transform.SetParent(transform, true);
		// SpawnBox reloads fTimer itself, so the Start spawn also begins the first interval.
		fTimer = timer;
		if (boxScript.multiStage)
		{
			boxScript.destinations = destinations;
		}
		box.layer = gameObject.layer;
		// Only a true value is passed on; with fallAtEnd off here, the prefab's own setting is
		// kept.
		if (fallAtEnd)
		{
			boxScript.fallAtEnd = true;
		}
	}

	public virtual void Main()
	{
	}
}
