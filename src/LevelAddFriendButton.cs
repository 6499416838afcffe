/*
 * A scalable button that, once clicked, asks Connect to add the friend named in AddName. Show and
 * Hide switch every child sprite on or off and register or unregister the button with
 * BoxButtonListener.
 */
using UnityEngine;

public class LevelAddFriendButton : BoxButton
{
	public string AddName;
	
	public override void Click()
	{
		Out();
		if (AddName != null)
			Connect.instance.AddFriend(AddName, 1);
	}
	
	public override void Down()
	{
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Out()
	{
		transform.localScale = Vector3.one;
	}
	
	
	public void Show(){
		
		foreach(exSpriteBase s in GetComponentsInChildren<exSpriteBase>()){
			s.enabled =true;
		}
		BoxButtonListener.GetInstance().AddButton(this,0);
	}
    public void Hide()
	{
		BoxButtonListener.GetInstance().RemoveButton(this);
		foreach(exSpriteBase s in GetComponentsInChildren<exSpriteBase>()){
			s.enabled =false;
		}
	}
}
