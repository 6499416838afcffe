/*
 * Handles a leaderboard button whose click resets its 1.1 pressed scale and refreshes
 * LBScrollManager with false. The global button passes true instead.
 */
using UnityEngine;

public class MKLBFriendButton : LBButton {
	public override void Click(){
		Out();
		LBScrollManager.Instance.Refresh(false);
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
