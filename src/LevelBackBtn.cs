/*
 * Back button on the level-select screen that loads the main menu scene when clicked. Start shows
 * it and pins it near the top-left corner of the UI camera, and Show registers it for input and
 * sizes its hit box from the sprite.
 */
using UnityEngine;

public class LevelBackBtn : BoxButton
{
	[SerializeField]
	private Camera CameraUI;
			
	public override void Click()
	{
		Out();
		MainMenuStats.SceneToLoad = LoadingScene.MainMenu;
		Application.LoadLevel(LoadingScene.MainMenu.ToString());
	}
	
    
	
	public void SetScale(float scale)
	{
	}
	
	public void SetBadgeValue(float f)
	{
	}

	
	public override void Down()
	{
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Out()
	{
		transform.localScale = Vector3.one;
	}
	
	void Start()
	{
		Show();		
		// An orthographic size is half the view height, so ch and cw are half-extents and the
		// button sits 1.1 units in from the left and top edges; for example size 5 and aspect 1.5
		// give cw 7.5 and a position of (cPos.x - 6.4, cPos.y + 3.9).
		float ch = CameraUI.orthographicSize;
		float cw = ch * CameraUI.aspect;
		Vector3 cPos = CameraUI.transform.position;
		Vector3 pos = transform.position;
		pos.x = cPos.x - cw + 1.1f;
		pos.y = cPos.y + ch - 1.1f;
		transform.position = new Vector3(pos.x, pos.y, transform.position.z);
	}
	
	public void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 1);
		foreach(exSpriteBase s in GetComponentsInChildren<exSpriteBase>()){
			s.enabled =true;
		}
		exSprite sprite = GetComponent<exSprite>();
        // The hit box is the sprite size times its scale, and both offsets are set to minus half
        // of that size.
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
}
