/*
 * Close button of the level info panel. Clicking it resets its scale and asks LevelControl to hide
 * the panel, and pressing it enlarges it by 10 percent.
 */
using UnityEngine;

public class LevelControlCloseBtn : LBButton
{
    public LevelControlCloseBtn(){}

    // Метод, срабатывающий после ПОЛНОГО клика.
    public override void Click()
    {
        Out();
		LevelControl.Instance.HideInfo();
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
}
