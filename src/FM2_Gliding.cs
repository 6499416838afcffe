// Written from its callers: the gliding upgrade; its level's bonus adds to the levitation power.
using System;
using UnityEngine;

public class FM2_Gliding : FM2_PowerUpBase
{
	protected override string GetPowerUpKey()
	{
		return PowerUpKeyPrefix + "Gliding";
	}

	protected override Type GetUpgradeType()
	{
		return typeof(FM2_UpgradeBase);
	}

	public override void SetGlobalParams()
	{
		FM2_UpgradeBase upgrade = GetCurrentUpgrade<FM2_UpgradeBase>();
		float bonus = upgrade != null ? upgrade.Value : 0f;
		PropertiesResolverLevitation.ValuePowerBonus = bonus;
	}
}
