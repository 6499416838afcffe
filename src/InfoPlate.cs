/*
 * A 200 by 200 plate registered with 2 while Info is shown. Clicking anywhere it covers closes
 * Info, and presses do nothing else.
 */
using UnityEngine;

public class InfoPlate : BoxButton
{
	public bool Activated
	{
		set
		{
			if (value)
			{
				BoxButtonListener.GetInstance().AddButton(this, 2);
			} 
			else
			{
				BoxButtonListener.GetInstance().RemoveButton(this);
			}
		}
	}
	
	public override void Down()
	{
	}
	
	public override void Click()
	{
		Info.Instance.Hide();
	}
	
	public override void Out()
	{
	}

	private void Awake()
	{
		offset_x = (width = 200f) / (-2f);
		offset_y = (height = 200f) / (-2f);
	}

}
