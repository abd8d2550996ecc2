/// <summary>
/// Toggles between two visual states each time Switch is called, with plus recording which state is
/// showing. In single mode the two states are the renderers smoke1 and smoke2. In multiple mode
/// they are all the mesh renderers found under multiple1 and multiple2. Start registers the
/// component in manager.animations and, in multiple mode, gathers those child renderers once.
/// </summary>
[System.Serializable]
public class FactoryAnimation : UnityEngine.MonoBehaviour
{
	public UnityEngine.Renderer smoke1;
	public UnityEngine.Renderer smoke2;
	public worldManager manager;
	private bool plus;
	public bool isMultiple;
	public UnityEngine.GameObject multiple1;
	public UnityEngine.GameObject multiple2;
	private UnityEngine.Renderer[] multiples1;
	private UnityEngine.Renderer[] multiples2;
	public bool isStopped;

	public virtual void Start()
	{
		manager.animations.Add(this);
		if (isMultiple)
		{
			// Children are gathered only here, so renderers added under multiple1 or multiple2
			// after Start are never toggled.
			multiples1 = multiple1.GetComponentsInChildren<UnityEngine.MeshRenderer>();
			multiples2 = multiple2.GetComponentsInChildren<UnityEngine.MeshRenderer>();
		}
	}

	public virtual void Update()
	{
	}

	public virtual void Switch()
	{
		if (!isMultiple)
		{
			// plus starts false, so the first Switch shows the second set and hides the first.
			if (!plus)
			{
				smoke2.enabled = true;
				smoke1.enabled = false;
				plus = true;
			}
			else
			{
				smoke1.enabled = true;
				smoke2.enabled = false;
				plus = false;
			}
		}
		else
		{
			if (!plus)
			{
				// The set being shown is enabled before the other is disabled, so there is no
				// frame with both hidden.
				foreach (UnityEngine.Renderer _child in multiples2)
				{
					_child.enabled = true;
				}
				foreach (UnityEngine.Renderer _child in multiples1)
				{
					_child.enabled = false;
				}
				plus = true;
			}
			else
			{
				foreach (UnityEngine.Renderer _child in multiples1)
				{
					_child.enabled = true;
				}
				foreach (UnityEngine.Renderer _child in multiples2)
				{
					_child.enabled = false;
				}
				plus = false;
			}
		}
	}

	public virtual void Main()
	{
	}
}
