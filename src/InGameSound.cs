// Written from its callers: the pause menu's sound button; a click turns the game's sounds on or off (SoundsPlayer, saved as "SoundsOn") and the icon follows.
using UnityEngine;

public class InGameSound : BoxButton
{
	private const string FIRST_SPRITE_NAME = "sound_on";
	private const string SECOND_SPRITE_NAME = "sound_off";

	private static InGameSound instance;

	private exSprite sprite;
	private Interpolator inter;
	private Vector3 normalPos;

	public static InGameSound GetInstance()
	{
		return instance;
	}

	// Slides in from 8 units left of its place, beside the music button.
	public void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 1);
		SetSprites(true);
		UpdateIcon();
		inter.SetTo(normalPos);
		transform.localPosition = normalPos - new Vector3(8f, 0f, 0f);
		inter.SetFrom(transform.localPosition);
		inter.SetState(InterpolationState.ShowUp);
		inter.Play();
	}

	public void Hide()
	{
		BoxButtonListener listener = BoxButtonListener.GetInstance();
		if (listener != null)
		{
			listener.RemoveButton(this);
		}
		SetSprites(false);
	}

	public override void Down()
	{
		transform.localScale = Vector3.one * 1.1f;
	}

	public override void Click()
	{
		Out();
		SoundsPlayer.Instance.SoundsOn = !SoundsPlayer.Instance.SoundsOn;
		UpdateIcon();
	}

	public override void Out()
	{
		transform.localScale = Vector3.one;
	}

	private void UpdateIcon()
	{
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(SoundsPlayer.Instance.SoundsOn ? FIRST_SPRITE_NAME : SECOND_SPRITE_NAME), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
	}

	private void SetSprites(bool on)
	{
		foreach (exSprite s in GetComponentsInChildren<exSprite>())
		{
			s.enabled = on;
		}
	}

	private void Awake()
	{
		instance = this;
		sprite = GetComponent<exSprite>();
		inter = GetComponent<Interpolator>();
		normalPos = transform.localPosition;
		Hide();
	}
}
