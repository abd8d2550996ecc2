/// <summary>
/// Waits timer seconds after Start, then starts the mannequin sequence. It gives both mannequins a
/// reference back to this controller, places them at startOfBelt and starts man1's belt run. The
/// mannequins read the belt ends, the trash position and beltTime from here.
/// </summary>
[System.Serializable]
public class FashionController : UnityEngine.MonoBehaviour
{
	public float timer;
	private float fTimer;
	public MannequinScript man1;
	public MannequinScript man2;
	public UnityEngine.Transform startOfBelt;
	public float beltTime;
	public UnityEngine.Transform endOfBelt;
	public UnityEngine.Transform trashPosition;

	public virtual void Start()
	{
		// fTimer is the working countdown, so the inspector value timer is never changed.
		fTimer = timer;
	}

	public virtual void Update()
	{
		if (fTimer <= 0)
		{
			// Pushes the timer out for good so the mannequin sequence starts only once, timer 0
			// included.
			fTimer = float.MaxValue;
			man1.controller = this;
			man2.controller = this;
			man1.transform.position = startOfBelt.position;
			man2.transform.position = startOfBelt.position;
			man1.Step1();
		}
		else
		{
			fTimer -= UnityEngine.Time.deltaTime;
		}
	}

	public virtual void Main()
	{
	}
}
