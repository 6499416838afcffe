// Written from its callers: a level of the quick-start power-up: the distance the bull flies.
using UnityEngine;

public class FM2_QuickStartUpgrade : FM2_UpgradeBase
{
	[SerializeField] float distance;

	public float Distance { get { return distance; } }
}
