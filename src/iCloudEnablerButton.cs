/*
 * Toggle for cloud saving: a click flips the activation flag on Game_iCloudManager, and Refresh
 * redraws the label, tint and meshes and then the main-menu cloud button. The live instance is
 * kept in a static field so NeedRefresh can update it from elsewhere.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class iCloudEnablerButton : iCloudButton {
	private static iCloudEnablerButton thisRef = null;
	public override void Click ()
	{
		// Asks the plugin for authorization before turning on; if Play Game Services is still not
		// signed in after the toggle, activation is set back to false.
		if(!Game_iCloudManager.GetInstance().IsActivated){
			ElsarexAndroidPlugin.Instance.NeedAuthorizate();
		}
		base.Click ();
		Game_iCloudManager.GetInstance ().IsActivated = !Game_iCloudManager.GetInstance ().IsActivated;
		if(Game_iCloudManager.GetInstance ().IsActivated && !PlayGameServices.isSignedIn()){
			
			Game_iCloudManager.GetInstance ().IsActivated = false;
		}
		Refresh ();
	}

	protected override void Start ()
	{
		base.Start ();
		thisRef = this;
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		thisRef = null;
	}

	public static void NeedRefresh(){
		if(thisRef != null)
			thisRef.Refresh ();
	}

	public void Refresh(){
		text.text = "启用Cloud: " + (Game_iCloudManager.GetInstance().IsActivated ? "开" : "关");
		text.ForceUpdateMesh(text.GetComponent<MeshFilter>().sharedMesh);
		exSprite buttonСenter = this.left;
		// White and opaque when on, a translucent green tint when off.
		Color color = Game_iCloudManager.GetInstance().IsActivated ? new Color(1f, 1f, 1f, 1f) : new Color(0.5f, 1f, 0.5f, 0.8f);
		this.center.color = color;
		color = color;
		this.right.color = color;
		buttonСenter.color = color;
		this.left.ForceUpdateMesh(this.left.GetComponent<MeshFilter>().sharedMesh);
		this.right.ForceUpdateMesh(this.right.GetComponent<MeshFilter>().sharedMesh);
		this.center.ForceUpdateMesh(this.center.GetComponent<MeshFilter>().sharedMesh);
		if(MainMenuIcloudButton.Instance != null)
			MainMenuIcloudButton.Instance.Refresh ();
	}
}
