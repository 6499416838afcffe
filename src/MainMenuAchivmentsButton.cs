/*
 * Achievements button for the main menu: pressing swaps to the pushed sprite and enlarges it,
 * release restores it, and a click opens the achievements screen through the Android plugin. Show
 * and Hide add it to or remove it from the shared button listener.
 */
using UnityEngine;

public class MainMenuAchivmentsButton : BoxButton, IMainMenuButton {
	private const string PUSHED = "achievements_pushed";
	private const string NORMAL = "achievements";
	private exSprite sprite;
	public void Show(){
		BoxButtonListener.GetInstance ().AddButton (this, 0);
	}

	public void Hide(){
		BoxButtonListener.GetInstance ().RemoveButton (this);
	}

	public void SetScale(float scale){
		scale *= 0.9f;
		var s = new Vector2 (scale, scale);
		GetComponent<exSprite> ().scale = s;
		transform.GetChild (0).GetComponent<exSprite> ().scale = s * 1.25f;
		foreach (exSprite item in transform.GetComponentsInChildren<exSprite>()) {
			item.ForceUpdateMesh (item.transform.GetComponent<MeshFilter> ().sharedMesh);
		}
		// The hit box comes from the child sprite: width is twice and height 1.25 times its size
		// times the reduced scale, and the offsets are minus half of each so the box is centred.
		this.offset_x = (this.width = transform.GetChild (0).GetComponent<exSprite> ().width * scale * 2f) / -2f;
		this.offset_y = (this.height = transform.GetChild (0).GetComponent<exSprite> ().height * scale * 1.25f) / -2f;
	}

	public void SetBadgeValue(float f){

	}

	public override void Down(){
		this.sprite.SetSprite (this.sprite.atlas, this.sprite.atlas.GetIndexByName (PUSHED), false);
		this.sprite.ForceUpdateMesh (GetComponent<MeshFilter>().sharedMesh);
		base.transform.localScale = (Vector3.one * 1.1f);
	}
	public override void Click(){
		this.Out ();
		ElsarexAndroidPlugin.Instance.ShowAchivments ();
	}

	public override void Out(){
		this.sprite.SetSprite (this.sprite.atlas, this.sprite.atlas.GetIndexByName (NORMAL), false);
		this.sprite.ForceUpdateMesh (GetComponent<MeshFilter>().sharedMesh);
		base.transform.localScale = Vector3.one;
	}

	void Awake(){
		this.sprite = transform.GetComponent<exSprite>();
		transform.position += new Vector3 (0, 6);
	}
}
