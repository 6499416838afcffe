/*
 * Button whose idle look is an exSpriteAnimation. Down stops that animation and shows the
 * buttonPressed frame. Click shows the same frame and then calls ButtonClicked.
 */
using UnityEngine;

public abstract class BoxButtonSpriteAnim : BoxButton
{
	private exSprite sprite;
	
	public abstract void ButtonClicked();
	public abstract void ButtonPressed();
	public abstract void ButtonDown();
	
	public exSpriteAnimation buttonDefault;
	public Texture buttonPressed;
	public AudioSource TapSound;
	
    protected BoxButtonSpriteAnim() {}	
	
	
	void Awake () {
		sprite = GetComponent<exSprite>();
		if(sprite == null)
		{
			throw new System.ApplicationException("exSprite component can't be null");
		}
	}
	
	public override void Click()
	{
		sprite.SetSprite (sprite.atlas
		                  , sprite.atlas.GetIndexByName(buttonPressed.name), false);
		ButtonClicked();
	}
	
	public override void Down()
	{
		buttonDefault.enabled = false;
		sprite.SetSprite (sprite.atlas
		                  , sprite.atlas.GetIndexByName(buttonPressed.name), false);
		ButtonDown();
	}
	
	/// <summary>
	/// Nothing here restores the animation or the default look after the pointer leaves.
	/// </summary>
	public override void Out()
	{
	}
}
