/*
 * Full-screen button with the same pressed and normal sprite swapping and hit box sizing as the
 * other main-menu buttons. Awake and Start both deactivate its whole hierarchy, so it stays off
 * unless other code turns it on. Hide unregisters it from the button listener.
 */
using UnityEngine;

public class MainMenuFullscreenButton : BoxButton, IMainMenuButton {
	private const string PUSHED = "full_screen_pushed";
	private const string NORMAL = "full_screen";
	private exSprite sprite;
	private float normalZ;
	public void Show() {
        // The parameterless Show required by IMainMenuButton forwards with forward set to false.
        this.Show(false);
	}

    public void Show(bool forward)
    {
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
		// Width is twice and height 1.25 times the child size times the reduced scale; the offsets
		// are minus half of each so the box is centred.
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
	}

	public override void Out(){
		this.sprite.SetSprite (this.sprite.atlas, this.sprite.atlas.GetIndexByName (NORMAL), false);
		this.sprite.ForceUpdateMesh (GetComponent<MeshFilter>().sharedMesh);
		base.transform.localScale = Vector3.one;
	}

	void Start(){
        base.gameObject.SetActiveRecursively(false);
	}

	void Awake(){
		this.sprite = transform.GetComponent<exSprite>();
		normalZ = transform.localPosition.z;
		// Disabled here, after the sprite and the local z are read, and again in Start.
		gameObject.SetActiveRecursively(false);
	}
}
