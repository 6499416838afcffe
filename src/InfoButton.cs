/*
 * Base for link buttons. Activated adds or removes the button in BoxButtonListener, passing 3, and
 * Click resets the press scale before opening URL, which each subclass's Awake sets.
 */
using UnityEngine;

public abstract class InfoButton : BoxButton
{
	protected string URL;
	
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
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Click()
	{
		Out();
		Application.OpenURL(URL);
	}
	
	public override void Out()
	{
		transform.localScale = Vector3.one;
	}
	
	protected abstract void Awake();
}
