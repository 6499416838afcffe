// Written from its callers: a level of the extra-life power-up: how many extra lives can be held.
using UnityEngine;

public class FM2_BonusLifeUpgrade : FM2_UpgradeBase
{
	[SerializeField] int maxLifes;

	public int MaxLifes { get { return maxLifes; } }
}
