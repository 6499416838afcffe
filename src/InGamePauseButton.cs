// Written from its callers: the pause button of a run; a click stops the run and opens the pause menu (the survival one on level 0, the story-level one otherwise).
using UnityEngine;

public class InGamePauseButton : BoxButton
{
	private static InGamePauseButton instance;

	public static InGamePauseButton GetInstance()
	{
		return instance;
	}

	public void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 1);
		SetSprites(true);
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

	// Also called directly by the back key and on return from background; the menus show the button again when they close.
	public override void Click()
	{
		Out();
		Hide();
		if (LevelControl.Instance.currentLevel == 0)
		{
			InGamePauseMenu.GetInstance().ShowMenu();
		}
		else
		{
			LevelInGameMenu.GetInstance().ShowMenu();
		}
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
	}
}
