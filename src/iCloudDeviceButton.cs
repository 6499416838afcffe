/*
 * Registers with 3 on Show; clicking closes the question dialog and calls SetData(false) on the
 * cloud manager.
 */
using UnityEngine;

public class iCloudDeviceButton : iCloudButton
{
	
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
		Game_iCloudManager.GetInstance().SetData(false);
	}
}
