// Written from its callers: base of the leaderboard, level-select and tutorial hit-box buttons; Show and Hide switch the button's input, its enabled flag and its sprites together.
using UnityEngine;

public abstract class LBButton : BoxButton
{
	public void Show()
	{
		Show(BoxButton.PRIOITY_MEDIUM);
	}

	// The middle tutorial button is shown while the tutorial panel has stopped the run, so it takes the top tier.
	public void ShowMid()
	{
		Show(BoxButton.PRIORITY_SUPER);
	}

	// LevelControl reads enabled to tell whether any of its buttons is still offered.
	public void Hide()
	{
		enabled = false;
		BoxButtonListener listener = BoxButtonListener.GetInstance();
		if (listener != null)
		{
			listener.RemoveButton(this);
		}
		foreach (exSpriteBase sprite in GetComponentsInChildren<exSpriteBase>())
		{
			sprite.enabled = false;
		}
	}

	private void Show(int priority)
	{
		enabled = true;
		BoxButtonListener.GetInstance().AddButton(this, priority);
		foreach (exSpriteBase sprite in GetComponentsInChildren<exSpriteBase>())
		{
			sprite.enabled = true;
		}
	}
}
