//Casts the raycast every frame to determine whether a world object is being mouseovered
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads the mouse each frame: left click hits a world object, a short right click interacts, and a
/// right-button hold of at least 0.2 seconds links two objects through a shared node.
/// </summary>
[System.Serializable]
public class RaycastManager : MonoBehaviour
{

    public Camera cam;
    public GUIManager guiManager;

    public WorldObject firstSelected;
    public WorldObject secondSelected;

    public worldManager manager;

    /// <summary>
    /// Seconds the right button has been held over a tooltip object, reset to 0 whenever the button
    /// is up, so a drag across objects keeps the count.
    /// </summary>
    public float rightMouseCounter;

    public NodeManager[] tutorialSwitchNodes;

    // Use this for initialization
    public virtual void Start()
    {

    }

    // Update is called once per frame
    public virtual void Update()
    {

        //Calculates a ray starting at the camera and moving through the mouse position
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);

        RaycastHit hit;

        //If the raycast hits a collider
        if (!manager.inMenu) //if in menu don't do any interactions with the world
            if (Physics.Raycast(ray, out hit, 1000))
            {
                //If the collider is a world object
                if (hit.collider.gameObject.tag == "tooltip")
                {
                    //Get the world object script from the hit collider
                    WorldObject worldObject = hit.collider.gameObject.GetComponent<WorldObject>();

                    //Set moused over to true and set the target
                    worldObject.mouseOver = true;

                    // Grey text is only faded out when the object has not activated and no
                    // right-button link is in progress.
                    if (!worldObject.hasActivated && !Input.GetMouseButton(1))
                        guiManager.FadeOutGrey();

                    //If the left mouse button is pressed and the right mouse button is not
                    if (!Input.GetMouseButton(1) && Input.GetMouseButtonDown(0) && worldObject.isPostCapitalist == false)
                    {
                        // Post-capitalist objects ignore left clicks.
                        worldObject.Hit();
                                           
                    }

                    //If the right mouse button is being held down
                    if (Input.GetMouseButton(1))
                    {
                        // Below 0.2 seconds the press still counts as a click; at or above it the
                        // hold starts selecting.
                        if (rightMouseCounter < 0.2f) //pause while waiting
                            rightMouseCounter += Time.deltaTime;
                        else
                        {
                            guiManager.FadeInGrey();
                            //Set the first target
                            if (firstSelected == null)
                            {
                                // The first object held over becomes the fixed anchor of the link;
                                // only the second selection is replaced as the cursor moves.
                                firstSelected = worldObject;
                                firstSelected.selected = true;
                                firstSelected.RightHold();

                            } //Or set the second target if the first is set and the second is not the same as the first
                            else if(firstSelected != worldObject && secondSelected != worldObject)
                            {
                                // Only one second target is kept, so the earlier one is cleared
                                // before the new one replaces it.
                                if (secondSelected != null) // return previous second selection back to non-selected state
                                {
                                    secondSelected.mouseOver = false;
                                    secondSelected.selected = false;
                                }
                                secondSelected = worldObject;
                                secondSelected.selected = true;
                                secondSelected.RightHold();

                            }
                            //Stop the gameobject lights up after two objects are selected

                            if (firstSelected != worldObject && secondSelected != worldObject)
                                worldObject.mouseOver = false;
                        }
                    }
                    else if (worldObject.isNode)
                    {
                        // Node objects receive RightClick on every frame the cursor rests on them
                        // without the right button held.
                        guiManager.FadeInGrey();
                        worldObject.RightClick();
                    }

                    // Only a release before 0.2 seconds counts as a right click; longer holds are
                    // handled as link attempts below.
                    if (!worldObject.isNode && Input.GetMouseButtonUp(1) && !(rightMouseCounter >= 0.2f)) // right click for interacting
                    {
                        guiManager.FadeInGrey();
                        worldObject.RightClick();
                        if (manager.inTutorial == true)
                        {
                            // Only fires while the tutorial has not reached stage 2, so repeat
                            // clicks do not rerun it.
                            if (manager.tutorialStage < 2)
                            {
                                manager.Tutorial2(); //trigger tutorial phase 2
                            }
                        }
                    }

                    // Reset here rather than on release so the release check above still sees the
                    // held time.
                    if (!Input.GetMouseButton(1))
                        rightMouseCounter = 0;
                }
                else
                {
                    if (!Input.GetMouseButton(1))
                    {
                        guiManager.FadeOutGrey();
                        rightMouseCounter = 0;
                    }
                }

                
            } else
            {
                //If the cursor is not over a world object and script currently in normal mouse state (not right button hold)
                if (!Input.GetMouseButton(1))
                {
                    guiManager.FadeOutGrey();
                    rightMouseCounter = 0;
                }
            }

        // Runs even when the cursor is off every collider or in a menu, so a link released
        // anywhere still resolves and clears the selection.
        if (Input.GetMouseButtonUp(1))
        {
            bool wasActivated = false;
            if (firstSelected != null && secondSelected != null)
            {
                foreach(NodeManager node in manager.nodes)
                {
                    // A node matches when both selected objects are among its three targets, in
                    // any slot order.
                    if ((node.targetObject1 == firstSelected || node.targetObject2 == firstSelected || node.targetObject3 == firstSelected) &&
                            (node.targetObject1 == secondSelected || node.targetObject2 == secondSelected || node.targetObject3 == secondSelected))
                    {
                        node.Activate();
                        wasActivated = true;
                        // The tutorial is told whether the linked node is one of its switch nodes;
                        // only advances before stage 4.
                        if (manager.inTutorial == true && manager.tutorialStage < 4)
                        {
                            bool wasSwitch = false;
                            foreach(NodeManager switchNode in tutorialSwitchNodes)
                                if (node == switchNode)
                                    wasSwitch = true;
                            manager.Tutorial4(wasSwitch);
                        }
                        // Only the first matching node in the list is activated.
                        break;
                    }
                }
            }
            
            //Fade out the grey text if nothing has happened
            if (wasActivated == false)
                if (firstSelected != null || secondSelected != null)
                    guiManager.FadeOutGrey();

            //Deselect
            if (firstSelected != null)
                firstSelected.selected = false;
            if (secondSelected != null)
                secondSelected.selected = false;

            // Selections and the hold counter always clear on release, whether or not a node
            // activated.
            firstSelected = null;
            secondSelected = null;
            rightMouseCounter = 0;

        }
    }

    /// <summary>
    /// True only when the first collider under the mouse within 1000 units is the target; an object
    /// behind another returns false, and it is always false in a menu.
    /// </summary>
    public virtual bool CheckMouseOver(GameObject target)
    {
        bool mouseOver = false;

        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (!manager.inMenu) //if in menu don't do any interactions with the world 
            if (Physics.Raycast(ray, out hit, 1000)) // If the raycast hits a collider
                if (hit.collider.gameObject == target) //If the collider is the same as the target
                    mouseOver = true;

        return mouseOver;
    }
}
