/*
 * Shows the game-over message panel, either at once or after a delay. Show with a positive delay
 * only stores the text; Update then counts fixedDeltaTime and calls Show again with no delay. The
 * immediate path enables the sprites, sets the text, drops the panel in from 12 units above and,
 * in missions, writes a level heading. When the slide-up ends, InterpolationEnd hands control back
 * to the first wing.
 */
using UnityEngine;

public class GameOverToolTip : MonoBehaviour, IInterpolationListener
{	
	[SerializeField]
	private exSpriteFont font;
	[SerializeField]
	private exSpriteFont headText;
	
	private Interpolator inter;
	private Vector3 normalPos;
	
	private static GameOverToolTip instance;
	public static GameOverToolTip Instance
	{
		get
		{
			return instance;
		}
	}
	
	private SheepWingsTooltip[] wings;
	
	private float time;
	private float delay;
	
	private bool needDelay = false;
	
	private string text;
	
	private void Awake()
	{
		instance = this;
		
		inter 		= GetComponent<Interpolator>();
		inter.SetListener(this);
		normalPos 	= transform.localPosition;
		
		wings = GetComponentsInChildren<SheepWingsTooltip>();
		foreach(SheepWingsTooltip wing in wings)
		{
			wing.NeedTooltipControl = false;
		}
		
		// Awake hides the whole game-over menu through GameOverMenu.Hide, so it starts hidden.
		GameOverMenu.Hide();
	}
	
	private void Update()
	{
		if (needDelay)
		{
			time += Time.fixedDeltaTime;
			if (time >= delay)
			{
				// Show(text) passes a delay of 0, which clears needDelay, so this call fires only
				// once per delayed Show.
				Show(text);
			}
		}
	}
	
	public void Show(string text, float delay = 0)
	{
		this.delay = delay;
		this.text = text;
		
		needDelay = delay > 0;
		
		if (needDelay)
		{
			time = 0;
			return;
		}
		
		foreach(exSprite exsprite in transform.GetComponentsInChildren<exSprite>())
		{
			exsprite.enabled = true;
		}
		font.enabled = true;
		
		font.text = this.text;
		
		wings[0].NeedTooltipControl = false;
		
		inter.SetTo(normalPos);
		transform.localPosition = normalPos + new Vector3(0f, 12f, 0f);
		inter.SetFrom(transform.localPosition);
		inter.SetState(InterpolationState.ShowUp);
		inter.Play();
		
		if(LevelController.IsMission)
		{
			headText.enabled = true;
			int levelPackIndex = -1;
			int currentLevelIndex = -1;
			LevelController.GetLevelPackLevel(out levelPackIndex, out currentLevelIndex);
			
			if(levelPackIndex >= 0 && currentLevelIndex >= 0)
			{
				// The pack index is shown as is and the level index one-based, e.g. pack 2 with
				// index 0 gives "Level 2-1".
				headText.text = "Level " + levelPackIndex + "-" + (currentLevelIndex + 1).ToString();
			}
			else
			{
				headText.text = string.Empty;
			}
			
			headText.ForceUpdateMesh(headText.GetComponent<MeshFilter>().sharedMesh);
		}
		else
		{
			headText.enabled = false;
		}
	}
	
	public void Hide()
	{
		foreach(exSprite exsprite in transform.GetComponentsInChildren<exSprite>())
		{
			exsprite.enabled = false;
		}
		headText.enabled = font.enabled = false;
		
		needDelay = false;
	}
	
	public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
	{
		if (state == InterpolationState.ShowUp)
		{
			wings[0].NeedTooltipControl = true;
		}
	}
}
