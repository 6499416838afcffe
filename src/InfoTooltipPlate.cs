/*
 * Touch area over the scrolling text. Pressing it sets Info.WasTouch, which stops auto-drift and
 * enables drag scrolling; its box is 11 wide and 100 high, with offset_y -90.
 */
using UnityEngine;

public class InfoTooltipPlate : BoxButton
{
	public bool Activated
	{
		set
		{
			if (value)
			{
				BoxButtonListener.GetInstance().AddButton(this, 3);
			} 
			else
			{
				BoxButtonListener.GetInstance().RemoveButton(this);
			}
		}
	}
	
	public override void Down()
	{
		Info.Instance.WasTouch = true;
	}
	
	public override void Click()
	{
	}
	
	public override void Out()
	{
	}

	private void Awake()
	{
		offset_x = (width = 11f) / (-2f);
		height = 100;
		offset_y = -90;
	}
}
