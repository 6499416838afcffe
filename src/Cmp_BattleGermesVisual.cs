// Written from its callers: Hermes in the battle; sways on a sine whose size follows his damage, plays the final hit sequences, flies the devil sheep's arrows at him, bursts coins, and passes the model's animation events to its listeners.
using System.Collections.Generic;
using UnityEngine;

public class Cmp_BattleGermesVisual : MonoBehaviour, IAnimEventListener
{
	private const string ANIM_WIN_SEQUENCE = "winSequence";
	private const string ANIM_LOSE_SEQUENCE = "loseSequence";

	[SerializeField]
	private Transform targetPoint;
	[SerializeField]
	private ModelSheme model;
	[SerializeField]
	private ParticleSystem coinsEffect;
	[SerializeField]
	private float swayAmplitude = 0.5f;
	[SerializeField]
	private float arrowTime = 0.3f;

	/// <summary>
	/// Every animation event this component gets from the model is relayed to these listeners in
	/// the order they were added.
	/// </summary>
	private List<IAnimEventListener> listeners = new List<IAnimEventListener>();
	private float sinFactor;
	private float phase;
	private Vector3 baseLocal;
	private GameObject arrow;
	private Vector3 arrowFrom;
	private float arrowElapsed;

	private void Awake()
	{
		// The resting position is captured once. Update adds the sway to it each frame, so any
		// other change to localPosition is overwritten.
		baseLocal = transform.localPosition;
		if (model != null)
		{
			// Registers this component for each event time the model lists, so the model's events
			// arrive at AnimEvent below.
			foreach (ModelSheme.EventTime e in model.eventTimes)
			{
				model.AddEvent(e.eventName, e.animName, this);
			}
		}
	}

	public void AddListener(IAnimEventListener listener)
	{
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	public Transform GetTargetPoint()
	{
		// Falls back to this object's own transform when no target point is set.
		return targetPoint != null ? targetPoint : transform;
	}

	public void ChangeSinFactor(float factor)
	{
		// A factor of 0 stops the sway, and larger values widen it.
		sinFactor = factor;
	}

	public void SetArrow(GameObject arrowInstance, Vector3 fromPos)
	{
		// A new arrow destroys any arrow still in flight, and its timer restarts from zero.
		if (arrow != null)
		{
			Destroy(arrow);
		}
		arrow = arrowInstance;
		arrowFrom = fromPos;
		arrowElapsed = 0f;
	}

	public void BurstCoints(int count)
	{
		if (coinsEffect != null && count > 0)
		{
			coinsEffect.Emit(count);
		}
	}

	public void SetWinHitSequance(int index)
	{
		// The index is appended to the animation name: index 2 plays winSequence2.
		PlaySequence(ANIM_WIN_SEQUENCE, index);
	}

	public void SetLoseHitSequance(int index)
	{
		PlaySequence(ANIM_LOSE_SEQUENCE, index);
	}

	private void PlaySequence(string name, int index)
	{
		if (model != null)
		{
			model.Play(name + index);
		}
	}

	public void AnimEvent(string eventName, ModelSheme mdScheme)
	{
		for (int i = 0; i < listeners.Count; i++)
		{
			listeners[i].AnimEvent(eventName, mdScheme);
		}
	}

	public void AnimCycleEvent(string animName, ModelSheme mdScheme)
	{
		for (int i = 0; i < listeners.Count; i++)
		{
			listeners[i].AnimCycleEvent(animName, mdScheme);
		}
	}

	private void Update()
	{
		// The phase advances 2π per second, so one full sway takes one second. Its height is
		// swayAmplitude × sinFactor, so 0.5 × 2 moves 1 unit up and down.
		phase += Time.deltaTime * Mathf.PI * 2f;
		transform.localPosition = baseLocal + new Vector3(0f, Mathf.Sin(phase) * swayAmplitude * sinFactor, 0f);
		if (arrow != null)
		{
			arrowElapsed += Time.deltaTime;
			// With arrowTime 0.3, after 0.15 s t is 0.5 and the arrow is halfway. The target's
			// position is read every frame, so the arrow follows a moving target. An arrowTime of
			// 0 or less lands it at once.
			float t = arrowTime > 0f ? Mathf.Min(1f, arrowElapsed / arrowTime) : 1f;
			arrow.transform.position = Vector3.Lerp(arrowFrom, GetTargetPoint().position, t);
			if (t >= 1f)
			{
				Destroy(arrow);
				arrow = null;
			}
		}
	}
}
