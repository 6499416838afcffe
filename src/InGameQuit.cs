// Written from its callers: the quit button of the pause menu and the story-level game-over screen; a click leaves the run for the level select scene.
using UnityEngine;

public class InGameQuit : InGameMenuButton
{
	private static InGameQuit instance;

	public static InGameQuit GetInstance()
	{
		return instance;
	}

	public override void Click()
	{
		Out();
		Hide();
		// Closing the pause menu gives the music its full volume back; the loading scene then needs running time.
		InGamePauseMenu.HideAnyMenu();
		Time.timeScale = 1f;
		LevelLoader.Instance.ToLevelSelectedScene();
	}

	protected override void Awake()
	{
		instance = this;
		base.Awake();
	}
}
