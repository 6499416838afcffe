/*
 * Registers with BoxButtonListener on Start, passing 1, and prints the name of each overridden
 * event.
 */
using UnityEngine;

public class BoxButtonTest : BoxButton 
{
	void Start() 
	{
		BoxButtonListener.GetInstance().AddButton( this, 1 );
	}
	
	public override void Click()
	{
		print("Click");
	}
	
	public override void Down()
	{
		print("Down");
	}
	
	public override void Out()
	{
		print("Out");
	}
}
