//Script which controls all elements of a tooltip
//Is always spawned as a child of its world object
//Fades in and out as the conditions change in relation to the parent world object
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades every image and text of a tooltip together; isFading stays true only while some element
/// still has alpha to change.
/// </summary>
[System.Serializable]
public class TooltipManager : MonoBehaviour
{

    public Image[] imageElements;
    public Text[] textElements;

    public bool isFading;
    public bool fadingIn;

    public GUIManager manager;

    public bool visible;

    //Overlay for the tooltip
    public Image overlay;

    // Use this for initialization
    public virtual void Start()
    {
        
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (isFading)
        {
            // Cleared first and set again by any element still fading, so fading stops on the
            // frame all elements reach their limit.
            isFading = false;

            //Fading in
            if (fadingIn)
            {
                //For all images
                foreach(Image image in imageElements)
                    if (image.color.a < 1)
                    {
                        // Alpha can overshoot 1 by one frame's step, which ends the fade.
                        float temp = image.color.a + manager.fadeSpeed * Time.deltaTime * 2;
                        Color t1 = image.color;
                        t1.a = temp;
                        image.color = t1;
                        isFading = true;
                    }
                //For all texts
                foreach (Text text in textElements)
                    if (text.color.a < 1)
                    {
                        
                        float temp = text.color.a + manager.fadeSpeed * Time.deltaTime * 2;
                        Color t1 = text.color;
                        t1.a = temp;
                        text.color = t1;
                        isFading = true;
                    }
            }

            //Fading out
            if (fadingIn == false)
            {
                
                // Fading out marks the tooltip invisible at once, before the alpha reaches 0.
                visible = false;
                //For all images
                foreach (Image image in imageElements)
                    if (image.color.a > 0)
                    {
                        
                        float temp = image.color.a - manager.fadeSpeed * Time.deltaTime * 2;
                        Color t1 = image.color;
                        t1.a = temp;
                        image.color = t1;
                        isFading = true;
                    visible = false;

                }

                //For all texts
                foreach (Text text in textElements)
                    if (text.color.a > 0)
                    {
                        
                        float temp = text.color.a - manager.fadeSpeed * Time.deltaTime * 2;
                        Color t1 = text.color;
                        t1.a = temp;
                        text.color = t1;
                        isFading = true;
                    visible = false;
                }
            }

        }


        //Fade out the overlay regardless of state
        if (overlay != null)
        if (overlay.color.a > 0)
        {
            // The overlay fades 1.5 times faster than the tooltip elements and destroys itself
            // once transparent.
            float temp = overlay.color.a - manager.fadeSpeed * Time.deltaTime * 3;
            Color t1 = overlay.color;
            t1.a = temp;
            overlay.color = t1;
        }
        else
            Destroy(overlay.gameObject);
    }

    public virtual void FadeIn()
    {
        //Set everything to be fading
        isFading = true;
        fadingIn = true;
        visible = true;
    }

    public virtual void FadeOut()
    {
        //Set everything to be fading
        isFading = true;
        fadingIn = false;
    }

    /// <summary>
    /// Shows the tooltip at full alpha without fading and lays a new overlay over the first image,
    /// which then fades on its own; requires at least one image element.
    /// </summary>
    public virtual void QuickIn()
    {
        visible = true;

        //For all images
        foreach (Image image in imageElements)
        {
            Color t1 = image.color;
            t1.a = 1;
            image.color = t1;
        }
        //For all texts
        foreach (Text text in textElements)
        {
            Color t1 = text.color;
            t1.a = 1;
            text.color = t1;
        }

        GameObject go = Instantiate(manager.tooltipOverlay, imageElements[0].transform.position, imageElements[0].transform.rotation, this.transform) as GameObject;
        go.transform.localScale = imageElements[0].transform.localScale;
        overlay = go.GetComponent<Image>();
    }
}
