/// <summary>
/// Flash sets the light's intensity to 5, and Update drains it by 10 per second, so each flash
/// fades in about half a second.
/// </summary>
[System.Serializable]
public class GlowLight : UnityEngine.MonoBehaviour
{
	public UnityEngine.Light mainLight;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (!(mainLight.intensity <= 0))
		{
			mainLight.intensity = (mainLight.intensity - UnityEngine.Time.deltaTime * 10);
		}
	}

	public virtual void Flash()
	{
		mainLight.intensity = 5;
	}

	public virtual void Main()
	{
	}
}
