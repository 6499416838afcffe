/*
 * Drives one level-select statue button. Awake caches the statue sprite; Start then shows the
 * child sprites, sizes the hit box, and registers with BoxButtonListener only if the saved
 * "playinglevel" progress allows it. For normal levels it then picks statue and star sprites from
 * the saved star count and prints the level Id. The survival level instead gets a locked or
 * unlocked statue. Click hands the level Id to LevelControl and asks it to show that level's info.
 */
using UnityEngine;

public class LevelSelected : BoxButton {
	private const string STATUEJIN_SPRITE = "statue_jin";
	private const string STATUEYIN_SPRITE = "statue_yin";
	private const string STATUETONG_SPRITE = "statue_tong";
	private const string STATUESTONE_SPRITE = "statue_stone";
	
	private const string STARJIN_SPRITE = "star_jin";
	private const string STARYIN_SPRITE = "star_yin";
	private const string STARTONG_SPRITE = "star_tong";
	
	/// <summary>
	/// SetState indexes entries 0 to 2, so this array needs at least three sprites.
	/// </summary>
	public exSprite[] stars;
	public exSpriteFont  id;
	private exSprite sprite;
	
	public void Show(){
		foreach(exSpriteBase span in GetComponentsInChildren<exSpriteBase>()){
			span.enabled = true;
		}
		// The hit box is the scaled sprite size, centred on the object by the negative half
		// offsets. For example, a sprite width of 2 at scale 1.5 gives width 3 and offset_x -1.5.
		width =   width  = sprite.width * sprite.scale.x;
        offset_x = width / -2;
        height = offset_y = sprite.height * sprite.scale.y;
        offset_y = height / -2;
	}
	public void Hide(){
		BoxButtonListener.GetInstance().RemoveButton(this);
		foreach(exSpriteBase span in GetComponentsInChildren<exSpriteBase>()){
			span.enabled = false;
		}
	}
	
	public override void Click(){
		Out();
		// currentLevel is set before ShowInfo is called, so the info panel is shown after the
		// clicked Id has been stored.
		LevelControl.Instance.currentLevel = GetComponent<LevelStruct>().Id;
		LevelControl.Instance.ShowInfo();
	}
	
	public void SetScale(float scale){
		
	}
	
	public void SetBadgeValue(float f){
		
	}

	public override void Down(){
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Out() {
		transform.localScale = Vector3.one;
	}
	
	void Start(){
		// The value is -1 when nothing has been saved yet, meaning no level has been played.
		int playinglevel = PlayerPrefsWrapper.GetInt("playinglevel", -1);
		
		
		Show();
		SetButtonListener();
		// The survival level shows no stars or number, and its statue looks unlocked only when the
		// saved playinglevel equals the survival constant.
		if(GetComponent<LevelStruct>().Id != Constants.LEVEL_SURVIVAL){
			SetState();
			SetId();
		}else{
			if(playinglevel == Constants.LEVEL_SURVIVAL){
				sprite.SetSprite(sprite.atlas,sprite.atlas.GetIndexByName("statueSurvivalUnlock"),false);
			}else{
				sprite.SetSprite(sprite.atlas,sprite.atlas.GetIndexByName("statueSurvivalLock"),false);
			}
		}
		
	}
	
	void Awake(){
		// Awake runs before Start, so the sprite is cached before Show reads its size.
		sprite = GetComponent<exSprite>();
	}
	
	/// <summary>
	/// Registers the button only for reachable levels. With no progress (-1), only level 1 is
	/// registered. If the saved level is survival or equals the level count, every button is
	/// registered. Otherwise levels up to the saved one are registered, plus the next one. For
	/// example, saved 3 registers levels 1 to 4.
	/// </summary>
	public void SetButtonListener(){
		int playinglevel = PlayerPrefsWrapper.GetInt("playinglevel", -1);
		if(playinglevel == -1){
			if(GetComponent<LevelStruct>().Id == 1){
				BoxButtonListener.GetInstance().AddButton(this);
			}
		}else{
			if(playinglevel == Constants.LEVEL_SURVIVAL || playinglevel == LevelControl.Instance.Levels.Length){
				BoxButtonListener.GetInstance().AddButton(this);
				return ;
			}
			if(GetComponent<LevelStruct>().Id <= playinglevel && GetComponent<LevelStruct>().Id != Constants.LEVEL_SURVIVAL){
				BoxButtonListener.GetInstance().AddButton(this);
			}else{
				if(GetComponent<LevelStruct>().Id == playinglevel + 1){
					BoxButtonListener.GetInstance().AddButton(this);
				}
			}
		}
		
	}
	
	/// <summary>
	/// With 3 stars the statue uses the STATUEJIN sprite and all stars show. With 2 or 1, the first
	/// that many stars show in the matching sprite and the rest hide. Any other value, including 0,
	/// gives the stone statue and no stars.
	/// </summary>
	public void SetState(){
		int i = GetComponent<LevelStruct>().GotStars;
		if(i == 3){
			sprite.SetSprite(sprite.atlas,sprite.atlas.GetIndexByName(STATUEJIN_SPRITE),false);
			for(int n = 0;n<3;n++){
				exSprite a = stars[n];
				stars[n].SetSprite(a.atlas,a.atlas.GetIndexByName(STARJIN_SPRITE),false);
				stars[n].enabled = true;
			}
		}else if(i == 2){
			sprite.SetSprite(sprite.atlas,sprite.atlas.GetIndexByName(STATUEYIN_SPRITE),false);
			for(int m = 0;m<3;m++){
				if(m<i){
					exSprite a = stars[m];
					stars[m].SetSprite(a.atlas,a.atlas.GetIndexByName(STARYIN_SPRITE),false);
					stars[m].enabled = true;
				}else{
					stars[m].enabled = false;
				}
			}
		}else if(i == 1){
			sprite.SetSprite(sprite.atlas,sprite.atlas.GetIndexByName(STATUETONG_SPRITE),false);
			for(int l = 0;l<3; l++){
				if(l<i){
					exSprite a = stars[l];
					stars[l].SetSprite(a.atlas,a.atlas.GetIndexByName(STARTONG_SPRITE),false);
					stars[l].enabled = true;
				}else{
					stars[l].enabled = false;
				}
			}
		}else{
			sprite.SetSprite(sprite.atlas,sprite.atlas.GetIndexByName(STATUESTONE_SPRITE),false);
			for(int l = 0;l<3; l++){
					stars[l].enabled = false;
			}
		}
	}
	
	public void SetId(){
		id.text = GetComponent<LevelStruct>().Id.ToString();
	}
}
