/*
 * Exposes the last-awakened instance statically, starts hidden, grows to 1.1 scale while held, and
 * on a level-4 click hides itself and calls RevertTutorial.
 */
using UnityEngine;
public class ButtonLeft : LBButton 
{
	private static ButtonLeft instance;
	
		public static ButtonLeft Instance
		{
			get
			{
				return instance;
			}
		}
	void Awake()
	{
		instance = this;
	}
	
	public override void Click()
	{
		
		// Restores normal scale first, undoing the 1.1 enlargement from Down.
		Out();
	
		
if(LevelControl.Instance.currentLevel == 4 )
		{
		Hide();
			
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
		Hide();
		
	}
}
