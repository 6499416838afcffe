/*
 * Runs the connection button that opens the main menu. Start shows it, links it to NoConnectMenu,
 * places it relative to a camera and later updates the unread-message badge. Show picks the linked
 * or unlinked sprite from Connect.HasInternet, sizes the hit box from the plate and enables fixed
 * child sprites. Click opens the menu or messages when connected, and otherwise retries the
 * connection and login.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuMKButton : BoxButton , IMainMenuButton{
	private const string LINK_SPRITE = "mk";
	private const string UNLINK_SPRITE = "unlink";
	
	[SerializeField]
	private exSprite plate;
	
	public GameObject badge;
	public exSpriteFont badgeText;
	
	[SerializeField]
	private Camera CameraUI;
	
	/// <summary>
	/// When online and the first connection has passed, a message count above zero opens the
	/// message view instead of the main menu. Otherwise GetBasicInfo is called, and
	/// FirstConnectPass is then checked again. If there is no "HavePlayed" key it runs first-load
	/// activation, and if there is one it logs in with the token.
	/// </summary>
	public override void Click(){
		if(Connect.instance.HasInternet && Connect.instance.FirstConnectPass){
			if(NoConnectMenu.MessageCount <= 0){
				MainmenuMethods.instance.ShowMainMenu();
			}
			else{
				MainmenuMethods.instance.ShowMsg();
			}
		}
		else{
			//查看是否有网络
			Connect.instance.GetBasicInfo("2","1");
			if(Connect.instance.FirstConnectPass){
				if(!PlayerPrefsWrapper.HasKey("HavePlayed"))
					Connect.instance.FirstLoadSetUserActive();
				else
					Connect.instance.LoginWihtToken();
			}
		}
		Out();
	}
	
	public void Show(){
		exSprite sprite = GetComponent<exSprite>();
		// The hit box comes from the plate sprite rather than from this object's own sprite.
		width = plate.width * plate.scale.x;
        offset_x = width / -2;
        height = offset_y = plate.height * plate.scale.y;
        offset_y = height / -2;	
		if(Connect.instance.HasInternet){
			sprite.SetSprite(sprite.atlas,sprite.atlas.GetIndexByName(LINK_SPRITE),false);
		}else{
			sprite.SetSprite(sprite.atlas,sprite.atlas.GetIndexByName(UNLINK_SPRITE),false);
		}
		sprite.enabled = true;
		BoxButtonListener.GetInstance().AddButton(this,1);
		
		GetComponent<exSprite>().enabled = true;
		// These lookups depend on child order: child 1 holds a sprite, and child 0 holds a sprite
		// and then a sprite font. Reordering the hierarchy changes what gets enabled.
		transform.GetChild(1).GetComponent<exSprite>().enabled = true;
		transform.GetChild(0).GetChild(0).GetComponent<exSprite>().enabled = true;
		transform.GetChild(0).GetChild(1).GetComponent<exSpriteFont>().enabled = true;
	}
	public void Hide(){
		BoxButtonListener.GetInstance().RemoveButton(this);
		GetComponent<exSprite>().enabled = false;
		transform.GetChild(1).GetComponent<exSprite>().enabled = false;
		transform.GetChild(0).GetChild(0).GetComponent<exSprite>().enabled = false;
		transform.GetChild(0).GetChild(1).GetComponent<exSpriteFont>().enabled = false;
	}

	public void ShowDelay(){
		// Invoke finds the method by its name string, so renaming Show or Hide breaks these
		// delayed calls.
		Invoke("Show",0.5f);
	}
	
	public void HideDelay(){
		Invoke("Hide",0.3f);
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
	
	void Start(){
		Show();
		// NoConnectMenu keeps this instance as its current button, and setMessages lets it refresh
		// the badge.
		NoConnectMenu.instance.NowMKBTN = this;
		setBadgeText(0);
		Debug.Log(NoConnectMenu.MessageCount);
		// Outside the MainMenu scene the button is pinned near the top-right of CameraUI. The
		// variable height holds the half width. With orthographicSize 5 and aspect 1.6, x is
		// camera x + 8 − 5 = camera x + 3, and y is camera y + 4.05.
		if(Application.loadedLevelName != "MainMenu"){
			float mCamerasize = CameraUI.orthographicSize;
			float height = mCamerasize * CameraUI.aspect ;
			Vector3 campos = CameraUI.transform.position;
			Vector3 localpos = transform.position;
			localpos.x = campos.x + height - 5f;
			localpos.y = campos.y+ mCamerasize - 0.95f;
			transform.position = new Vector3(localpos.x,localpos.y,transform.position.z);
		}
		else
		{
			// In MainMenu only the local x is set, to the first camera's half width minus 5.7.
			Camera currentCamera = Camera.allCameras[0];
			float camWidth = currentCamera.orthographicSize * currentCamera.aspect;
			
			float offsetX = camWidth - 5.7f;
			Vector3 localPosition = transform.localPosition;
			
			localPosition.x = offsetX;
			transform.localPosition = localPosition;
		}
		StartCoroutine(LaterSetText(NoConnectMenu.MessageCount));
	}
	
	/// <summary>
	/// After 0.1 s it reads NoConnectMenu.MessageCount again instead of using count, so a value
	/// that changed in the meantime is shown.
	/// </summary>
	IEnumerator LaterSetText(int count){
		yield return new WaitForSeconds(0.1f);
		setBadgeText(NoConnectMenu.MessageCount);
	}
	
	public void setMessages(){
		setBadgeText(NoConnectMenu.MessageCount);
	}
	
	public void setBadgeText(int count){
		// A count of zero or below hides the badge, and any other count is written as text and
		// shows it.
		if(count == 0 || count < 0){
			badge.SetActiveRecursively(false);
		}
		else{
			badgeText.text = count.ToString();
			badge.SetActiveRecursively(true);
		}
	}
}
