/// <summary>
/// Counts timer down each frame and acts only when it runs out. A multi-stage object then tweens
/// linearly to its next destination, using the matching legTime entry as both the tween length and
/// the next wait, and is destroyed after the last leg. Otherwise it is destroyed, unless fallAtEnd
/// is set. In that case it is first handed to physics with a downward push and destroyed ten
/// seconds later. Spawners set timer to their own tween time, so the first expiry comes as their
/// move ends.
/// </summary>
[System.Serializable]
public class CarScript : UnityEngine.MonoBehaviour
{
	public float timer;
	public bool multiStage;
	public UnityEngine.Transform[] destinations;
	public float[] legTime;
	public bool fallAtEnd;
	private int destinationNum;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (timer <= 0)
		{
			if (multiStage)
			{
				// legTime must have at least as many entries as destinations, since the same index
				// reads both arrays.
				if (destinationNum < destinations.Length)
				{
					iTween.MoveTo(gameObject, iTween.Hash("position", destinations[destinationNum], "time", legTime[destinationNum], "easeType", iTween.EaseType.linear));
					timer = legTime[destinationNum];
					destinationNum++;
				}
				else
				{
					UnityEngine.Object.Destroy(gameObject);
				}
			}
			else
			{
				if (!fallAtEnd)
				{
					UnityEngine.Object.Destroy(gameObject);
				}
				else
				{
					// Stopping the tween first keeps iTween from fighting the rigidbody once it is
					// no longer kinematic.
					iTween.Stop(gameObject);
					GetComponent<UnityEngine.Collider>().enabled = true;
					UnityEngine.Rigidbody body = GetComponent<UnityEngine.Rigidbody>();
					body.isKinematic = false;
					body.AddForce(0.4f, -0.7f, -0.4f, UnityEngine.ForceMode.Impulse);
					body.maxAngularVelocity = 2;
					// Clearing fallAtEnd sends the next expiry, ten seconds on, down the destroy
					// branch.
					timer = 10;
					fallAtEnd = false;
				}
			}
		}
		else
		{
			timer -= UnityEngine.Time.deltaTime;
		}
	}

	public virtual void Main()
	{
	}
}
