/*
 * Runs the secondary menu, a singleton root that holds several panels: add friend, another user's
 * info, change password, find password and change user. Each Open method first deactivates the
 * whole root with all its children. It then reactivates only the root, the back/close button and
 * one panel, and resets and replays that panel's alpha and transform tweens. Some panels also get
 * Clean called to clear earlier input. CloseSecond returns to the main menu and hides the root
 * again.
 */
using UnityEngine;
using System.Security.Cryptography;

public class SecondMenuMehods : MonoBehaviour {
	//One.
	public GameObject AddFriendPanel;
	public TweenAlpha AddFriendPanelAlpha;
	public TweenTransform AddFriendPanelTransform;
	
	//Two.
	public GameObject OtherUserInfo;
	public TweenAlpha OtherUserInfoAlpha;
	public TweenTransform OtherUserInfoTrans;

	//Three.
	public AddFriendPanel AddFriendPanelForClean;

	//Four.
	public GameObject ChangPassWord;
	public TweenAlpha ChangPassWordAlpha;
	public TweenTransform ChangPassWordTrans;
	public PassChangePanel PassChangePanelForClean;

	//Five.
	public GameObject OriPass;

	//Six.
	public GameObject FindPassWord;
	public TweenAlpha FindPassWordAlpha;
	public TweenTransform FindPassWordTrans;
	
	//Seven.
	public GameObject ChangeUser;
	public TweenAlpha ChangeUserAlpha;
	public TweenTransform ChangeUserTrans;
	public UserChangePanel UserChangePanelForClean;
	
	//General.
	public static SecondMenuMehods instance;
	public GameObject SecondMenuObject;
	public GameObject BackAndCloseBtn;
	public OtherUserAccount OtherUser;
	public bool HasPass;
	
	// Use this for initialization
	public void Start () {
		// Only the first instance registers and hides itself; later copies are left as they are.
		if(instance == null) {
			instance = this;
			SecondMenuObject = this.gameObject;
			SecondMenuObject.SetActiveRecursively(false);
		}
	}
	
	public void OpenAddFriend () {
		AddFriendPanelForClean.Clean();
		// The recursive deactivate closes any panel left open. Setting active on the root alone
		// does not wake its children, so only panels enabled below it appear.
		SecondMenuObject.SetActiveRecursively(false);
		SecondMenuObject.active = true;
		BackAndCloseBtn.SetActiveRecursively(true);
		AddFriendPanel.SetActiveRecursively(true);

		// Reset comes before Play so the tweens restart from the beginning on every open.
		AddFriendPanelAlpha.Reset();
		AddFriendPanelTransform.Reset();

		AddFriendPanelAlpha.Play();
		AddFriendPanelTransform.Play();
	}
	
	public void OpenOtherUser (string uid) {
		SecondMenuObject.SetActiveRecursively(false);
		SecondMenuObject.active = true;
		BackAndCloseBtn.SetActiveRecursively(true);
		OtherUserInfo.SetActiveRecursively(true);

		OtherUserInfoAlpha.Reset();
		OtherUserInfoTrans.Reset();
		
		OtherUserInfoAlpha.Play();
		OtherUserInfoTrans.Play();
		// The panel is shown before the data request is sent, and Connect delivers the result
		// later.
		GetOtherUserInfo(uid);
	}
	
	public void GetOtherUserInfo (string uid) {
		Connect.instance.GetGameInfoOfOther(uid);
	}
	
	public void OpenChangePass () {
		SecondMenuObject.SetActiveRecursively(false);
		SecondMenuObject.active = true;
		BackAndCloseBtn.SetActiveRecursively(true);
		ChangPassWord.SetActiveRecursively(true);
        // The original-password field shows only when the user already has a password.
        OriPass.SetActiveRecursively(HasPass);
		ChangPassWordAlpha.Reset();
		ChangPassWordTrans.Reset();
		
		ChangPassWordAlpha.Play();
		ChangPassWordTrans.Play();
		
		PassChangePanelForClean.Clean();
		
	}
	
	public void OpenFindPass () {
		SecondMenuObject.SetActiveRecursively(false);
		SecondMenuObject.active = true;
		BackAndCloseBtn.SetActiveRecursively(true);
		FindPassWord.SetActiveRecursively(true);
        // This only hides the original-password field; it never turns it back on.
        if(!HasPass) {
            OriPass.SetActiveRecursively(false);
        }
		FindPassWordAlpha.Reset();
		FindPassWordTrans.Reset();
		
		FindPassWordAlpha.Play();
		FindPassWordTrans.Play();
	}
	
	public void OpenChangeUser () {
		SecondMenuObject.SetActiveRecursively(false);
		SecondMenuObject.active = true;
		BackAndCloseBtn.SetActiveRecursively(true);
		ChangeUser.SetActiveRecursively(true);
		ChangeUserAlpha.Reset();
		ChangeUserTrans.Reset();
		
		ChangeUserAlpha.Play();
		ChangeUserTrans.Play();
		
		UserChangePanelForClean.Clean();
	}
	
	public void CloseSecond () {
		// The main menu is restored before the second menu is hidden.
		MainmenuMethods.instance.GetBack();
		SecondMenuObject.SetActiveRecursively(false);
	}
}
