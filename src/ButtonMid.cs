/*
 * Shown through ShowMid at Start and enlarged to 1.1 while held; a click restores its scale and,
 * on levels 1, 2, 3 or 5, logs and calls RevertTutorial.
 */
using UnityEngine;

public class ButtonMid : LBButton 
{
	
	public override void Click()
	{
		
		Out();
		// Level 4 is left out here; ButtonLeft and ButtonRight react to it.
		if(
			LevelControl.Instance.currentLevel == 1 ||
			LevelControl.Instance.currentLevel == 2 ||
			LevelControl.Instance.currentLevel == 3 ||
			LevelControl.Instance.currentLevel == 5)
		{
			Debug.Log("Click");
			LevelGenerator.Instance.RevertTutorial();
		}
	
	}
	
	public void SetScale(float scale)
	{
	}
	
	public void SetBadgeValue( float f )
	{
		 
	} 
	
	public override void Down()
	{
		transform.localScale = Vector3.one*1.1f;
	}
	
	public override void Out()
	{
		transform.localScale = Vector3.one;
	}
	
	void Start()
	{
		ShowMid();
		
	}
}
