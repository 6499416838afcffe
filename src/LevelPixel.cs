/*
 * Button whose Click, Down and Out do nothing. Show registers it with the listener, enables its
 * sprites and sizes its hit box from the sprite; Hide reverses this.
 */
using UnityEngine;

public class LevelPixel : BoxButton
{
    private static LevelPixel instance = null;
    public static LevelPixel Instance
    {
        get { return instance; }
    }

	private void Awake ()
	{
	    instance = this;
	}

    public void Show()
    {
        BoxButtonListener.GetInstance().AddButton(this, 2);
        var pixels = GetComponentsInChildren<exSpriteBase>();
        foreach (var pixel in pixels)
        {
            pixel.enabled = true;
        }
        exSprite sprite = GetComponent<exSprite>();
        // The box is the scaled sprite size, and the offsets are minus half of it so the box is
        // centred; a width of 200 at scale 0.01 gives width 2 and offset_x -1.
        this.offset_x = this.width = sprite.width * sprite.scale.x;
        offset_x /= -2;
        this.offset_y = this.height = sprite.height * sprite.scale.y;
        offset_y /= -2;

    }

    public void Hide()
    {
        BoxButtonListener.GetInstance().RemoveButton(this);
        var pixels = GetComponentsInChildren<exSpriteBase>();
        foreach (var pixel in pixels)
        {
            pixel.enabled = false;
        }
    }

    public override void Click()
    {
    }

    public override void Down()
    {
    }

    public override void Out()
    {
    }
}
