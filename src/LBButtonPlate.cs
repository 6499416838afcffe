// Written from its callers: the backdrop behind the leaderboard and the cloud-save dialog; while shown it takes presses so the buttons beneath get none.
using UnityEngine;

public class LBButtonPlate : LBButton
{
	public override void Down()
	{
	}

	public override void Click()
	{
	}

	public override void Out()
	{
	}
}
