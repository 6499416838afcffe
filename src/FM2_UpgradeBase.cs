// Written from its callers: one level of a market power-up: name, coin cost, description lines and the level's bonus value.
using UnityEngine;

public class FM2_UpgradeBase : MonoBehaviour
{
	[SerializeField] string displayName = string.Empty;
	[SerializeField] int cost;
	[SerializeField] string[] descriptionLines = new string[0];
	[SerializeField] float value;

	public string DisplayName { get { return displayName; } }
	public int Cost { get { return cost; } }
	public string[] DescriptionLines { get { return descriptionLines; } }

	// The bonus the passive power-ups add on top of the game's base value at this level.
	public float Value { get { return value; } }

	// Called when a store purchase of the power-up completes at this level.
	public virtual void PurchaseComplete()
	{
	}
}
