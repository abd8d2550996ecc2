/// <summary>
/// Spins the object about its local z axis at speed degrees per second by rewriting the Euler z of
/// its local rotation each frame.
/// </summary>
[System.Serializable]
public class GemAnim : UnityEngine.MonoBehaviour
{
	public float speed;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		var newZ = (transform.localRotation.eulerAngles.z + speed * UnityEngine.Time.deltaTime);
		var rotation = transform.localRotation;
		var euler = rotation.eulerAngles;
		euler.z = newZ;
		rotation.eulerAngles = euler;
		transform.localRotation = rotation;
	}

	public virtual void Main()
	{
	}
}
