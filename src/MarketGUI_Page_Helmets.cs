/*
 * Shows every helmet outfit as a cell, with bought helmets first and, within each group, higher
 * gold values first. The order is set when the cells are built and is re-sorted every time the
 * visible cells are read. After the base Show fills the scroll, it selects either the equipped
 * helmet or, once after ShowNewest, the first new one. Selection indexes count only non-hidden
 * cells, matching the list the scroll received.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MarketGUI_Page_Helmets : MarketGUI_Page
{
	private OutfitItem[] outfitItems;
	private int equipedOutfitIndex = -1;
	
	public MarketGUI_Page_Helmets()
	{}
	
    private static bool showNewest = false;
    private static int CompareHelmets(object a, object b)
    {
		OutfitItem oia = a as OutfitItem;
		OutfitItem oib = b as OutfitItem;
        float sa = 0f;
        float sb = 0f;
        oia.GetAchiveTypeData(OutfitItemAchieveType.GOLD, out sa);
        oib.GetAchiveTypeData(OutfitItemAchieveType.GOLD, out sb);
        if (sa < 0f)
            sa = 1f;
        if (sb < 0f)
            sb = 1f;

		return sa.CompareTo(sb);
    }
    /// <summary>
    /// Bought sorts before not bought. Ties compare gold values in descending order, with a
    /// negative value counted as 1. Example: bought A at 500, unbought B at 200 and unbought C at
    /// -1 sort as A, B, C.
    /// </summary>
    private static int CompareHelmetsBought(object a, object b)
    {
		OutfitItem oia = a as OutfitItem;
		OutfitItem oib = b as OutfitItem;
		bool bsa = OutfitManager.IsBought(oia);
		bool bsb = OutfitManager.IsBought(oib);
		
		int comp = bsa.CompareTo(bsb);
		if (comp == 0)
        {
            float sa = 0f;
            float sb = 0f;
            oia.GetAchiveTypeData(OutfitItemAchieveType.GOLD, out sa);
            oib.GetAchiveTypeData(OutfitItemAchieveType.GOLD, out sb);
            if (sa < 0f)
                sa = 1f;
            if (sb < 0f)
                sb = 1f;
			return bsa ? -sa.CompareTo(sb) : -sa.CompareTo(sb); 
		}
		return -comp;
	}
	
    private static int CompareHelmetsCells(object a, object b)
    {
        MarketGUI_Cell_Helmet ca = a as MarketGUI_Cell_Helmet;
        MarketGUI_Cell_Helmet cb = b as MarketGUI_Cell_Helmet;

        return CompareHelmetsBought(ca.OutfitItem, cb.OutfitItem);
    }

    /// <summary>
    /// Sorting here, before VisibleCells assigns grid positions, lets a change in bought state move
    /// a helmet in the grid.
    /// </summary>
    protected override void OnGetVisibleCells()
    {
        base.OnGetVisibleCells();

        Cells.Sort(CompareHelmetsCells);

    }

	protected override void CreateCells()
	{
        Dictionary<OutfitType, OutfitItem[]> outfits = OutfitManager.GetAllItemsPrefab();
        // The helmet array is sorted in place before the cells are built, so cells start in
        // bought-first order.
        outfitItems = outfits[OutfitType.HELMET];

		equipedOutfitIndex = -1;

		Array.Sort(outfitItems, CompareHelmetsBought);
		
		float zDelta = 0.15f;
		
		int X = 0, Y = 0;
		for (int i = 0, c = outfitItems.Length; i < c; i++)
		{
			MarketGUI_Cell_Helmet cell = new MarketGUI_Cell_Helmet(X, Y, outfitItems[i], outfitItems[i].BuildUIIcon().transform);
			zDelta += 0.15f;
			if (zDelta > 1.2f)
				zDelta = 0.15f;
			
			cells.Add(cell);
			
			items.Add(cell.Container);
			itemsT.Add(cell.Container.transform);
			
			X++;
            if (X >= MarketVisualModel.Instance.Coloumns.Length)
			{
				X = 0;
				Y++;
			}
		}
	}

	/// <summary>
	/// When several visible bought cells are equipped, the last one wins. CellTap selects it
	/// without earning and ManualSelect scrolls it into the window.
	/// </summary>
	private void SelectEquippedCell()
	{
		int _selectedCell = -1;
		foreach (MarketCell cell in cells)
		{
			if (cell.HiddenCell) continue;
			OutfitItem item = (cell as MarketGUI_Cell_Helmet).OutfitItem;
			_selectedCell++;

			if (OutfitManager.IsBought(item) && OutfitManager.IsEquped(item))
				equipedOutfitIndex = _selectedCell;
		}

		if (equipedOutfitIndex >= 0)
        {
			MarketGUI_Scroll.Instance.CellTap(equipedOutfitIndex, false);
			MarketGUI_Scroll.Instance.ManualSelect(equipedOutfitIndex);
		}
	}

    /// <summary>
    /// The flag is cleared first, so the newest item is shown only on the first Show after
    /// ShowNewest. If no item is new, it falls back to the equipped one.
    /// </summary>
    private void SelectNewestCell()
    {
        showNewest = false;
        int _selectedCell = -1;
        foreach (MarketCell cell in cells)
        {
            if (cell.HiddenCell) 
                continue;

            OutfitItem item = (cell as MarketGUI_Cell_Helmet).OutfitItem;
            _selectedCell++;

            if (item.outfitIsNew)
            {
                MarketGUI_Scroll.Instance.CellTap(_selectedCell, false);
                MarketGUI_Scroll.Instance.ManualSelect(_selectedCell);
                return;
            }
        }

        SelectEquippedCell();
    }

    /// <summary>
    /// Sets a static flag that the next Show(true) of a helmet page consumes.
    /// </summary>
    public static void ShowNewest()
    {
        showNewest = true;
    }

	public override void Show(bool show)
	{
		// base.Show must run first so the scroll has the cell count and list that CellTap and
		// ManualSelect check.
		base.Show(show);

		if (show && cells.Count > 0)
        {
            if (!showNewest)
			    SelectEquippedCell();
            else
                SelectNewestCell();
		}
	}
	
    public override void ForceUpdateStates()
    {
        foreach (MarketGUI_Cell_Helmet cell in Cells)
        {
            cell.UpdatePrice();
        }

        // The equipped cell is reselected only while this page is the active one.
        if (MarketVisualModel.Instance.ActivePage == this)
            SelectEquippedCell();
    }

    /// <summary>
    /// True only when at least two helmets are bought.
    /// </summary>
    public override bool CheckToBoughtAnythingAtPage()
    {
        int v = 0;
        foreach (MarketGUI_Cell_Helmet cell in cells)
        {
            if (cell.IsBought)
            {
                v++;
                if (v > 1)
                    return true;
            }
        }
        return false;
    }
}
