// Written from its callers: the quick-start power-up; Execute arms the bull flight that FM_QuickStart runs once the player is out.
using System;

public class FM2_QuickStart : FM2_PowerUpBase
{
	protected override string GetPowerUpKey()
	{
		return PowerUpKeyPrefix + "QuickStart";
	}

	protected override Type GetUpgradeType()
	{
		return typeof(FM2_QuickStartUpgrade);
	}

	// One quick start a run, while the hero is still in the castle.
	public override bool CanBuy { get { return !FM_QuickStart.NeedExecute && !FM_QuickStart.ExecuteForUpgrade && GameInfo.GetInstance().Player is SolrizoStart && base.CanBuy; } }

	public override void Execute()
	{
		FM_QuickStart.NeedExecute = true;
	}

	public override void LevelStart()
	{
		FM_QuickStart.NeedExecute = false;
		FM_QuickStart.ExecuteForUpgrade = false;
	}
}
