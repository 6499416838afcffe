// Written from its callers: the back button of a mission scroll's buy screens; a click returns the scroll to the mission description.
using UnityEngine;

public class InGameScrollBackButton : InGameButton
{
	private inGameScroll scroll;

	public override void Click()
	{
		Out();
		scroll.State = MissionScrollState.Description;
		// Redrawing the scroll in its description state also hides this button.
		scroll.Show(false);
	}

	private void Awake()
	{
		scroll = transform.parent.GetComponent<inGameScroll>();
	}
}
