// Written from its callers: the extra-life power-up; lives held are kept in prefs, capped by the current upgrade's MaxLifes, each further life costs one lifePrice more.
using System;
using UnityEngine;

public class FM2_BonusLife : FM2_PowerUpBase
{
	const string LifesKey = PowerUpKeyPrefix + "BonusLife/lifes";

	public static FM2_BonusLife instance;

	static int additionalLifes;

	[SerializeField] int lifePrice = 300;

	public static int AdditionalLifes
	{
		get { return additionalLifes; }
		set
		{
			additionalLifes = Mathf.Max(0, value);
			PlayerPrefsWrapper.SetInt(LifesKey, additionalLifes);
		}
	}

	public static void LoadAdditionalLifes()
	{
		additionalLifes = PlayerPrefsWrapper.GetInt(LifesKey, 0);
	}

	protected override void Awake()
	{
		base.Awake();
		instance = this;
	}

	protected override string GetPowerUpKey()
	{
		return PowerUpKeyPrefix + "BonusLife";
	}

	protected override Type GetUpgradeType()
	{
		return typeof(FM2_BonusLifeUpgrade);
	}

	public bool IsSlotsAvailable()
	{
		FM2_BonusLifeUpgrade upgrade = GetCurrentUpgrade<FM2_BonusLifeUpgrade>();
		return upgrade != null && AdditionalLifes < upgrade.MaxLifes;
	}

	// 300 for the first life held, 600 for the second, as the start market shows.
	public override int Cost { get { return lifePrice * (AdditionalLifes + 1); } }

	public override bool CanBuy { get { return IsSlotsAvailable() && base.CanBuy; } }

	public override void Execute()
	{
		if (IsSlotsAvailable())
			AdditionalLifes++;
	}
}
