/*
 * Is one numbered button in a list of comic pages. SetIndex must run before ShowUp so that the
 * label and the unlock check use the right page. ShowUp animates the button in through its
 * Interpolator and sets the lock state from the page's viewed flag, then swaps the lock icon or
 * the number into view. Click opens the page through Comics.Instance only when it is unlocked.
 */
using UnityEngine;

public class ComicsButtonIndex : BoxButton
{
	private int comicsIndex;
	
	[SerializeField]
	private exSpriteFont comicsIndexBitmap;
	[SerializeField]
	private exSprite comicsLockIcon;
	
	private Interpolator interpolator;

    bool isUnLocked;
	
	private void Awake()
	{
		// Shifts the hit box back by half its size so that it is centred on the transform.
		offset_x -= width * 0.5f;
		offset_y -= height * 0.5f;
		
		interpolator = GetComponent<Interpolator>();
	}
	
	public void ShowUp()
	{
		interpolator.SetState(InterpolationState.ShowUp);
		interpolator.Play();

        // isUnLocked is recomputed on every ShowUp, so a page viewed meanwhile unlocks the next
        // time the list appears.
        isUnLocked = Comics.IsComicsShowed(comicsIndex) ;

        // Page index 1 also unlocks once RUNNER level 4 has progress above 0.
        if (comicsIndex == 1)
            isUnLocked = isUnLocked || LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.RUNNER, 4) > 0;

		BoxButtonListener.GetInstance().AddButton(this);
		gameObject.SetActiveRecursively(true);
		
		if(isUnLocked)
		{
			comicsLockIcon.gameObject.SetActiveRecursively(false);
			comicsIndexBitmap.gameObject.SetActiveRecursively(true);
		}
		else
		{
			comicsLockIcon.gameObject.SetActiveRecursively(true);
			comicsIndexBitmap.gameObject.SetActiveRecursively(false);
		}
	}
	
	public void Hide()
	{
		interpolator.SetState(InterpolationState.Hide);
		interpolator.Play();
		BoxButtonListener.GetInstance().RemoveButton(this);
	}
	
	public void ForceHide()
	{
		Hide();
		// Jumps the hide tween to its end before deactivating, so no half-finished animation
		// remains.
		interpolator.ForceToFinish();
		gameObject.SetActiveRecursively(false);
	}
	
	public void SetIndex(int index)
	{
		comicsIndex = index;
		
		// The label is 1-based: index 0 shows "1".
		comicsIndexBitmap.text = (comicsIndex + 1).ToString();
		comicsIndexBitmap.ForceUpdateMesh ( comicsIndexBitmap.GetComponent<MeshFilter>().sharedMesh );
	}
	
	public void SetLerpTo(Vector3 pos)
	{
		interpolator.SetTo(pos);
		
		// The tween starts at x=0, y=0 and keeps the target's z, so the button slides out from the
		// centre.
		interpolator.SetFrom(new Vector3(0, 0, pos.z));
	}
	
	public void SetLerpFrom(Vector3 pos)
	{
		interpolator.SetFrom(pos);
	}
	
	#region BUTTONS
	public override void Down()
	{

        // Pressed feedback; PushOut restores scale 1 on both Click and Out.
        transform.localScale = new Vector3(1.1f, 1.1f, 1);
	}
	
	public override void Click()
	{
        if (isUnLocked)
        {
            Comics.Instance.ShowTexture(comicsIndex);
        }

        PushOut();
	}
	
	public override void Out()
	{

        PushOut();
	}

    private void PushOut()
    {

        transform.localScale = new Vector3(1, 1, 1);
    }
	#endregion
}
