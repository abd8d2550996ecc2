/*
 * Runs one clickable world object that can flip between its normal state and a "post" state shown
 * by its counterpart objects. Start caches child renderers and animation components once, and
 * Update uses them for hover and tooltip fading, for resetting child layers after a right-click,
 * and for fading out the tint that Hit applies. Repeated Hit calls lead to SwitchToPost, which
 * shows the counterparts, hides or stops this object, updates linked NodeManagers and the revert
 * queue, and calls the manager's AddPost. The Revert coroutine undoes that and calls MinusPost.
 * The right-click methods put children on layer 8 and clear hasDisabled, so Update can undo the
 * layers once hovering ends.
 */
using UnityEngine;
using System;
using System.Collections;


[Serializable]
public class WorldObject : MonoBehaviour
{


public TooltipManager tooltipManager;
/// <summary>
/// Only ever cleared in this class; while it is true, Update runs the hover branch instead of the
/// layer-reset branch.
/// </summary>
public bool mouseOver;
public bool selected;
/// <summary>
/// Set by the right-click methods and cleared by Update when hovering ends; SwitchToPost on a node
/// reads it to put children back on layer 8.
/// </summary>
public bool hasActivated;
public worldManager manager;
/// <summary>
/// False means a right-click changed child layers that Update has not yet reset; Update sets it
/// back to true after one reset pass.
/// </summary>
public bool hasDisabled;
public RaycastManager rayManager;
/// <summary>
/// Filled once in Start and reused by every tint, hide and layer loop; most loops check for null
/// because entries can be destroyed later.
/// </summary>
private Renderer[] rend;
private  bool isHit;
/// <summary>
/// Hit increments it and switches on the fourth hit; Update zeroes it after the timer runs out.
/// </summary>
private  int hitCount;
private  float hitTimer;
/// <summary>
/// SwitchToPost and Revert call SetActive on it without a null check, and for a node Revert reads a
/// NodeManager from it, so it must be assigned.
/// </summary>
public GameObject counterPart;
public GameObject additionalCounterPart;
public GameObject thirdCounterPart;
/// <summary>
/// When true, Start requires a NodeManager on the same GameObject, and most node paths dereference
/// it.
/// </summary>
public bool isNode;
private  NodeManager nodeManager;
public  bool isPostCapitalist;
private FactoryAnimation [] anim;
private ProductionLineConveyer [] conveyer;
private HighwayController [] highway;
private TramScript [] tram;
public  bool isTopLevel;
public  bool hasBeenDeactivated;
/// <summary>
/// For a node, stays false until the first time the pointer leaves it and all of its targets; after
/// that, hover ends through the ray manager check instead.
/// </summary>
public  bool firstActivation;
public  GameObject objectToDisable;
/// <summary>
/// While true, RightClick does nothing; a node's Update clears it on its targets when hovering
/// first ends.
/// </summary>
public  bool hideGUI;


public virtual  void  Start ()
{
  // Starting as true stops Update from fading the tooltip and resetting layers before any
  // right-click has happened.
  hasDisabled = true;
  rend = gameObject.GetComponentsInChildren<Renderer>();
  if (isNode)
  {
    nodeManager = gameObject.GetComponent<NodeManager>();
    if (tooltipManager != null)
    {
      // Text element 0 holds the capitalist text until SwitchToPost swaps in the post text, and
      // Revert puts it back.
      tooltipManager.textElements[0].text = nodeManager.capitalistTooltipText;
    }
  }
  // Captured only once, so components added under this object later are not stopped or restarted
  // by SwitchToPost or Revert.
  anim = gameObject.GetComponentsInChildren < FactoryAnimation > ();
  conveyer = gameObject.GetComponentsInChildren < ProductionLineConveyer > ();
  highway = gameObject.GetComponentsInChildren < HighwayController > ();
  tram = gameObject.GetComponentsInChildren < TramScript > ();
}


public virtual  void  Update ()
{
  if (mouseOver)
  {
    if (rayManager.rightMouseCounter <= 0.2f)
    {
    }
    else
    {
      // The tooltip fades out as soon as the ray manager's right-mouse counter passes 0.2.
      tooltipManager.FadeOut();
    }
    if (isNode == false)
    {
      if (Input.GetMouseButtonDown(0))
      {
        tooltipManager.FadeOut();
      }
    }
    // While the right button is held, mouseOver is never cleared, so the hover branch keeps
    // running.
    if (!Input.GetMouseButton(1))
    {
      if (isNode && firstActivation == false)
      {
        if (Input.GetMouseButtonDown(0))
        {
          tooltipManager.FadeOut();
        }
        // Hover ends only when neither this node nor any of its targets is under the pointer; at
        // that point their GUI is unhidden so RightClick works on them again.
        if (!nodeManager.targetObject1.mouseOver && !nodeManager.targetObject2.mouseOver)
        {
          if (nodeManager.targetObject3 != null)
          {
            if (!nodeManager.targetObject3.mouseOver)
            {
              mouseOver = false;
              firstActivation = true;
              nodeManager.targetObject1.hideGUI = false;
              nodeManager.targetObject2.hideGUI = false;
              nodeManager.targetObject3.hideGUI = false;
            }
          }
          else
          {
            mouseOver = false;
            firstActivation = true;
            nodeManager.targetObject1.hideGUI = false;
            nodeManager.targetObject2.hideGUI = false;
          }
        }
      }
      else
      {
        // After the first activation, and for every non-node, the ray manager decides whether the
        // pointer is still over this object.
        if (rayManager.CheckMouseOver(gameObject) == false)
        {
          mouseOver = false;
        }
      }
    }
  }
  else
  {
    // Runs once after a right-click has ended: it fades the tooltip and returns every child of
    // this object and its counterpart to layer 0, except children on layer 11.
    if (hasDisabled == false)
    {
      hasActivated = false;
      tooltipManager.FadeOut();
      int  childIndex =  0;
      Transform [] children = gameObject.GetComponentsInChildren<Transform>();
      for (; childIndex < children.Length; childIndex ++)
      {
        {
          Transform tfm = children[childIndex];
          if (tfm.gameObject.layer != 11)
          {
            tfm.gameObject.layer = 0;
          }
        }
      }
      if (counterPart != null)
      {
        int  counterIndex =  0;
        Transform [] counterChildren = counterPart.GetComponentsInChildren<Transform>();
        for (; counterIndex < counterChildren.Length; counterIndex ++)
        {
          {
            Transform tfm2 = counterChildren[counterIndex];
            if (tfm2.gameObject.layer != 11)
            {
              tfm2.gameObject.layer = 0;
            }
          }
        }
      }
      hasDisabled = true;
    }
  }
  // Green and blue each rise by twice the frame time, so a tint from Hit at 0.5 gets back to 1 in
  // about 0.25 seconds; isHit is cleared once any renderer reaches 1 on either channel.
  if (isHit)
  {
    int  rendererIndex =  0;
    Renderer [] renderers = rend;
    for (; rendererIndex < renderers.Length; rendererIndex ++)
    {
      {
        Renderer r = renderers[rendererIndex];
        if (r != null && r.gameObject.layer != 11)
        {
          if (r.material.color.g < 1)
          {
            r.material.color = new Color(r.material.color.r, r.material.color.g + ((Time.deltaTime * 2)), r.material.color.b, r.material.color.a);
          }
          else
          {
            isHit = false;
          }
          if (r.material.color.b < 1)
          {
            r.material.color = new Color(r.material.color.r, r.material.color.g, r.material.color.b + ((Time.deltaTime * 2)), r.material.color.a);
          }
          else
          {
            isHit = false;
          }
        }
      }
    }
  }
  // The timer starts only from the second hit. With hits at t=0 and t=1, the count resets at about
  // t=4, so the third and fourth hits must land before then to trigger the switch.
  if (hitCount > 1)
  {
    hitTimer += Time.deltaTime;
  }
  if (hitTimer > 3)
  {
    hitCount = 0;
    hitTimer = 0;
  }
}


public virtual  void  Hit ()
{
  hitCount ++;
  // The fourth hit switches with deactivate false, so the linked nodes are notified too; green and
  // blue go back to 1 on every renderer, including those on layer 11, to clear any tint.
  if (hitCount > 3)
  {
    SwitchToPost(false);
    int  resetIndex =  0;
    Renderer [] resetRenderers = rend;
    for (; resetIndex < resetRenderers.Length; resetIndex ++)
    {
      {
        Renderer r = resetRenderers[resetIndex];
        if (r != null)
        {
          r.material.color = new Color(r.material.color.r, 1, r.material.color.b, r.material.color.a);
          r.material.color = new Color(r.material.color.r, r.material.color.g, 1, r.material.color.a);
        }
      }
    }
  }
  else
  {
    // Earlier hits set green and blue to 0.5 on each renderer not on layer 11, and Update fades
    // them back up. Reading Renderer.material gives each renderer its own material instance.
    isHit = true;
    int  tintIndex =  0;
    Renderer [] tintRenderers = rend;
    for (; tintIndex < tintRenderers.Length; tintIndex ++)
    {
      {
        Renderer r = tintRenderers[tintIndex];
        if (r != null && r.gameObject.layer != 11)
        {
          r.material.color = new Color(r.material.color.r, 0.5f, r.material.color.b, r.material.color.a);
          r.material.color = new Color(r.material.color.r, r.material.color.g, 0.5f, r.material.color.a);
        }
      }
    }
  }
  if (isNode == false)
  {
    // Only non-nodes drop the tooltip and the manager's grey overlay when hit.
    tooltipManager.FadeOut();
    manager.guiManager.FadeOutGrey();
  }
}


/// <summary>
/// A deactivate value of false means a direct switch: it shows the post tooltip and notifies every
/// NodeManager that targets this object. True means a cascade from a parent node, which hides a
/// node and passes the switch on through its targets. Both paths end by zeroing hitCount and
/// calling AddPost.
/// </summary>
public virtual  void  SwitchToPost (bool deactivate )
{
  if (objectToDisable != null)
  {
    objectToDisable.SetActive(false);
  }
  isPostCapitalist = true;
  counterPart.SetActive(true);
  if (additionalCounterPart != null)
  {
    additionalCounterPart.SetActive(true);
  }
  if (thirdCounterPart != null)
  {
    thirdCounterPart.SetActive(true);
  }
  if (isNode)
  {
    if (!deactivate)
    {
      // On a direct switch the post tooltip opens at once through RightClickQuickGUI, and the grey
      // overlay is set to alpha 0.5.
      tooltipManager.textElements[0].text = nodeManager.postCapitalistTooltipText;
      RightClickQuickGUI();
      tooltipManager.manager.greyOverlay.color = new Color(tooltipManager.manager.greyOverlay.color.r, tooltipManager.manager.greyOverlay.color.g, tooltipManager.manager.greyOverlay.color.b, 0.5f);
      tooltipManager.manager.greyVisible = true;
    }
    else
    {
      // In a cascade the node loses its renderers and collider, so a Collider component must be
      // present. The counterparts activated above are turned off again, and node targets are
      // switched recursively.
      hasBeenDeactivated = true;
      int  hideIndex =  0;
      Renderer [] hideRenderers = rend;
      for (; hideIndex < hideRenderers.Length; hideIndex ++)
      {
        {
          Renderer r = hideRenderers[hideIndex];
          r.enabled = false;
        }
      }
      gameObject.GetComponent<Collider>().enabled = false;
      counterPart.SetActive(false);
      if (additionalCounterPart != null)
      {
        additionalCounterPart.SetActive(false);
      }
      if (thirdCounterPart != null)
      {
        thirdCounterPart.SetActive(false);
      }
      if (nodeManager.targetObject1.isNode)
      {
        nodeManager.targetObject1.SwitchToPost(true);
      }
      else
      {
        // A non-node target leaves the revert queue only if no node that is still not post also
        // targets it.
        if (manager.revertQueue.Contains(nodeManager.targetObject1))
        {
          CheckIfYouNeedToRemoveWorldObjectFromRevertQueue(nodeManager.targetObject1);
        }
      }
      if (nodeManager.targetObject2.isNode)
      {
        nodeManager.targetObject2.SwitchToPost(true);
      }
      else
      {
        if (manager.revertQueue.Contains(nodeManager.targetObject2))
        {
          CheckIfYouNeedToRemoveWorldObjectFromRevertQueue(nodeManager.targetObject2);
        }
      }
      if (nodeManager.targetObject3 != null && nodeManager.targetObject3.isNode == false)
      {
        if (manager.revertQueue.Contains(nodeManager.targetObject3))
        {
          CheckIfYouNeedToRemoveWorldObjectFromRevertQueue(nodeManager.targetObject3);
        }
      }
      // Leaving the queue is paired with a MinusPost call; the AddPost at the end of this method
      // still runs.
      if (manager.revertQueue.Contains(this))
      {
        manager.revertQueue.Remove(this);
        manager.MinusPost();
      }
    }
    // Top-level nodes pass a cascade to their first two targets in both modes.
    if (isTopLevel)
    {
      nodeManager.targetObject1.SwitchToPost(true);
      nodeManager.targetObject2.SwitchToPost(true);
    }
    {
      int  nodeRendererIndex =  0;
      Renderer [] nodeRenderers = rend;
      for (; nodeRendererIndex < nodeRenderers.Length; nodeRendererIndex ++)
      {
        {
          Renderer r = nodeRenderers[nodeRendererIndex];
          if (r != null)
          {
            r.enabled = false;
          }
        }
      }
    }
    // Puts the children back on layer 8 if a right-click activated this object before the switch.
    if (hasActivated)
    {
      int  childIndex =  0;
      Transform [] children = gameObject.GetComponentsInChildren<Transform>();
      for (; childIndex < children.Length; childIndex ++)
      {
        {
          Transform tfm = children[childIndex];
          if (tfm.gameObject.layer != 11)
          {
            tfm.gameObject.layer = 8;
          }
        }
      }
    }
  }
  else
  {
    {
      // A non-node is hidden and its animations and conveyers are stopped; the cached highways are
      // deactivated even when there are no conveyers.
      int  objectRendererIndex =  0;
      Renderer [] objectRenderers = rend;
      for (; objectRendererIndex < objectRenderers.Length; objectRendererIndex ++)
      {
        {
          Renderer r = objectRenderers[objectRendererIndex];
          if (r != null)
          {
            r.enabled = false;
          }
        }
      }
    }
    {
      int  animationIndex =  0;
      FactoryAnimation [] animations = anim;
      for (; animationIndex < animations.Length; animationIndex ++)
      {
        {
          FactoryAnimation factoryAnimation = animations[animationIndex];
          factoryAnimation.isStopped = true;
        }
      }
    }
    {
      int  conveyerIndex =  0;
      ProductionLineConveyer [] conveyers = conveyer;
      for (; conveyerIndex < conveyers.Length; conveyerIndex ++)
      {
        {
          ProductionLineConveyer conv = conveyers[conveyerIndex];
          conv.isStopped = true;
          // Looks up cars under this whole object, not just under this conveyer, and destroys them
          // on each conveyer's pass.
          CarScript [] cars = gameObject.GetComponentsInChildren < CarScript > ();
          {
            int  carIndex =  0;
            CarScript [] carList = cars;
            for (; carIndex < carList.Length; carIndex ++)
            {
              {
                CarScript car = carList[carIndex];
                Destroy(car.gameObject);
              }
            }
          }
        }
      }
      {
        int  highwayIndex =  0;
        HighwayController [] highways = highway;
        for (; highwayIndex < highways.Length; highwayIndex ++)
        {
          {
            HighwayController h = highways[highwayIndex];
            h.Deactivate();
          }
        }
      }
    }
  }
  // Only direct switches notify nodes. A node that holds this object in two slots gets two calls.
  if (deactivate == false)
  {
    int  nodeIndex =  0;
    NodeManager [] nodes = manager.nodes;
    for (; nodeIndex < nodes.Length; nodeIndex ++)
    {
      {
        NodeManager node = nodes[nodeIndex];
        if (node.targetObject1 == this)
        {
          node.SwitchToPost(this);
        }
        if (node.targetObject2 == this)
        {
          node.SwitchToPost(this);
        }
        if (node.targetObject3 == this)
        {
          node.SwitchToPost(this);
        }
      }
    }
  }
  hitCount = 0;
  manager.AddPost();
}


/// <summary>
/// Removes the target from the revert queue only when no node that is still not post targets it in
/// any slot. For example, if node A is post and node B is not, and both target X, then X stays in
/// the queue.
/// </summary>
public virtual  void  CheckIfYouNeedToRemoveWorldObjectFromRevertQueue (WorldObject target )
{
  bool  canRemove =  true;
  int  nodeIndex =  0;
  NodeManager [] nodes = manager.nodes;
  for (; nodeIndex < nodes.Length; nodeIndex ++)
  {
    {
      NodeManager node = nodes[nodeIndex];
      if (node.worldObject.isPostCapitalist == false)
      {
        if (node.targetObject1 == target || node.targetObject2 == target)
        {
          canRemove = false;
        }
        if (node.targetObject3 != null && node.targetObject3 == target)
        {
          canRemove = false;
        }
      }
    }
  }
  if (canRemove)
  {
    manager.revertQueue.Remove(target);
  }
}


/// <summary>
/// A coroutine, so it has to be started with StartCoroutine. It reverses SwitchToPost: counterparts
/// are turned off, objectToDisable is turned back on, and isPostCapitalist is cleared.
/// </summary>
public virtual  IEnumerator  Revert ()
{
  counterPart.SetActive(false);
  if (objectToDisable != null)
  {
    objectToDisable.SetActive(true);
  }
  if (additionalCounterPart != null)
  {
    additionalCounterPart.SetActive(false);
  }
  if (thirdCounterPart != null)
  {
    thirdCounterPart.SetActive(false);
  }
  gameObject.SetActive(true);
  isPostCapitalist = false;
  if (isNode)
  {
    NodeManager counterpartManager = counterPart.GetComponent<NodeManager>();
    // If the counterpart's NodeManager has focus, it is quickly deactivated, and this node's
    // manager has hasActivated cleared before Activate is called.
    if (counterpartManager.isFocus)
    {
      counterpartManager.QuickDeactivate();
      nodeManager.hasActivated = false;
      nodeManager.Activate();
    }
    {
      int  nodeRendererIndex =  0;
      Renderer [] nodeRenderers = rend;
      for (; nodeRendererIndex < nodeRenderers.Length; nodeRendererIndex ++)
      {
        {
          Renderer r = nodeRenderers[nodeRendererIndex];
          if (r != null)
          {
            r.enabled = true;
          }
        }
      }
    }
    tooltipManager.textElements[0].text = nodeManager.capitalistTooltipText;
    // Targets that are still post are handed to this node's AddToRevertQueue.
    if (nodeManager.targetObject1.isPostCapitalist)
    {
      nodeManager.AddToRevertQueue(nodeManager.targetObject1);
    }
    if (nodeManager.targetObject2.isPostCapitalist)
    {
      nodeManager.AddToRevertQueue(nodeManager.targetObject2);
    }
    if (nodeManager.targetObject3 != null && nodeManager.targetObject3.isPostCapitalist)
    {
      nodeManager.AddToRevertQueue(nodeManager.targetObject3);
    }
  }
  else
  {
    {
      int  objectRendererIndex =  0;
      Renderer [] objectRenderers = rend;
      for (; objectRendererIndex < objectRenderers.Length; objectRendererIndex ++)
      {
        {
          Renderer r = objectRenderers[objectRendererIndex];
          if (r != null)
          {
            r.enabled = true;
          }
        }
      }
    }
    {
      // The non-node path restores rendering and restarts animations, conveyers and highways,
      // while the trams are deactivated.
      int  animationIndex =  0;
      FactoryAnimation [] animations = anim;
      for (; animationIndex < animations.Length; animationIndex ++)
      {
        {
          FactoryAnimation factoryAnimation = animations[animationIndex];
          factoryAnimation.isStopped = false;
          factoryAnimation.Switch();
        }
      }
    }
    {
      int  conveyerIndex =  0;
      ProductionLineConveyer [] conveyers = conveyer;
      for (; conveyerIndex < conveyers.Length; conveyerIndex ++)
      {
        {
          ProductionLineConveyer conv = conveyers[conveyerIndex];
          conv.isStopped = false;
        }
      }
    }
    {
      int  highwayIndex =  0;
      HighwayController [] highways = highway;
      for (; highwayIndex < highways.Length; highwayIndex ++)
      {
        {
          HighwayController h = highways[highwayIndex];
          h.isStopped = false;
        }
      }
    }
    {
      int  tramIndex =  0;
      TramScript [] trams = tram;
      for (; tramIndex < trams.Length; tramIndex ++)
      {
        {
          TramScript t = trams[tramIndex];
          t.Deactivate();
        }
      }
    }
  }
  manager.MinusPost();
  // Renderers on layer 0 move to layer 14 for 0.8 seconds while the glow light flashes, then any
  // still on layer 14 go back to 0; renderers on other layers, such as highlighted ones, are left
  // alone.
  int  glowIndex =  0;
  Renderer [] glowRenderers = rend;
  for (; glowIndex < glowRenderers.Length; glowIndex ++)
  {
    {
      Renderer r = glowRenderers[glowIndex];
      if (r != null && r.gameObject.layer == 0)
      {
        r.gameObject.layer = 14;
      }
    }
  }
  manager.glowLight.Flash();
  yield return new WaitForSeconds (0.8f);
  int  defaultIndex =  0;
  Renderer [] defaultRenderers = rend;
  for (; defaultIndex < defaultRenderers.Length; defaultIndex ++)
  {
    {
      Renderer r = defaultRenderers[defaultIndex];
      if (r != null && r.gameObject.layer == 14)
      {
        r.gameObject.layer = 0;
      }
    }
  }
}


public virtual  void  RightClick ()
{
  if (hideGUI == false)
  {
    // Acts for nodes in either state and for non-nodes that are not post; a non-node in the post
    // state ignores right-clicks.
    if (!isNode && !isPostCapitalist || isNode)
    {
      int  childIndex =  0;
      Transform [] children = gameObject.GetComponentsInChildren<Transform>();
      for (; childIndex < children.Length; childIndex ++)
      {
        {
          Transform tfm = children[childIndex];
          if (tfm.gameObject.layer != 11)
          {
            tfm.gameObject.layer = 8;
          }
        }
      }
      // The tooltip fades in only when the object is not selected and a tooltip manager is
      // assigned. The flags below arm Update's reset for when hovering ends.
      if (selected == false && tooltipManager != null)
      {
        tooltipManager.FadeIn();
      }
      hasDisabled = false;
      hasActivated = true;
    }
  }
}


/// <summary>
/// Same highlight as RightClick, but it ignores hideGUI, does not null-check the tooltip manager,
/// and opens the tooltip with QuickIn instead of a fade; SwitchToPost calls it on a direct node
/// switch.
/// </summary>
public virtual  void  RightClickQuickGUI ()
{
  if (!isNode && !isPostCapitalist || isNode)
  {
    int  childIndex =  0;
    Transform [] children = gameObject.GetComponentsInChildren<Transform>();
    for (; childIndex < children.Length; childIndex ++)
    {
      {
        Transform tfm = children[childIndex];
        if (tfm.gameObject.layer != 11)
        {
          tfm.gameObject.layer = 8;
        }
      }
    }
    if (selected == false)
    {
      tooltipManager.QuickIn();
    }
    hasDisabled = false;
    hasActivated = true;
  }
}


public virtual  void  RightHold ()
{
  // Runs only until Update resets hasActivated, so holding the button re-applies layers at most
  // once per activation.
  if (hasActivated == false)
  {
    if (isPostCapitalist == false)
    {
      int  childIndex =  0;
      Transform [] children = gameObject.GetComponentsInChildren<Transform>();
      for (; childIndex < children.Length; childIndex ++)
      {
        {
          Transform tfm = children[childIndex];
          if (tfm.gameObject.layer != 11)
          {
            tfm.gameObject.layer = 8;
          }
        }
      }
    }
    else
    {
      // In the post state the counterpart's children are highlighted instead of this object's,
      // since this object's renderers are hidden.
      int  counterIndex =  0;
      Transform [] counterChildren = counterPart.GetComponentsInChildren<Transform>();
      for (; counterIndex < counterChildren.Length; counterIndex ++)
      {
        {
          Transform tfm = counterChildren[counterIndex];
          if (tfm.gameObject.layer != 11)
          {
            tfm.gameObject.layer = 8;
          }
        }
      }
    }
    hasDisabled = false;
    hasActivated = true;
  }
}

}
