/*
 * Handles a leaderboard button. On click it enables the NGUI camera if that camera is off, calls
 * ShowMainMenu and then RemoveMainMenu, opens the add-friend screen, and resets the 1.1 pressed
 * scale.
 */
using UnityEngine;

public class MKAddFriendButton : LBButton {
	public override void Click(){
		if(!MainmenuMethods.instance.NGUICam.enabled){
			MainmenuMethods.instance.NGUICam.enabled = true;
		}
		MainmenuMethods.instance.ShowMainMenu();
		MainmenuMethods.instance.RemoveMainMenu();
		
		SecondMenuMehods.instance.OpenAddFriend();
		Out();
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
