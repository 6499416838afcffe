/*
 * Base for market tabs. A subclass fills the cells and their container objects once in
 * CreateCells, and Show hands the non-hidden cells to the shared MarketGUI_Scroll, which sizes the
 * scroll range and selects the first cell. Hiding a page pushes its containers back along z rather
 * than disabling them. Update forwards to every cell and BadgeValue counts the buyable ones.
 * Subclasses hook in through OnGetVisibleCells, ForceUpdateStates and CheckToBoughtAnythingAtPage.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public abstract class MarketGUI_Page
{
    /// <summary>
    /// CreateCells is called from this base constructor, so it runs before any subclass constructor
    /// body. The list fields below are already initialised by then.
    /// </summary>
    public MarketGUI_Page()
    {
        CreateCells();
    }
	
    protected List<MarketCell> cells = new List<MarketCell>();
	protected List<GameObject> items = new List<GameObject>();
	protected List<Transform> itemsT = new List<Transform>();
	
    public List<MarketCell> Cells
    {
        get
        {
            return cells;
        }
    }

    public List<GameObject> Items
    {
        get
        {
            return items;
        }
    }

    protected abstract void CreateCells();

    protected virtual void OnGetVisibleCells()
    {
    }

    /// <summary>
    /// Each read runs the OnGetVisibleCells hook, then places visible cells on a two-column grid in
    /// list order: (0,0), (1,0), (0,1), (1,1) and so on. Hidden cells get the hidden position and
    /// leave no gaps.
    /// </summary>
    protected List<MarketCell> VisibleCells
    {
        get
        {
            OnGetVisibleCells();

            List<MarketCell> visibleCells = new List<MarketCell>();
            int X = 0, Y = 0;
            foreach (MarketCell cell in cells)
            {
                if (!cell.HiddenCell)
                {
                    visibleCells.Add(cell);
                    cell.SetPositionsInGrid(X, Y);
                    if (X > 0)
                    {
                        X = 0;
                        Y++;
                    }
                    else
                        X = 1;
                }
                else
                    cell.SetHiddenPosition();
            }

            return visibleCells;
        }
    }

	public virtual void Show(bool show)
	{ 
		if (show)
		{
            // Order matters here. Reset zeroes min and the cell count, AddCells then sizes the
            // range from that min, and CellTap ignores any index not below the count set by
            // AddCells.
            ForceUpdateStates();
			MarketGUI_Scroll.Instance.Reset();
            List<MarketCell> visibleCells = VisibleCells;
            MarketGUI_Scroll.Instance.AddCells(visibleCells.Count);
            MarketGUI_Scroll.Instance.SetCellsArray(visibleCells);
			MarketGUI_Scroll.Instance.CellTap(0, false);
		}
		else
		{
			// Each container is moved to local z -10000 instead of being deactivated.
			foreach (var t in itemsT)
			{
				var v = t.localPosition;
				v.z = -10000f;
				t.localPosition = v;
			}
		}
	}

	public virtual void Update()
	{
		foreach (var c in cells)
			c.Update();
	}

    public virtual bool CheckToBoughtAnythingAtPage()
    {
        return false;
    }

    public int BadgeValue
    {
        get
        {
            int v = 0;
            foreach (MarketCell cell in cells)
            {
                if (cell.CanBuy)
                    v++;
            }
            return v;
        }
    }

    public virtual void ForceUpdateStates() 
    {

    }
}
