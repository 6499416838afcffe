// Written from its callers: a first-market category button whose badge counts the category's items that can still be bought.
using UnityEngine;

public class MarketUI_CategoryButton : MonoBehaviour
{
	[SerializeField] FM_Category category;
	[SerializeField] FontDrawer badge;

	public void UpdateItemsToBuy()
	{
		int count = 0;
		if (category != null)
		{
			foreach (FM_Item item in category.items)
			{
				int bought = item.PurchasedCount();
				if (item.constant ? bought == 0 : bought < item.maximumPurchase)
					count++;
			}
		}
		if (badge != null)
			badge.Text = count > 0 ? count.ToString() : string.Empty;
	}
}
