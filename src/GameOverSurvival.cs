/*
 * The endless-mode button on the game-over screen, built like the retry button. Show registers it
 * with the listener, enables all child sprites and their renderers, starts the button animation,
 * resets the normal look and slides in from 8 units to the right. Click hides the game-over menu.
 * It then hides the pause menu when the current level is 0, or the level menu otherwise, and opens
 * survival level 0.
 */
using UnityEngine;

public class GameOverSurvival : BoxButton 
{
	private const string FIRST_SPRITE_NAME = "endless_button";
	private const string SECOND_SPRITE_NAME = "endless_button_pushed";
	
	public static GameOverSurvival Instance
	{
		get;
		private set;
	}
	
	private exSprite sprite;
	private exSprite[] sprites;
	
	private ButtonAnimation anim;
	
	private Interpolator inter;
	private Vector3 normalPos;
	
	private void Awake()
	{
		Instance = this;
		
		this.sprite = GetComponent<exSprite>();
		// Collected once in Awake, so child sprites added later are not toggled by Show or Hide.
		this.sprites = GetComponentsInChildren<exSprite>();
		
		this.anim = GetComponentInChildren<ButtonAnimation>();
		
		this.inter 		= GetComponent<Interpolator>();
		this.normalPos 	= transform.localPosition;
		
		Hide();
	}
	
	public void Show()
	{	
		BoxButtonListener.GetInstance().AddButton(this, 1);
		
		foreach (exSprite sprite in sprites)
		{
			sprite.enabled = true;
			sprite.renderer.enabled = true;
		}
		anim.Animate = true;
		// Resets the unpushed sprite and unit scale, so a button hidden mid-press comes back
		// looking normal.
		Out();
		
		inter.SetTo(normalPos);
		transform.localPosition = normalPos + new Vector3(8f, 0f, 0f);
		inter.SetFrom(transform.localPosition);
		inter.SetState(InterpolationState.ShowUp);
		inter.Play();
	}
	
	public void Hide()
	{
		// Awake calls Hide, and the listener may not exist yet at that point, so it is checked for
		// null.
		BoxButtonListener listener = BoxButtonListener.GetInstance();
		
		if (listener != null)
		{
			listener.RemoveButton(this);
		}
		
		foreach (exSprite sprite in sprites)
		{
			sprite.enabled = false;
			sprite.renderer.enabled = false;
		}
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
		
		if (LevelControl.Instance.currentLevel == 0)
		{
			InGamePauseMenu.GetInstance().HideMenu();
		}else
		{
			LevelInGameMenu.GetInstance().HideMenu();	
		}
		
		LevelLoader.Instance.OpenLevel(Constants.LevelPack.SURVIVAL, 0);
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
