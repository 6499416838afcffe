/*
 * Button that opens the endless level's info panel by setting LevelControl's currentLevel to 0. At
 * start it is shown only when the stored last played level is 0. Show also sizes its hit box from
 * the sprite's scaled dimensions.
 */
using UnityEngine;

public class LevelHighScoreButton : BoxButton
{
	private exSprite sprite;
	
	public LevelHighScoreButton(){}

	public override void Click()
	{
		Out();
		// 0 makes ShowInfo fill the panel from the survival entry instead of from Levels.
		LevelControl.Instance.currentLevel = 0;
		LevelControl.Instance.ShowInfo();
	}
	
	public override void Down()
	{
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Out()
	{
		transform.localScale = Vector3.one;
	}
	
	public void Show(){
		
		foreach(exSpriteBase s in GetComponentsInChildren<exSpriteBase>()){
			s.enabled =true;
		}
		BoxButtonListener.GetInstance().AddButton(this, 0);
		sprite = GetComponent<exSprite>();
        width = sprite.width * sprite.scale.x;
        height = sprite.height * sprite.scale.y;
        offset_x = -(width) / 2.0f;
        offset_y = -(height) / 2.0f;
	}
    public void Hide()
	{
		BoxButtonListener.GetInstance().RemoveButton(this);
		foreach(exSpriteBase s in GetComponentsInChildren<exSpriteBase>()){
			s.enabled =false;
		}
	}
	
	void Start()
	{
		if (PlayerPrefsWrapper.GetInt("playinglevel", -1) == 0) {
			Show();
		}else
		{
			Hide();
		}
	}
}
