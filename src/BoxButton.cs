/*
 * Abstract base for buttons with an axis-aligned hit box, fed world-space pointer events by
 * BoxButtonListener. FingerDown claims the button for one finger id when the point is inside and
 * calls Down. FingerMove drops that claim and calls Out once the point leaves. FingerUp inside the
 * box plays the click sound if needSound is set, then calls Click. Each of the three returns true
 * only when it changed the button's state.
 */
using UnityEngine;


abstract public class BoxButton : MonoBehaviour {
	public const int PRIORITY_SUPER = 3;
	public const int PRIOITY_HIGH = 2;
	public const int PRIOITY_MEDIUM = 1;
	public const int PRIOITY_LOW = 0;

	private const string SOUND_CLICK = "Button";
	public const int NONE_FINGER = int.MinValue;

	[SerializeField]
	protected float offset_x;
	[SerializeField]
	protected float offset_y;
	[SerializeField]
	protected float width;
	[SerializeField]
	protected float height;
	abstract public void Down();
	abstract public void Click();
	abstract public void Out();
	protected bool needSound = true;
	public bool down = false;

	private int fingerId = NONE_FINGER;

	private static int clickIndex = -2;
    
    private AudioSource source;

	protected virtual void Start()
	{
	}

	/// <summary>
	/// The box runs from the position plus the offset to that corner plus width and height, edges
	/// included. At position (2,3) with offsets (-1,-0.5), width 2 and height 1, the point (2.5,3)
	/// gives cx 1.5 and cy 0.5, so it hits. A hit also sets the listener's touch-on-GUI flag, and
	/// no point hits while MainmenuMethods reports SDKIsOn.
	/// </summary>
	protected bool IsUnder(float px, float py)
	{
		Vector2 pv = transform.position;
		float cx = px - (pv.x + offset_x);
		float cy = py - (pv.y + offset_y);
		if(cx >= 0 && cx <= width && cy >= 0 && cy <= height
            && (MainmenuMethods.instance == null
			||!MainmenuMethods.instance.SDKIsOn))
		{
			BoxButtonListener.GetInstance().IsTouchOnGUI = true;
			return true;
		} else
        {
            return false;
        }
	}
	
	public bool FingerUp(float px, float py, int id)
	{
		// A release outside the box returns false and keeps the claim; the listener's FingerMove
		// pass later that frame then finds the point outside and calls Out.
		if (!down || fingerId != id ) 
			return false;

		if (IsUnder(px, py)) {
			down = false;
			fingerId = NONE_FINGER;
			
			// -2 marks the sound folder index as not yet looked up; the field is static, so one
			// lookup serves every button.
			if (clickIndex == -2) { 
				clickIndex = SoundsManager.Instance.GetFolderIndex(SOUND_CLICK); 
			}

			if (needSound) {
				SoundsPlayer.Instance.PlayFolder(UISourcesStorage.Instance.AudioSourceClick, clickIndex, QueueType.NotEnqueueForce);
				UISourcesStorage.Instance.AudioSourceClick.volume = 1.0f;
			}

			Click ();
			return true;
		}

		return false;
	}
		
	public bool FingerDown(float px, float py, int id)
	{
		if(!this.down && IsUnder(px, py))
		{
			down = true;
			fingerId = id;
			
			Down();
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
			
			BoxButtonListener.GetInstance().IsTouchOnGUI = true;
			return true;
		}
		return false;
	}
}
