// Written from its callers: the pause button of a run; a click stops the run and opens the pause menu (the survival one on level 0, the story-level one otherwise).
using UnityEngine;

public class InGamePauseButton : InGameButton
{
	private static InGamePauseButton instance;

	public static InGamePauseButton GetInstance()
	{
		return instance;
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

	private void Awake()
	{
		instance = this;
	}
}
