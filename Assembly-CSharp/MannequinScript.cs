/// <summary>
/// Runs a two-leg path driven by controller. Step1 tweens the object to endOfBelt over beltTime.
/// When fTimer expires, Update calls Step2, which tweens it to trashPosition in half that time, and
/// the next expiry destroys it. step records the current leg; while it is 0, Update does nothing.
/// </summary>
[System.Serializable]
public class MannequinScript : UnityEngine.MonoBehaviour
{
	public int step;
	public FashionController controller;
	public float time;
	public float fTimer;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// fTimer is loaded by each Step call to match its tween, so this branch fires when a leg
		// finishes.
		if (fTimer <= 0)
		{
			if (step == 1)
			{
				Step2();
			}
			else
			{
				if (step == 2)
				{
					UnityEngine.Object.Destroy(gameObject);
				}
			}
		}
		else
		{
			fTimer -= UnityEngine.Time.deltaTime;
		}
	}

	public virtual void Step1()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", controller.endOfBelt.position, "time", controller.beltTime, "easeType", iTween.EaseType.linear));
		step = 1;
		fTimer = controller.beltTime;
	}

	public virtual void Step2()
	{
		// Example: a beltTime of 4 gives a two-second move to the trash, followed by destruction.
		iTween.MoveTo(gameObject, iTween.Hash("position", controller.trashPosition.position, "time", controller.beltTime / 2, "easeType", iTween.EaseType.linear));
		fTimer = controller.beltTime / 2;
		step = 2;
	}

	public virtual void Main()
	{
	}
}
