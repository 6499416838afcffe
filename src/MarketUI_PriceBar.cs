// Written from its callers: a slot's price bar: the price (with a coin sign for coin prices), or bought, or equipped.
using UnityEngine;

public class MarketUI_PriceBar : MonoBehaviour
{
	public enum PriceDisplayMode
	{
		TEXT,
		BOUGHT,
		EQUIPPED
	}

	[SerializeField] FontDrawer text;
	[SerializeField] Renderer coinSign;

	public void SetDisplayInfo(PriceDisplayMode mode, string price, bool realMoney, int purchasedCount)
	{
		switch (mode)
		{
		case PriceDisplayMode.TEXT:
			text.Text = price;
			break;
		case PriceDisplayMode.BOUGHT:
			text.Text = purchasedCount > 1 ? "已购买 x" + purchasedCount : "已购买";
			break;
		case PriceDisplayMode.EQUIPPED:
			text.Text = "已装备";
			break;
		}
		if (coinSign != null)
			coinSign.enabled = mode == PriceDisplayMode.TEXT && !realMoney;
	}
}
