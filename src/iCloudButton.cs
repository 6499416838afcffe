/*
 * Base dialog button. Show and Hide enable or disable every child exPlane and register or
 * unregister with BoxButtonListener, while Down, Click and Out only scale it for press feedback.
 */
using UnityEngine;

public class iCloudButton : BoxButton
{
	[SerializeField]
	protected exSprite left;
	[SerializeField]
	protected exSprite right;
	protected exSprite center;
	[SerializeField]
	protected exSpriteFont text;
	
	public float SpriteHeigth
	{
		get{ return center.height;}
	}
	
    /// <summary>
    /// All child sprites take the scale and the text takes 0.9 of it. The centre's x scale then
    /// becomes (155·scale minus the right sprite's scaled width)/10: at scale 1 with a 20-wide
    /// right sprite that is 13.5. The hit box then matches the centre's scaled size.
    /// </summary>
    public virtual void SetScale(float scale)
    {
		Vector2 vec = new Vector2(scale, scale);
		foreach(exSprite sprite in GetComponentsInChildren<exSprite>())
		{
			sprite.scale = vec;
		}
		text.scale = vec * 0.9f;
		vec.x *= 155f;
		vec.x -= (right.scale.x * right.width);
		if (center == null)
		{
			center = GetComponent<exSprite>();	
		}
		vec.x /= 10;
		center.scale = vec;
		text.transform.localPosition = new Vector3(0f, center.height * center.scale.y * 0.05f, -1f);
		
		offset_x = (width = center.width * center.scale.x) / (-2f);
		offset_y = (height = center.height * center.scale.y) / (-2f);
	}
	
	public virtual void Show ()
	{
		foreach (exPlane plane in GetComponentsInChildren<exPlane>())
		{
			plane.enabled = true;
		}
		BoxButtonListener.GetInstance().AddButton(this, 1);
	}
	
	public virtual void Hide ()
	{
		foreach (exPlane plane in GetComponentsInChildren<exPlane>())
		{
			plane.enabled = false;
		}
		BoxButtonListener.GetInstance().RemoveButton(this);
	}
	
	public override void Down()
    {
        transform.localScale = Vector3.one * 1.1f;
    }
    
    public override void Click()
    {
		Out();
	}
	
	public override void Out()
    {
        transform.localScale = Vector3.one;
    }
	
	private void Awake()
	{
		center = GetComponent<exSprite>();
	}
	
	protected virtual void OnDestroy()
	{
	}
}
