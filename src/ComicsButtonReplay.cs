/*
 * A toggle button that fans out one ComicsButtonIndex per comic to its left and folds them back.
 * Show registers it with BoxButtonListener and places it relative to the first camera. It creates
 * the index buttons once and gives each a start and a target position. Click then alternates
 * between showing the fan and PushOut, while Out collapses an open fan or restores the idle look.
 * The expanded flag decides what Click and Out do and blocks Show while open. Show must run before
 * Click, before Out on an expanded button, and before Hide, since those walk
 * comicsButtonIndexArray.
 */
using UnityEngine;

public class ComicsButtonReplay : BoxButton
{

	/// <summary>
	/// Spacing between fanned index buttons along x; it is negative, so they spread to the left of
	/// this button.
	/// </summary>
	const float DISTANCE = -1.6f;
	const float Z_OFFSET_INDEX_BUT = 0.02f;
	const float Z_OFFSET = 20f;

    [SerializeField]
	private ComicsButtonIndex comicsButtonIndexPref;
	
	[SerializeField]
	private exSprite sprite;
	
	private Interpolator movieInterpolator;
	
	private ComicsButtonIndex[] comicsButtonIndexArray;
	
	private int spriteDefoultIdx;
	
    private Transform spriteShadow;
    private Vector3 spriteShadowPosInit;
	
	private bool expanded = false;

	private void Awake()
	{
		// Moves the hit box back by half its size on each axis, which centres it if the offsets
		// started at zero.
		this.offset_x -= width * 0.5f;
		this.offset_y -= height * 0.5f;
		// Remembers the idle sprite index so PushOut and Out can restore it after the pushed
		// sprite.
		this.spriteDefoultIdx = sprite.index;
        spriteShadow = transform.FindChild("Shadow");
        spriteShadowPosInit = spriteShadow.localPosition;

		movieInterpolator = sprite.GetComponent<Interpolator>();
		expanded = false;
	}
	

	override public void Down()
	{
		SetMovieSprite(sprite.atlas.GetIndexByName("movie_pushed"));
		
		this.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
	}
	
	override public void Click()
	{
		// A second click on an expanded button collapses it; otherwise every index button is shown
		// and the 1.1 scale from Down is reset.
		if(expanded == true)
			{
				 PushOut();
			}
			else
			{
				    for(int i = 0, n = comicsButtonIndexArray.Length; i < n; i++)
				{
					comicsButtonIndexArray[i].ShowUp();	
				} 
				
			
				movieInterpolator.SetState( InterpolationState.ShowUp);
				movieInterpolator.Play();
				expanded = true;
				
				this.transform.localScale = new Vector3(1f, 1f, 1f);
			}
	}

	override public void Out()
	{
		// Leaving an expanded button collapses the whole fan, not just the pressed look.
		if(expanded == true)
		{
			PushOut();
		}
		else
		{
			SetMovieSprite(spriteDefoultIdx);
			
			this.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}
	
	private void PushOut()
	{
				// Restores the sprite, plays Hide, resets scale, hides every index button and
				// clears expanded, so Click and Show then treat the button as closed.
				SetMovieSprite(spriteDefoultIdx);
				
				movieInterpolator.SetState( InterpolationState.Hide);
				movieInterpolator.Play();
				
				this.transform.localScale = new Vector3(1f, 1f, 1f);
		
		    for(int i = 0, n = comicsButtonIndexArray.Length; i < n; i++)
			{
				comicsButtonIndexArray[i].Hide();	
			       
			}
			
			expanded = false;
	
	}

	public void Show ()
	{
        // Re-showing while expanded is ignored, so the fan stays where it is.
        if (expanded)
        {
            return;
        }
		BoxButtonListener.GetInstance().AddButton(this, 1);
		
		Camera camera = Camera.allCameras[0];
		float height = camera.orthographicSize * 2f;
        float aspect = camera.aspect;
		Vector3 vTopRightLocal = new Vector3(height * 0.5f * aspect, height * 0.5f, 0f);
		
        Vector3 butPos = new Vector3();
		
        butPos.x = height * 0.9f * aspect;
        butPos.y = height * 0.05f * aspect;
		
		butPos.z = Z_OFFSET;
		
		float delt = DISTANCE * Comics.COMICS_QUANTITY;
		
		butPos -= vTopRightLocal;
		
		// Only z survives from the values above, because x and y are overwritten. The offset from
		// the camera is (-delt/2, -5.75, Z_OFFSET); with 5 comics delt is -8 and x is 4.
		butPos.y = -5.75f;
		butPos.x = -delt * 0.5f;

        Transform thisTransform = transform;
        thisTransform.position = camera.transform.position + butPos;
		
		//index buttons create
		if(comicsButtonIndexArray == null || comicsButtonIndexArray.Length == 0)
		{
			// Instances are created once and reused by later Show calls; the array length is fixed
			// by Comics.COMICS_QUANTITY at that time.
			comicsButtonIndexArray = new ComicsButtonIndex[Comics.COMICS_QUANTITY];
	
			for(int i = 0, n = comicsButtonIndexArray.Length; i < n; i++)
			{
				comicsButtonIndexArray[i] = (ComicsButtonIndex)Instantiate(comicsButtonIndexPref);
			}
		}
		
		Vector3 position = thisTransform.position; 
		position.z += Z_OFFSET_INDEX_BUT;
		
		for(int i = 0, n = comicsButtonIndexArray.Length; i < n; i++)
		{
			
			ComicsButtonIndex currentIndex = comicsButtonIndexArray[i];
			Transform tr = currentIndex.transform;
			// Every index starts at this button's x and y, with z stepping 0.05 per index so each
			// sits at its own depth.
			tr.localPosition = new Vector3(position.x, position.y, 0.1f + 0.05f * i + position.z);
			
			currentIndex.SetIndex(i);
			
			// The target x is DISTANCE*(n-i) from this button. With 5 comics, index 0 ends 8 units
			// left and index 4 ends 1.6 units left, each 0.02 further back in z per index.
			currentIndex.SetLerpTo(new Vector3(DISTANCE * (n - i), 0f, Z_OFFSET_INDEX_BUT * (i + 1)) + position);	
			currentIndex.SetLerpFrom(position);
		}
	}
	
	/// <summary>
	/// Collapses the fan, calls ForceHide on every index, unregisters from the listener and
	/// deactivates the whole object tree.
	/// </summary>
	public void Hide()
	{
       PushOut();
        	
		for(int i = 0, n = comicsButtonIndexArray.Length; i < n; i++)
		{
			comicsButtonIndexArray[i].ForceHide();	
		}
		
		BoxButtonListener.GetInstance().RemoveButton(this);
        gameObject.SetActiveRecursively(false);
	}
	
	private void SetMovieSprite(int spriteIndex)
	{
		// Rebuilds the shared mesh after SetSprite so the changed atlas frame shows.
		sprite.SetSprite(sprite.atlas, spriteIndex, false);
        sprite.UpdateMesh( sprite.GetComponent<MeshFilter>().sharedMesh);
	}

}
