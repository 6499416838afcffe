// Written from its callers: the market's item info panel: title, description lines, purchase count, and the manikin that wears the chosen helmet.
using UnityEngine;

public class MarketUI_ItemInfo : MonoBehaviour
{
	static MarketUI_ItemInfo instance;

	[SerializeField] FontDrawer title;
	[SerializeField] FontDrawer[] lines = new FontDrawer[0];
	[SerializeField] FontDrawer count;
	[SerializeField] SolrizoManikin manikin;

	public static MarketUI_ItemInfo Instance
	{
		get
		{
			if (instance == null)
				instance = (MarketUI_ItemInfo)FindObjectOfType(typeof(MarketUI_ItemInfo));
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	// purchased/maximum is shown when more than one can be bought.
	public void SetInfo(string title, string description, int purchased, int maximum, bool upgrade, bool special)
	{
		SetInfoLines(title, string.IsNullOrEmpty(description) ? new string[0] : description.Split('\n'), upgrade, special);
		if (count != null)
			count.Text = maximum > 1 ? purchased + "/" + maximum : string.Empty;
	}

	// The two flags are taken as the callers pass them; this panel shows every kind of item the same way.
	public void SetInfoLines(string title, string[] description, bool upgrade, bool special)
	{
		this.title.Text = title;
		for (int i = 0; i < lines.Length; i++)
			lines[i].Text = i < description.Length ? description[i] : string.Empty;
		if (count != null)
			count.Text = string.Empty;
	}

	public void PlayManikenAnimation(string animationName)
	{
		if (manikin != null)
			manikin.PlayAnimation(animationName);
	}

	public void SetHelmetToManikin(OutfitItem item)
	{
		if (manikin != null)
			manikin.SetHelmet(item);
	}
}
