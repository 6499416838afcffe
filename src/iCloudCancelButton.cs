/*
 * Closes the cloud menu after the base class resets the press scale.
 */
using UnityEngine;

public class iCloudCancelButton : iCloudButton
{
	public override void Click ()
	{
		base.Click();
		iCloudMenu.Instance.Hide();
	}	
}
