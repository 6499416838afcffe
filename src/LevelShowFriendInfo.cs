/*
 * Offers a friend-info button that enlarges to 1.1 scale when pressed. Show enables all child
 * sprites and registers the button with BoxButtonListener, and Hide unregisters it and disables
 * them.
 */
using UnityEngine;

public class LevelShowFriendInfo : BoxButton {
	public string AddName;
	
	public override void Click(){
		Out();
	}
	
	public override void Down(){
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Out() {
		transform.localScale = Vector3.one;
	}
	
	public void Show(){
		foreach(exSpriteBase span in GetComponentsInChildren<exSpriteBase>()){
			span.enabled = true;
		}
		// Registration comes after the sprites are enabled, the reverse of the order used in Hide.
		BoxButtonListener.GetInstance().AddButton(this);
	}
	
	public void Hide(){
		BoxButtonListener.GetInstance().RemoveButton(this);
		foreach(exSpriteBase span in GetComponentsInChildren<exSpriteBase>()){
			span.enabled = false;
		}
	}
}
