// Written from its callers: the weightlifter obstacle; dies once per life (counted, listeners told, taken back to the pool shortly after).
using System.Collections.Generic;
using UnityEngine;

public class PowerLifter : PlayObject
{
	private const float HIDE_DELAY = 2f;

	private List<IPowerLifter> listeners = new List<IPowerLifter>();
	private bool dead;

	public override string GetKeyName()
	{
		return "_obstacles/PowerLifter";
	}

	public override void Initialize(bool firstInit)
	{
		dead = false;
	}

	public override void InitializeComplete()
	{
		foreach (IPowerLifter l in listeners)
		{
			l.Stay();
		}
	}

	public void AddListener(IPowerLifter listener)
	{
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	public void Die()
	{
		if (dead)
		{
			return;
		}
		dead = true;
		GameInfo.GetInstance().AddDeadPowerLifter(1);
		SetLayer(LayerMask.NameToLayer("Casper"));
		foreach (IPowerLifter l in listeners)
		{
			l.Die();
		}
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this, HIDE_DELAY);
	}
}
