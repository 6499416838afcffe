/*
 * Builds the upgrade tab from the upgrade icon container, giving every cell one shared progress
 * bar mesh. It refreshes the bars when states are forced and runs the scroll preview on the first
 * Show. It also reports whether any cell was upgraded and, when no cell can still upgrade, adds
 * achievement progress.
 */
using UnityEngine;

public class MarketGUI_Page_Upgrade : MarketGUI_Page
{
    private Mesh progressBarMesh;
	private bool scrollPreviewEnabled = true;

    private void MakeMeshes()
    {
        progressBarMesh = MarketGUI_UpgradeChunk.MakeProgressBarMesh(MarketVisualModel.Instance.ProgressBarSideMesh, 2.5f);
    }
	
    public MarketGUI_Page_Upgrade()
    {
	}
	
    protected override void CreateCells()
	{
        // This runs inside the base constructor, so the mesh is made here. This class's
        // constructor body runs later, too late for the cells built below.
        MakeMeshes();

        FM2_IconsController container = MarketVisualModel.Instance.IconsUpgrade;
		
		float zDelta = 0.15f;
		
		int X = 0, Y = 0;
        for (int i = 0, c = container.Count; i < c; i++)
		{
            FM2_Icon model =container.MakeIcon(i);

            if (model == null)
                continue;

			MarketGUI_Cell_Upgrade cell = new MarketGUI_Cell_Upgrade(X, Y, model, progressBarMesh);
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
        foreach (MarketGUI_Cell_Upgrade cell in Cells)
        {
            cell.UpdateProgressBar();
        }
    }

    public void CheckForAchievement()
    {
        bool upgrade = false;
        foreach (MarketGUI_Cell_Upgrade cell in cells)
        {
            if (cell.CanUpgrade)
            {
                upgrade = true;
                break;
            }
        }
        // Adds 100 progress only when no cell reports CanUpgrade.
        if (!upgrade)
            AchievementsListener.AddProgress("YOUR_ACHIEVEMENT_ID", 100d);
    }
	
    public override bool CheckToBoughtAnythingAtPage()
    {
        foreach (MarketGUI_Cell_Upgrade ce in cells)
        {
            if (ce.Upgraded)
                return true;
        }
        return false;
	}
	
	public override void Show(bool show)
	{
		base.Show(show);

		// scrollPreviewEnabled is cleared on first use, so the preview plays once per page object.
		if (show && scrollPreviewEnabled)
		{
			scrollPreviewEnabled = false;
			MarketGUI_Scroll.Instance.ScrollPreview();
		}
	}
}
