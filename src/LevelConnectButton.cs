/*
 * Button that starts the selected level. It clears the practice flag, has LevelControl hide its
 * buttons and show the loading text, and then asks LevelLoader to open the SURVIVAL pack at
 * currentLevel.
 */
using UnityEngine;

public class LevelConnectButton : LBButton
{
    public LevelConnectButton(){}

    // Метод, срабатывающий после ПОЛНОГО клика.
    public override void Click()
    {
        Out();
		LevelControl.isParctice=false;
		LevelControl.Instance.BeginLoading();
			// A currentLevel of 0 is the endless level that the high-score button selects, and it
			// opens as level 0.
			if(LevelControl.Instance.currentLevel == 0)
				LevelLoader.Instance.OpenLevel(Constants.LevelPack.SURVIVAL, 0);
			else
				LevelLoader.Instance.OpenLevel(Constants.LevelPack.SURVIVAL, LevelControl.Instance.currentLevel);
    }
    
	
	public void SetScale(float scale)
	{
	}
	
	public void SetBadgeValue(float f)
	{
	}

	
	public override void Down()
	{
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Out()
	{
		transform.localScale = Vector3.one;
	}
	
	void Start()
	{
		Show();	
	}
	
}
