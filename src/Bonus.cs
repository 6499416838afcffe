// Written from its callers: base of the pooled bonuses; waits to be collected, runs for activeTime, then flies out and returns to the pool, telling its IBonus listeners at each step.
using System.Collections.Generic;
using UnityEngine;

public abstract class Bonus : PlayObject
{
	public enum States
	{
		Waiting,
		Activated,
		FlyOut,
		Destroy
	}

	private static List<Bonus> live = new List<Bonus>();

	[SerializeField]
	protected float activeTime;

	[SerializeField]
	protected float timeBeforeDeavtivateAnimation;

	protected States state = States.Waiting;

	private float activatedAt;
	private List<IBonus> listeners = new List<IBonus>();
	private AudioSource source;

	public States State
	{
		get { return state; }
	}

	public float TimeBeforeDeavtivateAnimation
	{
		get { return timeBeforeDeavtivateAnimation; }
	}

	public bool CanCollect { get; set; }

	public override void Initialize(bool firstInit = false)
	{
		state = States.Waiting;
		CanCollect = true;
		foreach (Cmp_BonusCollision c in GetComponentsInChildren<Cmp_BonusCollision>())
		{
			c.Parent = this;
		}
		if (!live.Contains(this))
		{
			live.Add(this);
		}
	}

	public void AddListener(IBonus listener)
	{
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	public void OnCollected()
	{
		ActivateBonus();
	}

	protected virtual void ActivateBonus()
	{
		state = States.Activated;
		activatedAt = Time.time;
		for (int i = 0; i < listeners.Count; i++)
		{
			listeners[i].ActivateBonus();
		}
	}

	protected virtual void OnDeactivate()
	{
		state = States.FlyOut;
		for (int i = 0; i < listeners.Count; i++)
		{
			listeners[i].OnDeactivate();
		}
	}

	/// <summary>
	/// Ends an active bonus; the storage also calls this when it takes the bonus back.
	/// </summary>
	public override void Deactivate()
	{
		if (state == States.Activated)
		{
			OnDeactivate();
		}
		live.Remove(this);
	}

	public void Pulse()
	{
		for (int i = 0; i < listeners.Count; i++)
		{
			listeners[i].Pulse();
		}
	}

	public void SetNormalScale()
	{
		for (int i = 0; i < listeners.Count; i++)
		{
			listeners[i].SetNormalScale();
		}
	}

	/// <summary>
	/// Returns the bonus to the pool once its fly-out is over.
	/// </summary>
	public virtual void DestroyThis()
	{
		state = States.Destroy;
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
	}

	protected void PlaySound(string folder)
	{
		if (source == null && (source = GetComponent<AudioSource>()) == null)
		{
			source = gameObject.AddComponent<AudioSource>();
		}
		SoundsPlayer.Instance.PlayFolder(source, folder, QueueType.NotEnqueueForce);
	}

	/// <summary>
	/// A copy of the bonus sprite (first child) for showing in the UI.
	/// </summary>
	public GameObject BuildUIIcon()
	{
		GameObject icon = (GameObject)Object.Instantiate(transform.GetChild(0).gameObject);
		icon.SetActiveRecursively(true);
		return icon;
	}

	/// <summary>
	/// Ends every active bonus; with keepShield an active shield stays on.
	/// </summary>
	public static void ForceDeactivate(bool keepShield = false)
	{
		for (int i = live.Count - 1; i >= 0; i--)
		{
			Bonus b = live[i];
			if (b == null || b.state != States.Activated || (keepShield && b is BonusShield))
			{
				continue;
			}
			b.OnDeactivate();
		}
	}

	protected virtual void OnUpdate()
	{
		if (state == States.Activated && activeTime > 0f && Time.time - activatedAt >= activeTime)
		{
			OnDeactivate();
		}
		for (int i = 0; i < listeners.Count; i++)
		{
			listeners[i].OnUpdate();
		}
	}

	protected virtual void Update()
	{
		OnUpdate();
	}
}
