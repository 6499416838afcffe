// Written from its callers: the shield bonus; stays on until deactivated (by a hit or the battle), then throws its pieces off and flies out.
using UnityEngine;

public class BonusShield : Bonus
{
	private const string SOUNDS_BONUS_SHIELD = "Objects/ShieldBonus";

	private static BonusShield instance;

	[HideInInspector]
	public bool needToDeactivate;

	private Cmp_BonusShieldVisual visual;

	public static BonusShield Instance
	{
		get { return instance; }
	}

	private void Awake()
	{
		instance = this;
	}

	public override string GetKeyName()
	{
		return "_obstacles/bonusShield";
	}

	public override void Initialize(bool firstInit = false)
	{
		base.Initialize(firstInit);
		if (firstInit)
		{
			visual = GetComponentInChildren<Cmp_BonusShieldVisual>();
		}
		needToDeactivate = false;
	}

	protected override void ActivateBonus()
	{
		if (state == States.Activated)
		{
			return;
		}
		activeTime = 0f;
		base.ActivateBonus();
		if (visual != null)
		{
			visual.ShowSprite();
		}
		PlaySound(SOUNDS_BONUS_SHIELD);
	}

	protected override void OnDeactivate()
	{
		if (state != States.Activated)
		{
			return;
		}
		needToDeactivate = true;
		if (visual != null)
		{
			visual.DestroyThis();
		}
		base.OnDeactivate();
	}

	public override bool ChanceToCreate
	{
		get { return Random.Range(1, 100) <= PropertiesResolverShield.ValueViewChanceTotal; }
	}
}
