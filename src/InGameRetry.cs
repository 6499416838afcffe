// Written from its callers: the pause menu's retry button; a click closes the pause menu and starts the level again from its beginning.
public class InGameRetry : InGameMenuButton
{
	private static InGameRetry instance;

	public static InGameRetry GetInstance()
	{
		return instance;
	}

	public override void Click()
	{
		Out();
		InGamePauseMenu.HideAnyMenu();
		LevelController.Instance.RestartLevel();
	}

	protected override void Awake()
	{
		instance = this;
		base.Awake();
	}
}
