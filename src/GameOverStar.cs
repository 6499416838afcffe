/*
 * Animates one star on the game-over screen. Awake records the resting position, the first eye's
 * height and the first wing's height. Show re-enables every child sprite and picks the gold or
 * gray star. It then shows either the happy or the sad face parts, sets the eyes and wings to
 * match, and plays the interpolator from the current position back to rest. Hide disables every
 * child sprite, so each Show must switch the face parts off again.
 */
using UnityEngine;

public class GameOverStar : MonoBehaviour 
{
    private const string PASS_SPRITE	= "big_star";
    private const string NOPASS_SPRITE	= "big_starGray";
	
	[SerializeField]
	private Transform[] Eyes;
	[SerializeField]
	private exSprite[] sadExSprites;
	[SerializeField]
	private exSprite[] happeExSprites;
	[SerializeField]
	private exSprite[] wings;
	
	private exSprite starSprite;
	
	private float happyEyeY;
	
	private Vector3 normalPos;
	
	private float wingsNormalY;
	
	private float angle;
	private float radius = 0.1f;
	
	private Interpolator inter;
	public float State
	{
		get { return inter.Interpol; }
	}
	
	private void Awake()
	{
		normalPos 	= transform.localPosition;
		starSprite 	= GetComponent<exSprite>();
		inter		= GetComponent<Interpolator>();
		
		// Eyes and wings each need at least one element, because index 0 supplies the reference
		// heights.
		happyEyeY = Eyes[0].localPosition.y;
		wingsNormalY = wings[0].transform.localPosition.y;
	}
	
	private void Update()
	{
		// The angle advances only once the interpolation value is exactly 1: 16 degrees per fixed
		// step, wrapped at 360.
		if (inter != null && inter.Interpol == 1.0f)
		{
			angle += Time.fixedDeltaTime * 16;
			angle %= 360;
		}
	}
	
	public void Show(bool isPass = false)
	{
		inter.SetTo(normalPos);
		inter.SetFrom(transform.localPosition);
		
		foreach( exSprite exsprite in transform.GetComponentsInChildren<exSprite>())
		{
			exsprite.enabled = true;
		}
		
		if (isPass)
		{
            starSprite.SetSprite(starSprite.atlas, starSprite.atlas.GetIndexByName(PASS_SPRITE), false);
		}else
		{
            starSprite.SetSprite(starSprite.atlas, starSprite.atlas.GetIndexByName(NOPASS_SPRITE), false);
		}
		starSprite.enabled = true;
		
		if (isPass)
		{
			foreach (Transform eye in Eyes)
			{	
				Vector3 pos = eye.localPosition;
				pos.y = happyEyeY;
				eye.localPosition = pos;
			}
			
			foreach (exSprite sprite in sadExSprites)
			{
				sprite.enabled = false;
			}
		}
		else
		{
			foreach (Transform eye in Eyes)
			{	
				Vector3 pos = eye.localPosition;
				pos.y = 0;
				eye.localPosition = pos;
			}
			
			foreach (exSprite sprite in happeExSprites)
			{
				sprite.enabled = false;
			}
		}
		
		foreach (exSprite wing in wings)
		{
			Vector3 scale = wing.transform.localScale;
			scale.y = isPass ? 1.0f : -1.0f;
			wing.transform.localScale = scale;
			
			Vector3 pos = wing.transform.localPosition;
			// A failed star flips the wing vertically and moves it to -2.5 times its normal
			// height, e.g. 0.4 becomes -1.0.
			pos.y = isPass ?wingsNormalY : wingsNormalY * (-2.5f);
			wing.transform.localPosition = pos;
			
			wing.transform.GetComponent<GameOverStarSheepWing>().Happy = isPass;
		}
		
		
		
		inter.SetState(InterpolationState.ShowUp);
		inter.Play();
	}
	
	public void Hide()
	{
        foreach (exSprite sprite in transform.GetComponentsInChildren<exSprite>())
        {
            sprite.enabled = false;
        }
	}
}
