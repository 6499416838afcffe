/*
 * Toggles MusicPlayer.MusicOn and swaps this button's atlas sprite between the on and off images.
 * Show registers the button with BoxButtonListener, enables its two sprites, picks the image for
 * the current setting and slides in through the Interpolator. Hide unregisters it and turns the
 * sprites off. The static instance is set in Awake for lookup through GetInstance.
 */
using UnityEngine;

public class InGameMusic : BoxButton {
	const string FIRST_SPRITE_NAME = "music_on";
	const string SECOND_SPRITE_NAME = "music_off";
	
	static InGameMusic instance;
	
	exSprite sprite;
	exSprite plateSprite;
	
	Interpolator inter;
	Vector3 normalPos;
	
	public static InGameMusic GetInstance() {
		return instance;
	}
	
    void Awake() {
		instance = this;
		sprite = GetComponent<exSprite>();
		plateSprite = transform.GetChild(0).GetComponent<exSprite>();
		inter = GetComponent<Interpolator>();
		// The rest position from the scene layout, used as the slide target in every Show.
		normalPos = transform.localPosition;
		// Show then Hide primes the sprite and the interpolator from the current music setting
		// while leaving the button hidden and unregistered.
		Show();
		Hide();
	}
		
	public void Show() {
		BoxButtonListener.GetInstance().AddButton(this, 1);
		sprite.enabled = plateSprite.enabled = true;
		if(MusicPlayer.Instance.MusicOn) {
			sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME), false);
		} else {
			sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(SECOND_SPRITE_NAME), false);
		}
		inter.SetTo(normalPos);
		// Starts 8 units left of rest, so a rest x of 2 begins at x = -6, and the interpolator
		// carries it back to x = 2.
		transform.localPosition = normalPos - new Vector3(8f, 0f, 0f);
		inter.SetFrom(transform.localPosition);
		inter.SetState(InterpolationState.ShowUp);
		inter.Play();
	}
	
	public void Hide() {
		BoxButtonListener box = BoxButtonListener.GetInstance();
		// The null check lets Hide run even when no listener instance is available.
		if(box != null) {
			box.RemoveButton(this);
		}
		sprite.enabled = plateSprite.enabled = false;
	}
	
	public override void Down ()
	{
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Click()
	{
		Out();
		if(MusicPlayer.Instance.MusicOn) {
			MusicPlayer.Instance.MusicOn = false;
			sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(SECOND_SPRITE_NAME), false);
		} else {
			MusicPlayer.Instance.MusicOn = true;
			sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME), false);
		}
		
        // Writes the swapped sprite into the MeshFilter's shared mesh straight after the change.
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
	}
	
	public override void Out ()
	{
		transform.localScale = Vector3.one;
	}
	
	public AnimationCurve Curve {
		get {return inter.Curve;}
		set {inter.Curve = value;}
	}
}
