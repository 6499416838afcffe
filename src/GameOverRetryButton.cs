/*
 * Runs the retry button on the game-over screen. Awake caches the sprite, interpolator and resting
 * position, then hides the button. Show registers it with BoxButtonListener, enables the sprite
 * and plate, and slides it in from 8 units to the right. Down and Out switch between the pushed
 * look (1.1 scale) and the normal look. Click restores the normal look, hides the game-over menu
 * and restarts the level.
 */
using UnityEngine;

public class GameOverRetryButton : BoxButton
{
	private const string FIRST_SPRITE_NAME = "gameover_retry";
	private const string SECOND_SPRITE_NAME = "gameover_retry_pushed";
	
	/// <summary>
	/// Set by the latest Awake, so GetInstance returns null until one of these objects has woken.
	/// </summary>
	protected static GameOverRetryButton instance;		
	
	private exSprite sprite;
	
	[SerializeField]
	private exSprite plate;
	private Interpolator inter;
	private Vector3 normalPos;
	
	private ButtonAnimation anim;
	
	public static GameOverRetryButton GetInstance()
	{
		return instance;
	}	
	
	private void Awake()
	{
		instance = this;
		
		this.sprite 	= GetComponent<exSprite>();
		this.inter 		= GetComponent<Interpolator>();

		// Recorded before any Show moves the object, so every slide-in ends at this point.
		this.normalPos 	= transform.localPosition;
		
		anim = GetComponentInChildren<ButtonAnimation>();
		
		Hide();
	}
	
	public void Show(bool shiny = false)
	{
		BoxButtonListener.GetInstance().AddButton(this, 1);
		
		this.sprite.enabled	= true;
		this.plate.enabled 	= true;
		
		anim.Animate = shiny;
		
		inter.SetTo(normalPos);
		// Example: resting at (0, -2, 0), the button starts at (8, -2, 0) and the interpolator
		// carries it back.
		transform.localPosition = normalPos + new Vector3(8f, 0f, 0f);
		inter.SetFrom(transform.localPosition);
		inter.SetState(InterpolationState.ShowUp);
		inter.Play();
	}
	public void Hide()
	{
		BoxButtonListener listener = BoxButtonListener.GetInstance();
		// Awake calls Hide, possibly before the listener exists, so removal is skipped when there
		// is none.
		if (listener != null)
		{
			listener.RemoveButton(this);
		}
		
		this.sprite.enabled	= false;
		this.plate.enabled 	= false;
		
		anim.Animate = false;
	}
	
	public override void Down ()
	{	
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(SECOND_SPRITE_NAME), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Click ()
	{
		Out();
		GameOverMenu.Hide();
		
		LevelController.Instance.RestartLevel();
	}
	
	public override void Out ()
	{
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.localScale = Vector3.one;
	}
	
	public AnimationCurve Curve
	{
		get
		{
			return inter.Curve;
		}
		set
		{
			inter.Curve = value;
		}
	}
}
