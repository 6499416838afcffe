// Written from its callers: the pause menu's retry button; a click closes the pause menu and starts the level again from its beginning.
using UnityEngine;

public class InGameRetry : BoxButton
{
	private static InGameRetry instance;

	private Interpolator inter;
	private Vector3 normalPos;

	public static InGameRetry GetInstance()
	{
		return instance;
	}

	// Slides in from 8 units left of its place, as the other pause-menu buttons do.
	public void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 1);
		SetSprites(true);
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
		InGamePauseMenu.HideAnyMenu();
		LevelController.Instance.RestartLevel();
	}

	public override void Out()
	{
		transform.localScale = Vector3.one;
	}

	private void SetSprites(bool on)
	{
		foreach (exSprite sprite in GetComponentsInChildren<exSprite>())
		{
			sprite.enabled = on;
		}
	}

	private void Awake()
	{
		instance = this;
		inter = GetComponent<Interpolator>();
		normalPos = transform.localPosition;
		Hide();
	}
}
