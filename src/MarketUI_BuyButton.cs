// Written from its callers: the first market's buy button: holds the market item or outfit it is set to.
using UnityEngine;

public class MarketUI_BuyButton : MonoBehaviour
{
	FM_Item fmItem;
	OutfitItem outfitItem;

	public void SetFM_Item(FM_Item item)
	{
		fmItem = item;
		outfitItem = null;
	}

	public void SetOutfitItem(OutfitItem item)
	{
		outfitItem = item;
		fmItem = null;
	}

	public FM_Item GetFuckingItem()
	{
		return fmItem;
	}

	public OutfitItem GetOutfitItem()
	{
		return outfitItem;
	}
}
