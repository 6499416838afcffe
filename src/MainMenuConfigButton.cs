/*
 * Settings toggle placed near the right edge. A click flips the opened flag and shows or hides
 * each linked MainMeniInterpolator without scaling. Every frame the button rotates with the
 * progress of the second linked interpolator, while its plate turns back the other way.
 */
using UnityEngine;

public class MainMenuConfigButton : BoxButton, IMainMenuButton {
	[SerializeField]
	private exSprite plate;
	[SerializeField]
	private MainMeniInterpolator[] buttons;
	private bool opened;

	public void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 2);
		base.GetComponent<exSprite> ().enabled = true;
		transform.GetChild (0).GetComponent<exSprite> ().enabled = true;
	}
	public void Hide()
	{
		BoxButtonListener.GetInstance().RemoveButton(this);
		base.GetComponent<exSprite> ().enabled = false;
		transform.GetChild (0).GetComponent<exSprite> ().enabled = false;
	}
	// Scale applyer
	public void SetScale(float scale)
	{
		var s = new Vector2 (scale, scale);
		base.GetComponent<exSprite>().scale = s * 1.1f;
		base.GetComponent<exSprite>().ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.GetChild (0).GetComponent<exSprite> ().scale = s * 1.2f;
		transform.GetChild (0).GetComponent<exSprite> ().ForceUpdateMesh(transform.GetChild (0).GetComponent<MeshFilter>().sharedMesh);
		// The hit box is sized from the plate, width at 1.3×1.25 and height at 1.2×1.25 of scale;
		// scale 1 and plate width 100 give width 162.5 and offset_x -81.25.
		this.offset_x = (this.width = this.plate.width * scale * 1.3f * 1.25f)/ -2f;
		this.offset_y = (this.height = this.plate.height * scale * 1.2f * 1.25f) / -2f;
	}
	// Call every frame if you implement IMainMenuButton, but if you don't need badges, let it empty
	public void SetBadgeValue(float f){

	}
	// Call then back button is down
	public override void Down(){
		this.transform.localScale = Vector3.one * 1.1f;
	}
	// Call after down, if click was sucessful
	public override void Click(){
		this.Out ();
		this.opened = !this.opened;
		foreach (MainMeniInterpolator button in buttons) {
			if(this.opened)
				button.Show (false);
			else
				button.Hide (false);
		}
	}
	// Call when mouse was upped or if mouse was up from the button's bounds
	public override void Out(){
		transform.localScale = Vector3.one;
	}

	void Awake(){
		Camera mainCamera = Camera.allCameras [0];
		// Half the view width; with orthographicSize 5 and aspect 1.5 that is 7.5, so x becomes
		// 1.8 for this button and for each linked one.
		float width = (mainCamera.orthographicSize * mainCamera.aspect);
		float leftOffset = width - 5.7f;
		Vector3 pos = transform.localPosition;
		pos.x = leftOffset;
		transform.localPosition = pos;
		foreach (MainMeniInterpolator button in buttons) {
			pos = button.transform.localPosition;
			pos.x = leftOffset;
			button.transform.localPosition = pos;
		}
	}

	void Update(){
		// Needs at least two linked buttons; the rotation goes from 0 toward 180 degrees and
		// reaches the midpoint, t 0.5, when the value is 1.
		float f = buttons [1].Interpol;
		transform.rotation = Quaternion.Lerp (Quaternion2DHelper.RotationWithDegrees (0),
		                                     Quaternion2DHelper.RotationWithDegrees (180),
		                                     f / 2f);
		plate.transform.localRotation = Quaternion.Inverse (transform.rotation);
	}
}
