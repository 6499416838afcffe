// Written from its callers: the first market's pages; the callers use only the category type.
using UnityEngine;

public class MarketUI_Pages : MonoBehaviour
{
	public enum PagesCategoryType
	{
		POWERUPS,
		OUTFITS,
		COINS
	}
}
