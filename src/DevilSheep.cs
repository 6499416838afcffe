// Written from its callers: a devil sheep of the Hermes battle; comes in along its path guide and reports landing, can be tapped (hit test), attacks the listener, throws an arrow, and leaves.
using UnityEngine;

public class DevilSheep : PlayObject
{
	private const string ANIM_ATTACK = "attack";

	[SerializeField]
	private GameObject arrowPrefab;

	[HideInInspector]
	public PathGuideBase pathGuide;
	[HideInInspector]
	public Vector3 startPosition;

	private Transform target;
	private Vector3 from;
	private Vector3 to;
	private float time;
	private bool moving;
	private ModelSheme model;

	public override string GetKeyName()
	{
		return "_minigame/DevilSheep";
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			model = GetComponentInChildren<ModelSheme>();
		}
		moving = false;
	}

	public void SetTarget(Transform target)
	{
		this.target = target;
	}

	/// <summary>
	/// Moves in local space from from to to; reports LAND to the battle on arrival.
	/// </summary>
	public void ShowUp(Vector3 from, Vector3 to)
	{
		this.from = from;
		this.to = to;
		time = 0f;
		moving = true;
		PlayTransform.localPosition = from;
	}

	private void Update()
	{
		if (!moving)
		{
			return;
		}
		float duration = pathGuide != null ? pathGuide.Duration : 0.5f;
		time = Mathf.Min(duration, time + Time.deltaTime);
		float t = duration > 0f ? time / duration : 1f;
		PlayTransform.localPosition = pathGuide != null ? pathGuide.Evaluate(from, to, t) : Vector3.Lerp(from, to, t);
		if (t >= 1f)
		{
			moving = false;
			if (Cmp_BattleGermesGame.Instance != null)
			{
				Cmp_BattleGermesGame.Instance.SheepEvent(InterpolationState.LAND);
			}
		}
	}

	/// <summary>
	/// True when the world point lies inside the collider on x and y.
	/// </summary>
	public bool DetectCollisionWithPoint(Vector3 point)
	{
		Bounds b = collider.bounds;
		return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
	}

	/// <summary>
	/// Plays the attack and tells the listener at once.
	/// </summary>
	public void Hit(IAnimEventListener listener)
	{
		if (model != null)
		{
			model.Play(ANIM_ATTACK);
		}
		if (listener != null)
		{
			listener.AnimEvent(ANIM_ATTACK, model);
		}
	}

	public GameObject GetArrowInstance()
	{
		if (arrowPrefab == null)
		{
			return null;
		}
		return (GameObject)Object.Instantiate(arrowPrefab, PlayTransform.position, Quaternion.identity);
	}

	public void Kill()
	{
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
	}

	public void Hide()
	{
		if (gameObject.active)
		{
			PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
		}
	}
}
