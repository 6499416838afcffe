/*
 * Shows the star count that opens the Hermes pack on the level picker. Show hides everything and
 * returns early for the survival and Hermes packs. Otherwise it shows the star count LevelLoader
 * reports for the current pack out of 7, using the opened sprite at 7 or more. SetScale resizes
 * every child sprite, and the text at half that scale, then rebuilds the meshes.
 */
using UnityEngine;

public class HermesSprite : MonoBehaviour 
{
	private const string LOCKED_NAME	= "lvl_grm";
	private const string OPENED_NAME	= "lvl_grm_opened";
	
	public static HermesSprite Instance
	{
		get;
		private set;
	}
	
	[SerializeField]
	private exSpriteFont text;
	
	private exSprite sprite;
	
	
	private void Awake()
	{
		Instance = this;
		
		this.sprite = GetComponent<exSprite>();
		Hide();
	}
	
	public void Show()
	{
		Hide();
		if (LevelPickerScreen.Instance.LevelPack == Constants.LevelPack.SURVIVAL ||
			LevelPickerScreen.Instance.LevelPack == Constants.LevelPack.HERMES)
            return;
		
		text.enabled = true;
		
		int stars = LevelLoader.Instance.GetMaxStarsCount(LevelPickerScreen.Instance.LevelPack);
		// Example: 5 stars shows "5/7" with the locked sprite; 7 or more picks the opened one.
		text.text = stars + "/" + 7;
		text.ForceUpdateMesh(text.GetComponent<MeshFilter>().sharedMesh);
		
       sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(stars >= 7 ? OPENED_NAME : LOCKED_NAME), false);
		
		foreach(exSprite exsprite in GetComponentsInChildren<exSprite>())
		{
			exsprite.enabled = true;
			exsprite.ForceUpdateMesh(exsprite.GetComponent<MeshFilter>().sharedMesh);
		}
	}
	
	public void Hide()
	{
		foreach(exSprite exsprite in GetComponentsInChildren<exSprite>())
		{
			exsprite.enabled = false;
		}
		
		text.enabled = false;
	}
	
	public void SetScale(float scale)
	{
		Vector2 vScale = new Vector2(scale, scale);
		foreach(exSprite exsprite in GetComponentsInChildren<exSprite>())
		{
			exsprite.scale = vScale;
		}
		
		text.scale = vScale * 0.5f;

		UpdateMesh();	
	}
	
	private void UpdateMesh()
	{
		foreach(exSprite exsprite in GetComponentsInChildren<exSprite>())
		{
			exsprite.ForceUpdateMesh(exsprite.GetComponent<MeshFilter>().sharedMesh);
		}
		text.ForceUpdateMesh(text.GetComponent<MeshFilter>().sharedMesh);
	}
}
