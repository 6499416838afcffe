/*
 * Level-pack button for survival mode: it is always unlocked, shows the survival pack progress as
 * a record, and on click opens level 0 when its pack is SURVIVAL. Awake sizes it from the UI
 * camera through SetScale and then hides it. Show registers it with BoxButtonListener and sets
 * sprite visibility. Down and Out work as a pair: Down shrinks the medallion and moves the button
 * 1 unit toward -z, and Out restores the scale and moves it back.
 */
using UnityEngine;

/// <summary>
/// Бокс-кнопка для окна выбора уровня на экране уровней 
/// предназначенная для отображения конкретного набора уровней (LevelPack)
/// </summary>
public class SurvivalButton : LevelPackButton {

	[SerializeField]
	private exSprite bigHole;
	
	[SerializeField]
	private Transform medallion;
	
	[SerializeField]
	private Transform record;
	[SerializeField]
	private exSpriteFont recordText;


	private const int ANIMATION_LENGTH = 15;
	
    private const int CANVAS_WIDTH = 262;
    private const int CANVAS_HEIGTH = 260;
	
	public override float Heigth
	{
        get
        {
            // Size is the big hole sprite's size times its current scale.
            return bigHole.height * bigHole.scale.y;
        }
	}
	public override float Width
	{
        get
        {
            return bigHole.width * bigHole.scale.x;
        }
	}
	#region	SETUP
	/// <summary>
	/// Установка набора уровней, из которого демонстрируются уровни на кнопке
	/// </summary>
	/// <param name="id">Тип набора</param>
	public override void SetLevelPack(Constants.LevelPack id)
	{
		levelPack = id;
		
		unlocked = true;
        SetActive(true);
    }
	#endregion
	
	#region	DISPLAY
	
	public override void Show()
	{
		Show(true);
	}

	/// <summary>
	/// Both Show() and AnimateOpened pass true, which forces unlocked on.
	/// </summary>
	public void Show(bool needUnlockCheck = true)
	{
		BoxButtonListener.GetInstance().AddButton(this);

		if(needUnlockCheck)
		{
			unlocked = true;
		}
		
		// GetComponentsInChildren also returns this object's own sprite, so the next statement
		// overrides the loop for it, showing it only when locked.
		foreach(exSpriteBase sprite in GetComponentsInChildren<exSpriteBase>())
		{
			sprite.renderer.enabled = 
			sprite.enabled = unlocked;
		}
		sprite.renderer.enabled = 
		sprite.enabled = !unlocked;
		


		// The record shows the survival pack progress from LevelLoader.
		recordText.text = LevelLoader.Instance
            .GetLevelPackProgress(Constants.LevelPack.SURVIVAL).ToString();
		recordText.ForceUpdateMesh ( recordText.GetComponent<MeshFilter>().sharedMesh );


	}
	
	public override void Hide()
	{
		BoxButtonListener.GetInstance().RemoveButton(this);
		foreach(exSpriteBase sprite in GetComponentsInChildren<exSpriteBase>())
		{
			sprite.renderer.enabled = sprite.enabled = false;
		}
	}
	
	public override void AnimateOpened()
	{
		Show(true);
	}
	#endregion
	#region SET ACTIVATION
	/// <summary>
	/// Установка состояния активности бокс-кнопки
	/// </summary>
	public override void SetActive(bool actived = true)
	{

		unlocked = true;

	}
	#endregion
	
	#region	BUTTON
	public override void Down()
	{
		// Shrinks x and y to 10/11, about 0.909, keeping z at 1.
		Vector3 scl = Vector3.one * 10/11f;
        scl.z = 1;
		medallion.localScale = scl;

        // Out subtracts the same -1, and Click calls Out, so a press followed by a click or an out
        // returns the button to its depth.
        transform.localPosition += new Vector3(0, 0, -1);
		needSound = unlocked;
	}
	
	public override void Click()
	{
        Out();

		if (unlocked)
		{

		}
		else
		{
			SoundsPlayer.Instance.PlayClip(
                UISourcesStorage.Instance.AudioSourceClick, 
                SoundsManager.Instance.GetRandomClipFromFolder(WRONG_SOUND),
                QueueType.NotEnqueueForce
            );
		}


        // The survival level opens whether or not the button is unlocked; a locked press only adds
        // the wrong sound.
        if (levelPack == Constants.LevelPack.SURVIVAL)
		{
            LevelLoader.Instance.OpenLevel(levelPack, 0);
			
			return;
		}
		
	}
	
	public override void Out()
	{
		medallion.localScale = Vector3.one;

        transform.localPosition -= new Vector3(0, 0, -1);
	}
	#endregion
	
	
	
	protected override void SetScale(float scale)
	{
		defaultScale = scale;
		Vector2 scaleV = new Vector2(scale, scale);
		foreach(exSprite sprite in GetComponentsInChildren<exSprite>())
		{
			sprite.scale = scaleV;
		}



		foreach(exSprite sprite in record.GetComponentsInChildren<exSprite>())
		{
			sprite.scale = new Vector2(defaultScale, defaultScale) * ANIMATION_TIME;
			sprite.ForceUpdateMesh ( sprite.GetComponent<MeshFilter>().sharedMesh );
		
		}
		
		foreach(exSpriteFont spriteFont in record.GetComponentsInChildren<exSpriteFont>())
		{
			spriteFont.scale = new Vector2(defaultScale, defaultScale) * ANIMATION_TIME;
			spriteFont.ForceUpdateMesh ( spriteFont.GetComponent<MeshFilter>().sharedMesh );
		
		}		

		Vector3 pos = record.localPosition;

		// The record sits 22% of the canvas width right and 44% of its height down, scaled; at
		// scale 1 that is x 57.64 and y -114.4.
		pos.x = CANVAS_WIDTH * scale * 0.22f;
		pos.y = CANVAS_HEIGTH * scale * (0.44f ) * -1;
		record.localPosition = pos;

		
		
		// Hit size follows the big hole sprite, centred by half offsets.
		offset_x = (width = Width) / -2f;
		
		offset_y = (height = Heigth) / -2f;
	}
	
	private void Update()
	{

	}
	
	private void Awake()
	{
		sprite = GetComponent<exSprite>();
		
		Camera cam = GameObject.FindGameObjectWithTag("UI_Camera").camera;
		float camHeight = cam.orthographicSize * 2;
		// Scale is the view height divided by 936; for example, orthographic size 4.68 gives
		// height 9.36 and scale 0.01.
		float newScale = camHeight / 936;
		SetScale(newScale);
		// The button starts hidden and unregistered until Show is called.
		Hide();
	}
}
