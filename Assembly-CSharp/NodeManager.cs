/// <summary>
/// Lets a node take focus. Activate, when allowed, shows the node, moves its targets and their
/// counterparts to layer 0, and brings up the grey overlay and title through the manager's
/// GUIManager while setting manager.inMenu. While the node has focus, a left click on it goes to
/// its WorldObject's Hit, and any other click or a right click calls Deactivate. Deactivate tweens
/// the node back over 1.5 seconds, after which Update resets layers and clears focus and inMenu.
/// SwitchToPost reverts other post-capitalist targets and queues the switched one in
/// manager.revertQueue.
/// </summary>
[System.Serializable]
public class NodeManager : UnityEngine.MonoBehaviour
{
	public WorldObject targetObject1;
	public WorldObject targetObject2;
	public WorldObject targetObject3;
	public worldManager manager;
	public string titleText;
	public string capitalistTooltipText;
	public string postCapitalistTooltipText;
	private UnityEngine.Vector3 originalPos;
	public bool isFocus;
	private float timer;
	private bool mustDeactivate;
	public bool hasActivated;
	private float targetTimer1;
	private float targetTimer2;
	private float targetTimer3;
	public UnityEngine.Vector3 targetScale;
	public WorldObject worldObject;
	public bool vertical;

	public virtual void Start()
	{
		// A targetScale with x of zero counts as unset and falls back to the scale at Start;
		// Deactivate and QuickDeactivate restore this scale.
		if (targetScale.x == 0)
		{
			targetScale = transform.localScale;
		}
		worldObject = gameObject.GetComponent<WorldObject>();
	}

	public virtual void Update()
	{
		// Clicks are ignored while a deactivate delay is still counting down.
		if (isFocus && !(timer > 0))
		{
			if (UnityEngine.Input.GetMouseButtonDown(0))
			{
				if (!worldObject.isPostCapitalist)
				{
					UnityEngine.Ray ray = manager.cam.ScreenPointToRay(UnityEngine.Input.mousePosition);
					UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();
					// The ray reaches 1000 units; a miss counts the same as clicking on something
					// else.
					if (UnityEngine.Physics.Raycast(ray, out hit, 1000))
					{
						if (hit.collider.gameObject != gameObject)
						{
							Deactivate();
						}
						else
						{
							worldObject.Hit();
						}
					}
					else
					{
						Deactivate();
					}
				}
				else
				{
					// A post-capitalist node leaves focus on any left click.
					Deactivate();
				}
			}
			if (UnityEngine.Input.GetMouseButtonDown(1))
			{
				Deactivate();
			}
		}
		// Runs the deferred half of Deactivate once its 1.5-second timer has run out.
		if (timer <= 0)
		{
			if (mustDeactivate)
			{
				mustDeactivate = false;
				foreach (UnityEngine.Transform _child in gameObject.GetComponentsInChildren<UnityEngine.Transform>())
				{
					// Children on layer 11 keep their layer; all others go back to layer 0.
					if (_child.gameObject.layer != 11)
					{
						_child.gameObject.layer = 0;
					}
				}
				manager.inMenu = false;
				isFocus = false;
			}
		}
		else
		{
			timer -= UnityEngine.Time.deltaTime;
		}
	}

	public virtual void Activate()
	{
		// Activation is refused once the world object has been deactivated, or while a deactivate
		// delay is running.
		bool canActivate = true;
		if (worldObject != null)
		{
			if (worldObject.hasBeenDeactivated)
			{
				canActivate = false;
			}
		}
		if (canActivate &&
		!(timer > 0))
		{
			// Handles Activate being called before Start has cached the component.
			if (worldObject == null)
			{
				worldObject = GetComponent<WorldObject>();
			}
			if (!worldObject.isPostCapitalist)
			{
				// originalPos is captured only here; it is where Deactivate and QuickDeactivate
				// send the node back.
				originalPos = transform.position;
				foreach (UnityEngine.Renderer _r in GetComponentsInChildren<UnityEngine.Renderer>())
				{
					_r.enabled = true;
				}
				GetComponent<UnityEngine.Collider>().enabled = true;
				hasActivated = true;
			}
			worldObject.RightClickQuickGUI();
			worldObject.mouseOver = true;
			worldObject.firstActivation = false;
			if (targetObject1 != null)
			{
				foreach (UnityEngine.Transform _child in targetObject1.gameObject.GetComponentsInChildren<UnityEngine.Transform>())
				{
					if (_child.gameObject.layer != 11)
					{
						_child.gameObject.layer = 0;
					}
				}
				if (targetObject1.counterPart != null)
				{
					// Counterpart children are all set to layer 0, layer 11 included, unlike the
					// target's own children.
					foreach (UnityEngine.Transform _child in targetObject1.counterPart.GetComponentsInChildren<UnityEngine.Transform>())
					{
						_child.gameObject.layer = 0;
					}
				}
				if (targetObject1.isNode)
				{
					targetObject1.hideGUI = true;
				}
			}
			if (targetObject2 != null)
			{
				foreach (UnityEngine.Transform _child in targetObject2.gameObject.GetComponentsInChildren<UnityEngine.Transform>())
				{
					if (_child.gameObject.layer != 11)
					{
						_child.gameObject.layer = 0;
					}
				}
				if (targetObject2.counterPart != null)
				{
					foreach (UnityEngine.Transform _child in targetObject2.counterPart.GetComponentsInChildren<UnityEngine.Transform>())
					{
						_child.gameObject.layer = 0;
					}
				}
				if (targetObject2.isNode)
				{
					targetObject2.hideGUI = true;
				}
			}
			if (targetObject3 != null)
			{
				foreach (UnityEngine.Transform _child in targetObject3.gameObject.GetComponentsInChildren<UnityEngine.Transform>())
				{
					if (_child.gameObject.layer != 11)
					{
						_child.gameObject.layer = 0;
					}
				}
				if (targetObject3.counterPart != null)
				{
					foreach (UnityEngine.Transform _child in targetObject3.counterPart.GetComponentsInChildren<UnityEngine.Transform>())
					{
						_child.gameObject.layer = 0;
					}
				}
				if (targetObject3.isNode)
				{
					targetObject3.hideGUI = true;
				}
			}
			manager.guiManager.FadeInGrey();
			isFocus = true;
			manager.inMenu = true;
			manager.guiManager.nodeFocusText.text = titleText;
			manager.guiManager.FadeInText();
		}
	}

	public virtual void Deactivate()
	{
		if (!(timer > 0))
		{
			// The move tween, the scale tween and timer share one 1.5-second length, so Update's
			// layer reset happens as the tweens finish.
			iTween.MoveTo(gameObject, iTween.Hash("position", originalPos, "time", 1.5f));
			iTween.ScaleTo(gameObject, iTween.Hash("scale", targetScale, "time", 1.5f));
			timer = 1.5f;
			mustDeactivate = true;
			manager.guiManager.FadeFocusText();
			manager.guiManager.FadeOutGrey();
		}
	}

	public virtual void QuickDeactivate()
	{
		// Snaps back at once without any delay. There is no layer 11 exception and no GUI fade,
		// and mustDeactivate and manager.inMenu are left untouched.
		iTween.Stop(gameObject);
		transform.position = originalPos;
		transform.localScale = targetScale;
		foreach (UnityEngine.Transform _child in gameObject.GetComponentsInChildren<UnityEngine.Transform>())
		{
			_child.gameObject.layer = 0;
		}
		isFocus = false;
	}

	public virtual void SwitchToPost(WorldObject target)
	{
		bool reverted = false;
		// The target is queued and the manager's revert countdown restarted only while this node
		// itself is not post-capitalist.
		if (worldObject.isPostCapitalist == false)
		{
			AddToRevertQueue(target);
			manager.fRevertTimer = manager.revertTimer;
		}
		if (target == targetObject1 && worldObject.isPostCapitalist == false)
		{
			// Switching one target reverts any sibling target that is already post-capitalist and
			// takes it out of the queue.
			if (targetObject2.isPostCapitalist)
			{
				Revert(targetObject2);
				manager.revertQueue.Remove(targetObject2);
				reverted = true;
			}
			if (targetObject3 != null)
			{
				if (targetObject3.isPostCapitalist)
				{
					Revert(targetObject3);
					manager.revertQueue.Remove(targetObject3);
					reverted = true;
				}
			}
		}
		if (target == targetObject2 && worldObject.isPostCapitalist == false)
		{
			if (targetObject1.isPostCapitalist)
			{
				Revert(targetObject1);
				manager.revertQueue.Remove(targetObject1);
				reverted = true;
			}
			if (targetObject3 != null)
			{
				if (targetObject3.isPostCapitalist)
				{
					Revert(targetObject3);
					manager.revertQueue.Remove(targetObject3);
					reverted = true;
				}
			}
		}
		if (target == targetObject3 && worldObject.isPostCapitalist == false)
		{
			if (targetObject1.isPostCapitalist)
			{
				Revert(targetObject1);
				manager.revertQueue.Remove(targetObject1);
				reverted = true;
			}
			if (targetObject2.isPostCapitalist)
			{
				Revert(targetObject2);
				manager.revertQueue.Remove(targetObject2);
				reverted = true;
			}
		}
		// Example: the first such revert during tutorial stage 2 moves the tutorial on through
		// Tutorial3.
		if (reverted && manager.inTutorial && manager.tutorialStage < 3)
		{
			manager.Tutorial3();
		}
	}

	public virtual void AddToRevertQueue(WorldObject target)
	{
		// Duplicates are ignored. Nodes go to the front of the queue, and other objects to the
		// back.
		if (!manager.revertQueue.Contains(target))
		{
			if (target.isNode)
			{
				manager.revertQueue.Insert(0, target);
			}
			else
			{
				manager.revertQueue.Add(target);
			}
		}
	}

	public virtual void Revert(WorldObject target)
	{
		// target.Revert() runs as a coroutine owned by this component, so it stops if this object
		// is disabled or destroyed.
		StartCoroutine(target.Revert());
	}

	public virtual void Main()
	{
	}
}
