// Stand-in for NGUI's UISlider: a 0..1 value shown by the foreground widget's fill (filled sprite) or width (others).
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public static UISlider current;

	public UIWidget foregroundWidget;
	public Vector2 fullSize = Vector2.zero;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected float rawValue = 1f;

	public float value
	{
		get { return rawValue; }
		set { Set(value, false); }
	}

	public void ForceUpdate()
	{
		Set(rawValue, true);
	}

	void Set(float input, bool force)
	{
		// No step snapping: NGUI's numberOfSteps is absent, so any value in 0..1 is kept.
		float val = Mathf.Clamp01(input);
		if (!force && rawValue == val)
			return;
		rawValue = val;
		if (foregroundWidget != null)
		{
			UISprite sprite = foregroundWidget as UISprite;
			if (sprite != null && sprite.type == UISprite.Type.Filled)
			{
				sprite.fillAmount = val;
			}
			else
			{
				if (fullSize.x <= 0f)
					fullSize = new Vector2(foregroundWidget.width, foregroundWidget.height);
				foregroundWidget.width = Mathf.RoundToInt(fullSize.x * val);
			}
		}
		UISlider before = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = before;
	}
}
