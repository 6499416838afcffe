/*
 * Next-level button on the game-over screen. It slides in from the right when shown and swaps to a
 * pushed sprite when pressed. On click it advances to the next survival level, or wraps back to
 * level 0, then restarts the level. Awake computes the resting position and starts the button
 * hidden.
 */
using UnityEngine;

public class LevelNextButton : BoxButton
{
	private static LevelNextButton instance;
	
	private exSprite sprite;
	
	[SerializeField] private exSprite plate;
	private exSprite[] sprites;
	
	private ButtonAnimation anim;
	
	private Interpolator inter;
	
	private Vector3 normalPos;
	
	private const string FIRST_SPRITE_NAME = "gameover_next_lvl";
	private const string SECOND_SPRITE_NAME = "gameover_next_lvl_pushed";
	
	public bool isNextLevel = false;
	
	public static LevelNextButton GetInstance()
	{
		return instance;
	}
	
	void Awake()
	{
		instance = this;
		
		sprite = GetComponent<exSprite>();
		sprites = GetComponentsInChildren<exSprite>();
		anim = GetComponentInChildren<ButtonAnimation>();
		inter = GetComponent<Interpolator>();
		
		normalPos = transform.localPosition;
		float maximum_x=0;
		Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) {
			// maximum_x starts at 0, so renderer centres left of the origin never lower it.
			maximum_x = Mathf.Max(maximum_x, r.bounds.center.x);
		}
		// The button rests halfway between the camera width value and the rightmost renderer
		// centre; a width of 8 and a maximum centre of 2 give x = 5.
		this.normalPos.x = (UIComponentCamera.cameraWidth + maximum_x) * 0.5f;
        this.normalPos.y = -2.75f;
		
		Hide();
	}
	
	public void Show(bool shiny = true)
	{
		BoxButtonListener.GetInstance().AddButton(this, 1);
		
		sprite.enabled = true;
        plate.enabled = true;
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME), false);
		sprite.scale = new Vector2(0.008f, 0.008f);
		
		anim.Animate = shiny;
		
		inter.SetTo(normalPos);
		// Starts 10 units right of its resting position and slides left into place.
		transform.localPosition = normalPos + new Vector3(10, 0, 0);
        transform.localScale = Vector3.one * 1.5f;
		inter.SetFrom(transform.localPosition);
		inter.SetState(InterpolationState.ShowUp);
		inter.Play();
	}
	
	public void Hide()
	{
		BoxButtonListener listener = BoxButtonListener.GetInstance();
		if(listener != null)
			listener.RemoveButton(this);
		
		sprite.enabled = false;
        plate.enabled = false;
		
		anim.Animate = false;
	}
	
	public override void Down()
	{
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(SECOND_SPRITE_NAME), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        // Pressed scale is 1.5 × 1.1 = 1.65.
        transform.localScale = Vector3.one * 1.5f * 1.1f;
	}
	
	public override void Click ()
	{
        isNextLevel = true;
		Out();
        RSManager.Hide();
        if (LevelControl.Instance.currentLevel != 0 && LevelControl.Instance.currentLevel < LevelControl.Instance.Levels.Length)
        {
            // Post-increment: level holds the old index while currentLevel moves on, so finishing
            // level 4 opens level 5.
            int level = LevelControl.Instance.currentLevel++;
            bool isBought = false;
            int value = FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().CurrentUpgradeIndex;
            if (value > 0)
            {
                isBought = true;
            }
            // After level 4, if the QuickStart upgrade index is still 0, it is set to 1 and
            // reported through BuyBull before the next level loads.
            if (level == 4 && !isBought)
            {
                FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().SetUpgrade(1);
                Connect.instance.BuyBull("1002", "0", "1", "1");
                PlayerPrefsWrapper.SetInt("FM_QuickStart_ExecuteForUpgrade", 0);
            }
            LevelLoader.Instance.OpenLevelInGame(Constants.LevelPack.SURVIVAL, LevelControl.Instance.currentLevel);
            LevelController.Instance.RestartLevel();
        }
        else
        {
            // At level 0, or when the current level is past the last one, play wraps back to level
            // 0.
            LevelControl.Instance.currentLevel = 0;
            LevelLoader.Instance.OpenLevelInGame(Constants.LevelPack.SURVIVAL, 0);
            LevelController.Instance.RestartLevel();
        }
	}
	
	public override void Out()
	{
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        transform.localScale = Vector3.one * 1;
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
