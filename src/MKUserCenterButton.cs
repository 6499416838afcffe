/*
 * Handles a button whose click resets its 1.1 pressed scale and asks MainmenuMethods to show the
 * main menu.
 */
using UnityEngine;

public class MKUserCenterButton : LBButton {
	public override void Click(){
		Out();
		MainmenuMethods.instance.ShowMainMenu();
	}
	
	public void SetScale(float scale){
		
	}
	
	public void SetBadgeValue(float f){
		
	}

	public override void Down(){
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Out() {
		transform.localScale = Vector3.one;
	}
}
