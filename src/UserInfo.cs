/*
 * Shows a small info popup for a FlagPlayer, with a distance label, a name and add-friend or
 * friend-info buttons. It exposes the instance set in Awake as a static singleton. ShowInfo moves
 * the popup to a given point and fills it in. Update raycasts each new left click to run the
 * tagged buttons or hide the popup. currentFlagPlayer links the popup's content to those clicks.
 */
using UnityEngine;

public class UserInfo : MonoBehaviour {
	private FlagPlayer currentFlagPlayer= null;
	/// <summary>
	/// Set in Awake, so if there are several instances, the last one to wake is the one returned.
	/// </summary>
	private static UserInfo instance;
	public GameObject AddFriendBtn;
	
	public GameObject ShowFriendInfoBtn;
	public static UserInfo Instance{
		get {return instance;}
	}
	
	public exSpriteFont SpriteMeters;
	public exSpriteFont SpriteName;
	
	private bool isShowInfo = false;
	
	// Use this for initialization
	void Awake()
    {
		instance = this;
	}
	void Start () {
		HideInfo();
	}
	
	public void ShowInfo(Vector3 v,FlagPlayer fp){
		currentFlagPlayer = fp;
		// A repeat call for the exact same x and y while the popup is open opens the full user
		// info and closes the popup. This uses exact float equality.
		if(isShowInfo && v.x==this.transform.position.x && v.y==this.transform.position.y){
			LevelUserInfo.instance.OpenUserInfo(fp.Uid);
			HideInfo();
			return;
		}
		isShowInfo = true;
		Vector3 ta = this.transform.position;
		ta.x = v.x;
		ta.y = v.y;
		this.transform.position = ta;
		// The distance is written with a fixed text suffix after the number.
		SpriteMeters.text = fp.Meters + "米";
		SpriteName.text = fp.Name;
		SpriteMeters.enabled = true;
		SpriteName.enabled = true;
		// Your own entry, the name "你", never offers add-friend, and only friends get the
		// friend-info button.
		if(fp.Name == "你" ||fp.IsFriend){
			AddFriendBtn.SetActiveRecursively(false);
			if(fp.IsFriend){
				ShowFriendInfoBtn.SetActiveRecursively(true);
			}
			else{
				ShowFriendInfoBtn.SetActiveRecursively(false);				
			}
		}
		else{
			// If a request was already sent, the add button is left in whatever state it had.
			if(!fp.HasSendAdd)
				AddFriendBtn.SetActiveRecursively(true);
			ShowFriendInfoBtn.SetActiveRecursively(false);
		}
	}
	
	public void HideInfo(){
		isShowInfo = false;
		SpriteMeters.enabled = false;
		SpriteName.enabled = false;
		AddFriendBtn.SetActiveRecursively(false);
		ShowFriendInfoBtn.SetActiveRecursively(false);
	}
	
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
		   // Clicks are cast from the first camera and reach only colliders within 50 units, so a
		   // click that hits nothing leaves the popup open.
		   Ray ray = Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);
		   RaycastHit hit;
		   if(Physics.Raycast(ray,out hit ,50)){
				  if(hit.transform.tag.Equals("AddFriend")){
					if(currentFlagPlayer != null){
						Connect.instance.AddFriend(currentFlagPlayer.Name,1);
						currentFlagPlayer.HasSendAdd = true;
						AddFriendBtn.SetActiveRecursively(false);
					}
				  }
				  if(hit.transform.tag.Equals("ShowFriendInfo")){
					if(currentFlagPlayer != null){
						LevelUserInfo.instance.OpenUserInfo(currentFlagPlayer.Uid);
					}
				  }
				  // Any hit other than the flag area or the add button closes the popup, including
				  // the friend-info button after it opens the user info.
				  if(!hit.transform.tag.Equals("FlagAera") && !hit.transform.tag.Equals("AddFriend"))
		   			HideInfo();
			}
		}
	}
}
