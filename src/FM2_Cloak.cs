// Written from its callers: the cape upgrade; its level's bonus speeds up the cape's return (PropertiesResolverLevitation).
using System;
using UnityEngine;

public class FM2_Cloak : FM2_PowerUpBase
{
	protected override string GetPowerUpKey()
	{
		return PowerUpKeyPrefix + "Cloak";
	}

	protected override Type GetUpgradeType()
	{
		return typeof(FM2_UpgradeBase);
	}

	public override void SetGlobalParams()
	{
		FM2_UpgradeBase upgrade = GetCurrentUpgrade<FM2_UpgradeBase>();
		float bonus = upgrade != null ? upgrade.Value : 0f;
		PropertiesResolverLevitation.ValueViewCloakSpeedPowerUpCloak = bonus;
		PropertiesResolverLevitation.ValueViewInScreenCloakSpeedPowerUpCloak = bonus;
	}
}
