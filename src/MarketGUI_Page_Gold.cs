/*
 * Builds the gold tab's cells from the gold icon container. It also reports whether the free
 * clicks are below the progress of the survival pack's first level.
 */
using UnityEngine;

public class MarketGUI_Page_Gold : MarketGUI_Page
{
    public MarketGUI_Page_Gold()
	{
	}

    protected override void CreateCells()
	{
        FM2_IconsController container = MarketVisualModel.Instance.IconsGold;
		
		float zDelta = 0.15f;
		
		int X = 0, Y = 0;
        // An index whose icon comes back null is skipped without advancing X, so the grid has no
        // holes. Each icon is moved by -0.5 on its local z.
        for (int i = 0, c = container.Count; i < c; i++)
		{
            FM2_Icon model = container.MakeIcon(i);

            if (model == null)
                continue;

			MarketGUI_Cell_Gold cell = new MarketGUI_Cell_Gold(X, Y, model);
            model.transform.Translate(0f, 0f, -0.35f - zDelta);
			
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

    public override void ForceUpdateStates()
    {
        foreach (MarketGUI_Cell_Gold cell in Cells)
        {
        }
    }

    public override bool CheckToBoughtAnythingAtPage()
    {
       // True while FreeClicks is below the survival pack's level progress at index 0.
       return MarketGUI_Cell_Gold.FreeClicks < LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0);
    }

}
