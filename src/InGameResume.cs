// Written from its callers: the pause menu's resume button; a click closes the pause menu and the run goes on.
using UnityEngine;

public class InGameResume : InGameMenuButton
{
	private static InGameResume instance;

	public static InGameResume GetInstance()
	{
		return instance;
	}

	public override void Click()
	{
		Out();
		InGamePauseMenu.HideAnyMenu();
	}

	// The result-screen and game-over buttons take this curve for their own slide-in.
	public AnimationCurve Curve
	{
		get { return inter.Curve; }
		set { inter.Curve = value; }
	}

	protected override void Awake()
	{
		instance = this;
		base.Awake();
	}
}
