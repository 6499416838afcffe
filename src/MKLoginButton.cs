/*
 * Handles a button whose click resets its 1.1 pressed scale and starts Connect's token login
 * through LoginWihtToken.
 */
using UnityEngine;

public class MKLoginButton : LBButton {
	public override void Click(){
		Out();
		Connect.instance.LoginWihtToken();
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
