/*
 * Standalone abstract button with the same hit test and single-finger claim as BoxButton, but with
 * its own callbacks. A press inside calls Pressed, a release inside calls Clicked, and leaving the
 * box calls Out. While it is held, Update calls Down every frame before UpdateAnim. It sets no
 * listener flag and plays no sound. On non-mobile platforms it can size its box from the sprite in
 * Start and draws the box with debug lines each frame.
 */
using UnityEngine;

abstract public class BoxButtonAnim : MonoBehaviour
{
	public float offset_x;
	public float offset_y;
	public float width;
	public float height;
	public const int NONE_FINGER = -100010;

	private bool isMobile;
	private bool down = false;
	abstract public void UpdateAnim();
	abstract public void Clicked();
	abstract public void Down();
	abstract public void Pressed();
	abstract public void Out();

	private int fingerId = NONE_FINGER;

	protected BoxButtonAnim(){}
	void Start()
	{
		if((Application.platform == RuntimePlatform.Android)
		   ||(Application.platform == RuntimePlatform.IPhonePlayer))
		    isMobile = true;
		else
		{
			isMobile = false;

			// Width or height under 0.01 counts as unset. A 100 by 50 sprite scaled 0.01 gives a 1
			// by 0.5 box with offsets -0.5 and -0.25, centred on the transform. Mobile builds skip
			// this and keep the serialized size.
			if(width <= 0.01f || height <= 0.01f)
			{
				exSprite spr = GetComponent<exSprite>();
				if(spr != null)
				{
					width = spr.width*spr.scale.x;
					height = spr.height*spr.scale.y;
					offset_x = -0.5f*width;
					offset_y = -0.5f*height;
				}
			}
		}
	}

	private bool IsUnder(float px, float py)
	{
		Vector2 pv = transform.position;
		float cx = px - (pv.x + offset_x);
		float cy = py - (pv.y + offset_y);
		if(cx >= 0 && cx <= width && cy >= 0 && cy <= height)
		{
			return true;
		}

		return false;
	}
	
	public bool FingerUp(float px, float py, int id)
	{
		if (!down || fingerId != id) 
			return false;

		if (IsUnder(px, py)) {
			down = false;
			fingerId = NONE_FINGER;
			Clicked();
			return true;
		}

		return false;
	}
		
	public bool FingerDown(float px, float py, int id)
	{
		if(!down && IsUnder(px, py))
		{
			down = true;
			fingerId = id;
			
			Pressed();
			return true;
		}
		
		return false;
	}
	
	public bool FingerMove(float px, float py, int id)
	{
		if (!down || fingerId != id) 
			return false;

		if(!IsUnder(px, py))
		{
			down = false;
			fingerId = NONE_FINGER;
			Out();
			return true;
		}
		return false;
	}

	void Update()
	{
		if(!isMobile)
		{
			// Four lines start from the corner at position plus offset: along the width, up the
			// height, across the far side, then back down the last side.
			Vector3 left_up = transform.position;
			left_up.x += offset_x;
			left_up.y += offset_y;

			left_up.z = 0;
			Vector3 right_up = left_up;
			right_up.x += width;
			Debug.DrawLine(left_up, right_up, Color.red, 0.0f);

			right_up = left_up;
			right_up.y += height;
			Debug.DrawLine(left_up, right_up, Color.red, 0.0f);

			left_up = right_up;
			left_up.x += width;
			Debug.DrawLine(left_up, right_up, Color.red, 0.0f);

			right_up = left_up;
			left_up.y -= height;
			Debug.DrawLine(left_up, right_up, Color.red, 0.0f);
		}

		if (down)
			Down ();

		UpdateAnim();
	}
}
