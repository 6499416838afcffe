// Written from its callers: the Hermes-battle attack upgrade; its level's bonus adds to the hero's hit power (the battle also scales by the level index).
using System;
using UnityEngine;

public class FM2_Hermes : FM2_PowerUpBase
{
	static readonly int BasePower = PropertiesResolverHermes.ValueSolrizoPower;

	protected override string GetPowerUpKey()
	{
		return PowerUpKeyPrefix + "Hermes";
	}

	protected override Type GetUpgradeType()
	{
		return typeof(FM2_UpgradeBase);
	}

	public override void SetGlobalParams()
	{
		FM2_UpgradeBase upgrade = GetCurrentUpgrade<FM2_UpgradeBase>();
		float bonus = upgrade != null ? upgrade.Value : 0f;
		PropertiesResolverHermes.ValueSolrizoPower = BasePower + Mathf.RoundToInt(bonus);
	}
}
