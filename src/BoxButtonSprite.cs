/*
 * Button that shows the atlas frame of buttonPressed on Down and of buttonDefault on Click or Out,
 * then forwards Down and Click to ButtonDown and ButtonClicked.
 */
using UnityEngine;

abstract public class BoxButtonSprite : BoxButton
{
	private exSprite sprite;

	abstract public void ButtonClicked();
	abstract public void ButtonPressed();
	abstract public void ButtonDown();

	public Texture buttonDefault;
	public Texture buttonPressed;

    protected BoxButtonSprite() {}


	void Awake () {
		// Every state change draws through the exSprite, hence the throw when it is missing.
		// Frames are looked up by texture name, so the atlas needs entries named like the two
		// textures.
		sprite = GetComponent<exSprite>();
		if(sprite == null)
		{
			throw new System.ApplicationException("exSprite component can't be null");
		}
	}
	
	public override void Click()
	{
		sprite.SetSprite (sprite.atlas
    	                  , sprite.atlas.GetIndexByName(buttonDefault.name), false);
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
