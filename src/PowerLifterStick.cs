// Written from its callers: the weightlifter's bar; a hit switches its collider off for the rest of this life.
using UnityEngine;

public class PowerLifterStick : PlayObject
{
	[SerializeField]
	private string keyName = "_obstacles/PowerLifter";

	public override string GetKeyName()
	{
		return keyName;
	}

	private void OnEnable()
	{
		collider.enabled = true;
	}

	public void Hit()
	{
		collider.enabled = false;
	}
}
