// Written from its callers: the pause menu's sound button; a click turns the game's sounds on or off (SoundsPlayer, saved as "SoundsOn") and the icon follows.
using UnityEngine;

public class InGameSound : InGameMenuButton
{
	private const string FIRST_SPRITE_NAME = "sound_on";
	private const string SECOND_SPRITE_NAME = "sound_off";

	private static InGameSound instance;

	private exSprite sprite;

	public static InGameSound GetInstance()
	{
		return instance;
	}

	// Slides in beside the music button, with the icon of the current setting.
	public override void Show()
	{
		base.Show();
		UpdateIcon();
	}

	public override void Click()
	{
		Out();
		SoundsPlayer.Instance.SoundsOn = !SoundsPlayer.Instance.SoundsOn;
		UpdateIcon();
	}

	private void UpdateIcon()
	{
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(SoundsPlayer.Instance.SoundsOn ? FIRST_SPRITE_NAME : SECOND_SPRITE_NAME), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
	}

	protected override void Awake()
	{
		instance = this;
		sprite = GetComponent<exSprite>();
		base.Awake();
	}
}
