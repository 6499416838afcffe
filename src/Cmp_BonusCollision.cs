/*
 * Trigger on a bonus that reports collection to its Parent bonus. It only reports when the bonus
 * can be collected and the other object is tagged as a player form. Parent must be assigned before
 * any trigger fires.
 */
using UnityEngine;

public class Cmp_BonusCollision : ComponentBase
{
	public Bonus Parent
	{
		get;
		set;
	}

	public override void Initialize(bool firstInit)
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		GameObject gameObject = other.gameObject;
		if (!Parent.CanCollect)
		{
			return;
		}
		if (Parent is BonusSpecial)
		{
			// Special bonuses also accept the BattleGermes tag.
			if (gameObject.CompareTag("Player") || gameObject.CompareTag("PlayerSheepRider") || gameObject.CompareTag("PlayerBullRider") || gameObject.CompareTag("BattleGermes"))
			{
				Parent.OnCollected();
			}
		}
		else if (!(Parent is BonusShield) || !((BonusShield)Parent).needToDeactivate)
		{
			if (gameObject.CompareTag("Player") || gameObject.CompareTag("PlayerSheepRider") || gameObject.CompareTag("PlayerBullRider"))
			{
				Parent.OnCollected();
			}
		}
	}
}
