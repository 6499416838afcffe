// Written from its callers: the Hermes-battle defence upgrade; its level's bonus adds to the hero's lives in the battle.
using System;
using UnityEngine;

public class FM2_HeroDefense : FM2_PowerUpBase
{
	static readonly int BaseLifes = PropertiesResolverHermes.ValueSolrizoLifes;

	protected override string GetPowerUpKey()
	{
		return PowerUpKeyPrefix + "HeroDefense";
	}

	protected override Type GetUpgradeType()
	{
		return typeof(FM2_UpgradeBase);
	}

	public override void SetGlobalParams()
	{
		FM2_UpgradeBase upgrade = GetCurrentUpgrade<FM2_UpgradeBase>();
		float bonus = upgrade != null ? upgrade.Value : 0f;
		PropertiesResolverHermes.ValueSolrizoLifes = BaseLifes + Mathf.RoundToInt(bonus);
	}
}
