/*
 * Sets its own label and registers with 3 on Show; clicking closes the question dialog and calls
 * SetData(true), the counterpart of iCloudDeviceButton's SetData(false).
 */
using UnityEngine;

public class iCloudiCloudButton : iCloudButton
{
	private void Awake()
	{
		center = GetComponent<exSprite>();
		if (text != null)
		{
			text.text = "Cloud";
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
		Game_iCloudManager.GetInstance().SetData(true);
	}
}
