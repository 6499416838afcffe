/*
 * Sets its own label and registers with 3 on Show. Clicking closes the question dialog, sets
 * IsActivated false on Game_iCloudManager, refreshes its date and updates MainMenuIcloudButton
 * when one exists.
 */
using UnityEngine;

public class iCloudOffButton : iCloudButton
{
	private void Awake()
	{
		center = GetComponent<exSprite>();
		if (text != null)
		{
			text.text = "Disable cloud";
		}
	}

	public override void Show ()
	{
		foreach (exPlane plane in GetComponentsInChildren<exPlane>())
		{
			plane.enabled = true;
		}
		BoxButtonListener.GetInstance().AddButton(this, 3);
	}
	
	public override void Click ()
	{
		base.Click();
		iCloudQuestion.Instance.Hide();
		Game_iCloudManager.GetInstance().IsActivated = false;
		Game_iCloudManager.GetInstance().RefreshNewDate();
		
		if (MainMenuIcloudButton.Instance != null)
		{
			MainMenuIcloudButton.Instance.Refresh();
		}
	}
}
