/// <summary>
/// Runs time-based UI fades. Each public call only sets flags, and Update then moves the matching
/// alpha by fadeSpeed per second until it reaches a limit. The grey overlay goes up to 0.3 and down
/// to 0. The focus text moves between 0 and 1 at double speed, and the focus image between 0 and
/// 0.5. The white flash drops from 1 to 0 at triple speed. FadeInText and FadeFocusText clear each
/// other's flags, so a fade-in and a fade-out never run together on the focus pair.
/// </summary>
[System.Serializable]
public class GUIManager : UnityEngine.MonoBehaviour
{
	public float fadeSpeed;
	public UnityEngine.UI.Image greyOverlay;
	public UnityEngine.UI.Text nodeFocusText;
	public UnityEngine.UI.Image nodeFocusImage;
	public UnityEngine.UI.Image whiteFlash;
	public bool greyIsFading;
	public bool greyFadingIn;
	public bool greyVisible;
	private bool focusTextIsFading;
	private bool focusImageIsFading;
	private bool whiteIsFading;
	private bool focusTextIsFadingIn;
	private bool focusImageIsFadingIn;
	public UnityEngine.GameObject tooltipOverlay;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (greyIsFading)
		{
			// The flag is cleared first and set again only if alpha moved this frame, so the grey
			// fade ends itself once it reaches its limit.
			greyIsFading = false;
			if (greyFadingIn)
			{
				// The limit is checked before stepping, so alpha can overshoot: at 0.28 with a
				// step of 0.05 it ends at 0.33.
				if (!(greyOverlay.color.a >= 0.3f))
				{
					var newAlpha = (greyOverlay.color.a + fadeSpeed * UnityEngine.Time.deltaTime);
					var color = greyOverlay.color;
					color.a = newAlpha;
					greyOverlay.color = color;
					greyIsFading = true;
				}
			}
			if (greyFadingIn == false)
			{
				// greyVisible stays true while alpha is still above zero and turns false on the
				// first frame the fade-out finds it at or below zero.
				greyVisible = false;
				if (!(greyOverlay.color.a <= 0f))
				{
					var newAlpha = (greyOverlay.color.a - fadeSpeed * UnityEngine.Time.deltaTime);
					var color = greyOverlay.color;
					color.a = newAlpha;
					greyOverlay.color = color;
					greyIsFading = true;
					greyVisible = true;
				}
			}
		}
		if (focusTextIsFading)
		{
			if (!(nodeFocusText.color.a <= 0f))
			{
				// The text fades at twice fadeSpeed, so it clears before the image does.
				var newAlpha = (nodeFocusText.color.a - fadeSpeed * UnityEngine.Time.deltaTime * 2f);
				var color = nodeFocusText.color;
				color.a = newAlpha;
				nodeFocusText.color = color;
			}
			else
			{
				focusTextIsFading = false;
			}
		}
		if (focusImageIsFading)
		{
			if (!(nodeFocusImage.color.a <= 0f))
			{
				var newAlpha = (nodeFocusImage.color.a - fadeSpeed * UnityEngine.Time.deltaTime);
				var color = nodeFocusImage.color;
				color.a = newAlpha;
				nodeFocusImage.color = color;
			}
			else
			{
				focusImageIsFading = false;
			}
		}
		if (focusTextIsFadingIn)
		{
			if (!(nodeFocusText.color.a >= 1f))
			{
				var newAlpha = (nodeFocusText.color.a + fadeSpeed * UnityEngine.Time.deltaTime * 2f);
				var color = nodeFocusText.color;
				color.a = newAlpha;
				nodeFocusText.color = color;
			}
			else
			{
				focusTextIsFadingIn = false;
			}
		}
		if (focusImageIsFadingIn)
		{
			if (!(nodeFocusImage.color.a >= 0.5f))
			{
				var newAlpha = (nodeFocusImage.color.a + fadeSpeed * UnityEngine.Time.deltaTime);
				var color = nodeFocusImage.color;
				color.a = newAlpha;
				nodeFocusImage.color = color;
			}
			else
			{
				focusImageIsFadingIn = false;
			}
		}
		if (whiteIsFading)
		{
			if (!(whiteFlash.color.a <= 0f))
			{
				var newAlpha = (whiteFlash.color.a - fadeSpeed * UnityEngine.Time.deltaTime * 3);
				var color = whiteFlash.color;
				color.a = newAlpha;
				whiteFlash.color = color;
			}
			else
			{
				whiteIsFading = false;
			}
		}
	}

	/// <summary>
	/// greyVisible is set at once so that a FadeOutGrey arriving mid fade-in is still accepted.
	/// </summary>
	public virtual void FadeInGrey()
	{
		greyIsFading = true;
		greyFadingIn = true;
		greyVisible = true;
	}

	public virtual void FadeOutGrey()
	{
		// A fade-out is started only while the grey is showing or fading; otherwise the call does
		// nothing.
		if (greyVisible)
		{
			greyIsFading = true;
			greyFadingIn = false;
		}
	}

	public virtual void FadeFocusText()
	{
		focusTextIsFading = true;
		focusImageIsFading = true;
		focusTextIsFadingIn = false;
		focusImageIsFadingIn = false;
	}

	public virtual void FlashWhite()
	{
		// Alpha jumps to full opacity at once; Update then fades it out at three times fadeSpeed.
		var flashColor = whiteFlash.color;
		flashColor.a = 1;
		whiteFlash.color = flashColor;
		whiteIsFading = true;
	}

	public virtual void FadeInText()
	{
		focusTextIsFadingIn = true;
		focusImageIsFadingIn = true;
		focusTextIsFading = false;
		focusImageIsFading = false;
	}

	public virtual void Main()
	{
	}
}
