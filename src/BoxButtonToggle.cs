/*
 * Button that shows the buttonPressed frame on Down and the buttonDefault frame on Out, but
 * changes no frame on Click. After a click the pressed frame stays until ButtonClicked changes it
 * or a later press ends in Out.
 */
using UnityEngine;

public abstract class BoxButtonToggle : BoxButton
{
	private exSprite sprite;
	
	public abstract void ButtonClicked();
	public abstract void ButtonPressed();
	public abstract void ButtonDown();
	
	public Texture buttonDefault;
	public Texture buttonPressed;
	public AudioSource TapSound;
	
	protected BoxButtonToggle() {}	

	void Awake () {
		// Down and Out draw through this exSprite, hence the throw when it is missing.
		sprite = GetComponent<exSprite>();
		if(sprite == null)
		{
			throw new System.ApplicationException("exSprite component can't be null");
		}
	}
	
	public override void Click()
	{
		ButtonClicked();
	}

	public override void Down()
	{
		sprite.SetSprite (sprite.atlas
		                  , sprite.atlas.GetIndexByName(buttonPressed.name), false);
		ButtonDown();
	}
	
	public override void Out()
	{
		sprite.SetSprite (sprite.atlas
		                  , sprite.atlas.GetIndexByName(buttonDefault.name), false);
	}
}
