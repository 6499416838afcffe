/*
 * Draws the level-pack card on the level picker. Show places the card at 50% across and 80% up the
 * picker camera's view, sets the art, number and arrows through SetLevelPack, and writes the
 * progress text at a pack-specific offset. SetScale resizes the card, arrows and labels, then
 * places the shadow, legs and number from the border's scaled size. SetScale calls Awake itself
 * when the sprite is still unset, so it works even before Unity has woken the object.
 */
using UnityEngine;

public class LevelPackSprite : MonoBehaviour
{
	private const string SURVIVAL_NAME		= "survival_lvl_pack";
	private const string RUNNER_NAME		= "runner_lvl_pack";
	private const string BARRIER_NAME		= "barrier_lvl_pack";
	private const string SHEEP_NAME			= "sheep_lvl_pack";
	private const string POWERLIFTER_NAME	= "powerlifter_lvl_pack";
	private const string ROPERS_NAME			= "sheeppullers_lvl_pack";
	private const string BULLMAN_NAME		= "cowthrower_lvl_pack_new";
	private const string HERMES_NAME		= "germes_lvl_pack";
	
	[SerializeField]
	private NextLevelPackButton leftButton;
	[SerializeField]
	private NextLevelPackButton rightButton;
	[SerializeField]
	private exSpriteFont progressText;
	[SerializeField]
	private exSprite shadow;
    [SerializeField]
    private Transform[] legs;

    [SerializeField]
    private exSpriteFont numberText;
    [SerializeField]
    private exSprite numberPlank;

	private exSprite sprite;
	
	/// <summary>
	/// First child, whose exSprite size gives the Width and Heigth used for every layout offset.
	/// </summary>
	private Transform border;
	
	private Constants.LevelPack levelPack;
	
	public float Heigth
	{
		get
		{
			// Scaled size, e.g. a border 200 high at scale 0.5 gives 100.
			return border.GetComponent<exSprite>().height * border.GetComponent<exSprite>().scale.y;
		}
	}
	
	
	public float Width
	{
		get
		{
			return border.GetComponent<exSprite>().width * border.GetComponent<exSprite>().scale.x;
		}
	}
    
	public void SetScale(float scale)
	{
		if (sprite == null) Awake();
		
		foreach(exSprite exsprite in transform.GetComponentsInChildren<exSprite>())
		{
			exsprite.scale = new Vector2(scale, scale);
		}
		
		rightButton.SetScale(scale);
		leftButton.SetScale(scale);
		
		// Labels use fractions of the card scale: progress 0.3, number 0.25; the shadow uses 2.
		progressText.scale = new Vector2(scale, scale) * 0.3f;
		

		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		border.GetComponent<exSprite>().ForceUpdateMesh(border.GetComponent<MeshFilter>().sharedMesh);
		progressText.ForceUpdateMesh(progressText.transform.GetComponent<MeshFilter>().sharedMesh);
		
		shadow.scale = new Vector2(scale, scale) * 2f;
		// The shadow sits right of and below centre: for a 10 by 8 card it goes to (5.5, -2, 0.6).
		shadow.transform.localPosition = new Vector3(Width * 0.55f, Heigth * (-0.25f), 0.6f); 
		
		foreach (Transform t in legs)
		{
			t.localPosition = new Vector3(0f, Heigth * (-0.05f), 0.1f);
		}
        
		// -----  NUMBER PLANK  -----
		numberText.scale = new Vector2(scale, scale) * 0.25f;
		// The number label goes to the upper right, e.g. (3.8, 2.96) on a 10 by 8 card.
		numberText.transform.localPosition = new Vector3(Width * 0.38f, Heigth * 0.37f, - 0.6f);
		numberPlank.ForceUpdateMesh(numberPlank.transform.GetComponent<MeshFilter>().sharedMesh);
        numberText.ForceUpdateMesh(numberText.transform.GetComponent<MeshFilter>().sharedMesh);
	}
	
	public void Show()
	{
		Hide();
		
		foreach(exSprite exsprite in transform.GetComponentsInChildren<exSprite>())
		{
			exsprite.enabled = true;
		}
        numberText.enabled = progressText.enabled = true;
		
		Vector3 pos = LevelPickerScreen.Instance.CurrentCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.8f, 0f));
		// Keeps the card's own depth, so only x and y follow the viewport point.
		pos.z = transform.position.z;
		transform.position = pos;
		
		SetLevelPack(LevelPickerScreen.Instance.LevelPack);
		if (levelPack != Constants.LevelPack.SURVIVAL)
		{
			// Survival shows its progress with an "m" suffix and no total; other packs show
			// progress/size.
			progressText.text = LevelLoader.Instance.GetLevelPackProgress(levelPack) + "/" + LevelLoader.Instance.GetLevelPackSize(levelPack);
		}
		else
		{
			progressText.text = LevelLoader.Instance.GetLevelPackProgress(levelPack) + "m";
		}
		progressText.ForceUpdateMesh(progressText.transform.GetComponent<MeshFilter>().sharedMesh);
		
		// The offsets come from the border's current scaled size; any pack not listed puts the
		// text at the card centre.
		switch(levelPack)
		{
			case Constants.LevelPack.RUNNER:
			case Constants.LevelPack.BARRIER:
			case Constants.LevelPack.SHEEP:
            case Constants.LevelPack.BULLMAN:
            case Constants.LevelPack.HERMES:
				pos = new Vector3(Width * 0.3f, Heigth * (-0.3f));
			break;
				
			case Constants.LevelPack.POWERLIFTER:
			case Constants.LevelPack.ROPERS:
				pos = new Vector3(0, Heigth * 0.3f);
			break;
			
			case Constants.LevelPack.SURVIVAL:
				pos = new Vector3(Width * 0.25f, Heigth * 0.3f);
			break;
			
			default:
				pos = Vector3.zero;
				break;
		}
		
		// Keeps the label's previous z so its draw depth does not change.
		pos.z = progressText.transform.localPosition.z;
		progressText.transform.localPosition = pos;
	}
	
	public void Hide()
	{
		foreach(exSprite exsprite in transform.GetComponentsInChildren<exSprite>())
		{
			exsprite.enabled = false;
		}
        numberText.enabled = progressText.enabled = false;
		
		HideButtons();
	}
	
	public void SetLevelPack(Constants.LevelPack id)
	{
		HideButtons();
		
		levelPack = id;
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(LevelPackName(id)), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		border.GetComponent<exSprite>().ForceUpdateMesh(border.GetComponent<MeshFilter>().sharedMesh);
		
		// Survival gets no arrows, and numberText is left unchanged.
		if (levelPack == Constants.LevelPack.SURVIVAL)
		{
			return;
		}
		
		if (levelPack != Constants.LevelPack.RUNNER) leftButton.Show();
        // The right arrow needs the next enum value's pack to be open, so pack ids must be
        // consecutive, with Hermes treated as the last.
        if (levelPack != Constants.LevelPack.HERMES && LevelLoader.Instance.LevelPackOpened((Constants.LevelPack)((int)levelPack + 1))) rightButton.Show();
        
		
		// The label text comes from LevelPackButton.RomeByInt applied to the pack's integer value.
		numberText.text = LevelPackButton.RomeByInt((int) id);
        numberText.ForceUpdateMesh(numberText.transform.GetComponent<MeshFilter>().sharedMesh);
	}
	
	protected void HideButtons()
	{
		rightButton.Hide();
		leftButton.Hide();
	}
	
	protected string LevelPackName(Constants.LevelPack id)
	{
		switch (id)
		{
			case Constants.LevelPack.SURVIVAL:
				return SURVIVAL_NAME;
				
			case Constants.LevelPack.RUNNER:
				return RUNNER_NAME;
				
			case Constants.LevelPack.BARRIER:
				return BARRIER_NAME;
				
			case Constants.LevelPack.SHEEP:
				return SHEEP_NAME;
				
			case Constants.LevelPack.POWERLIFTER:
				return POWERLIFTER_NAME;
			
			case Constants.LevelPack.ROPERS:
				return ROPERS_NAME;
			
			case Constants.LevelPack.BULLMAN:
				return BULLMAN_NAME;

            case Constants.LevelPack.HERMES:
				return HERMES_NAME;
		}
		
		// An unlisted id gives an empty name, which is still passed to the atlas lookup.
		return string.Empty;
	}
	
	
	private void Awake()
	{
		this.sprite = transform.GetComponent<exSprite>();
		
		this.border = transform.GetChild(0);
	}
}
