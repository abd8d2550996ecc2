using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TutorialFlash : MonoBehaviour {

    public float fadeSpeed;
    public Image whiteFlash;
    bool whiteIsFading;
    public GameObject hideObject;

    // Use this for initialization
    public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
        // Alpha drops three times fadeSpeed per second until it reaches 0 or below, then fading
        // stops.
        if (whiteIsFading) //fade out flash
        {
            if (whiteFlash.color.a > 0)
            {
                float temp = whiteFlash.color.a - fadeSpeed * Time.deltaTime * 3;
                Color t1 = whiteFlash.color;
                t1.a = temp;
                whiteFlash.color = t1;
            }
            else
                whiteIsFading = false; //stop fading out after it has faded 
        }
	}

    /// <summary>
    /// Sets the white image to full alpha at once and lets Update fade it out.
    /// </summary>
    public virtual void Flash()
    {
        Color t1 = whiteFlash.color;
        t1.a = 1;
        whiteFlash.color = t1;

        whiteIsFading = true;
    }
}
