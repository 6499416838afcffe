// Written from its callers: the back button of a mission scroll's buy screens; a click returns the scroll to the mission description.
using UnityEngine;

public class InGameScrollBackButton : BoxButton
{
	private inGameScroll scroll;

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

	public override void Click()
	{
		Out();
		scroll.State = MissionScrollState.Description;
		// Redrawing the scroll in its description state also hides this button.
		scroll.Show(false);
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
		scroll = transform.parent.GetComponent<inGameScroll>();
	}
}
