// Written from its callers: the magnet bonus; while active the player carries a coin magnet component.
using UnityEngine;

public class BonusMagnet : Bonus
{
	private const string SOUNDS_BONUS_MAGNET = "Objects/MagnetBonus";

	/// <summary>
	/// Awake overwrites this, so Instance holds whichever magnet woke last.
	/// </summary>
	private static BonusMagnet instance;

	private Cmp_CoinMagnit magnet;

	public static BonusMagnet Instance
	{
		get { return instance; }
	}

	private void Awake()
	{
		instance = this;
	}

	public override string GetKeyName()
	{
		return "_obstacles/bonusMagnet";
	}

	protected override void ActivateBonus()
	{
		// An already active magnet returns before its time is reset or a second magnet is added.
		if (state == States.Activated)
		{
			return;
		}
		// activeTime is set before the base call.
		activeTime = PropertiesResolverMagnet.ValueActiveTimeBonusTotal;
		base.ActivateBonus();
		PlayObject player = GameInfo.GetInstance().Player;
		// The magnet is added only if the player has none. When one is already present, magnet
		// stays null and deactivation leaves that component alone.
		if (player != null && player.GetComponent<Cmp_CoinMagnit>() == null)
		{
			magnet = (Cmp_CoinMagnit)player.AddComponentBase(typeof(Cmp_CoinMagnit));
		}
		PlaySound(SOUNDS_BONUS_MAGNET);
	}

	protected override void OnDeactivate()
	{
		if (state != States.Activated)
		{
			return;
		}
		if (magnet != null)
		{
			Object.Destroy(magnet);
			magnet = null;
		}
		base.OnDeactivate();
	}

	public override bool ChanceToCreate
	{
		// Random.Range with ints excludes its maximum, so it gives 1 to 99. A chance value of 50
		// passes on 50 of those 99 values.
		get { return Random.Range(1, 100) <= PropertiesResolverMagnet.ValueViewChanceTotal; }
	}
}
