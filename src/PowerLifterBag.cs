// Written from its callers: a bag on the weightlifter's bar; can be stomped from above and bursts (hidden, collider off) when hit.
using UnityEngine;

public class PowerLifterBag : PlayObject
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
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = true;
		}
	}

	/// <summary>
	/// True when y is above the bag's centre.
	/// </summary>
	public bool IsUpSide(float y)
	{
		return y > collider.bounds.center.y;
	}

	public void Bum()
	{
		collider.enabled = false;
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = false;
		}
	}
}
