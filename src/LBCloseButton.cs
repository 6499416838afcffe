// Written from its callers: the leaderboard's close button; a click hides the leaderboard.
using UnityEngine;

public class LBCloseButton : LBButton
{
	public override void Down()
	{
		transform.localScale = Vector3.one * 1.1f;
	}

	public override void Click()
	{
		Out();
		LeaderboardManager.Instance.Hide();
	}

	public override void Out()
	{
		transform.localScale = Vector3.one;
	}
}
