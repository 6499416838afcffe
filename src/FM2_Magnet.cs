// Written from its callers: the coin-magnet upgrade; its level's bonus adds to the chance a magnet bonus shows.
using System;
using UnityEngine;

public class FM2_Magnet : FM2_PowerUpBase
{
	protected override string GetPowerUpKey()
	{
		return PowerUpKeyPrefix + "Magnet";
	}

	protected override Type GetUpgradeType()
	{
		return typeof(FM2_UpgradeBase);
	}

	public override void SetGlobalParams()
	{
		FM2_UpgradeBase upgrade = GetCurrentUpgrade<FM2_UpgradeBase>();
		float bonus = upgrade != null ? upgrade.Value : 0f;
		PropertiesResolverMagnet.ValueViewChancePowerUp = bonus;
	}
}
