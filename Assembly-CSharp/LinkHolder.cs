/// <summary>
/// Only stores links, linkObjects and a vertical flag; its methods have no behavior.
/// </summary>
[System.Serializable]
public class LinkHolder : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject[] links;
	public System.Collections.Generic.List<UnityEngine.GameObject> linkObjects;
	public bool vertical;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
