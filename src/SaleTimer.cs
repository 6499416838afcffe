/*
 * While an event runs, shows the event timer text and tints it with a reference sprite's colour.
 * When no event is running, it destroys the sprite's object instead.
 */
using UnityEngine;

public class SaleTimer : MonoBehaviour
{
	[SerializeField]
	exSpriteFont timer;
	
	[SerializeField]
	exSprite alphaFrom;
	
	void Awake()
	{
		
		if (!EventTimer.IsEvent)
		{
			Destroy(alphaFrom.gameObject);
			return;
		}
		
	}

    public bool fakeIsEvent = true;
	
	void Update () 
	{
        if (!EventTimer.IsEvent)
		{
			Destroy(alphaFrom.gameObject);
			return;
		}
		
		var newText = EventTimer.FormattedTimer;
		
		if (timer.text != newText)
		{
			timer.text = newText;
		}
		
		var fromColor = alphaFrom.color;
		var toColor = timer.topColor;
		
		if (fromColor != toColor)
		{
			timer.topColor = timer.botColor = fromColor;
		}
		
	}
}
