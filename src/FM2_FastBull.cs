// Written from its callers: the bull upgrade; its level is kept and reported (the game has no power-up term for the bull to set).
using System;

public class FM2_FastBull : FM2_PowerUpBase
{
	protected override string GetPowerUpKey()
	{
		return PowerUpKeyPrefix + "FastBull";
	}

	protected override Type GetUpgradeType()
	{
		return typeof(FM2_UpgradeBase);
	}
}
