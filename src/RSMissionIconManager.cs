/*
 * Shows mission icons in a strip that rests near the left edge of the camera, with a switcher
 * sprite that nudges sideways. Awake places the strip at -cameraWidth + 0.7 and sets its
 * interpolator to run between 6 units right of that and the rest position. The switcher
 * interpolator runs between the switcher's position and 0.3 to the right. Show and Hide change one
 * icon at a time, and hiding icon 0 also plays the hide animations. InterpolationEnd snaps the
 * strip back to rest after a hide.
 */
using UnityEngine;

public class RSMissionIconManager : MonoBehaviour, IInterpolationListener
{
    public static RSMissionIconManager Instance {get; private set;} 

    [SerializeField]
    private RSIconController[] icons;

    [SerializeField]
    private exSprite switcher;


    exSpriteBase[] childs;
    Interpolator interpolator;
    Interpolator interpolatorSwitcher;
    Vector3 startPosition;

    public void AllIconsOpened()
    {
        // Snaps the strip to rest before the switcher plays its ShowUp.
        transform.localPosition = startPosition;
        if(interpolatorSwitcher != null)
        {
            interpolatorSwitcher.SetState(InterpolationState.ShowUp);
            interpolatorSwitcher.Play();
        }
   }

    public void Show(int iconPosition, IconType type, bool compleated)
    {
        if(iconPosition == 0)
        {
 
        }

        icons[iconPosition].EnableIcon();
        icons[iconPosition].SetIcon(type);
        icons[iconPosition].SetStarsByDifficult(0);
        icons[iconPosition].Compleated = compleated;
        // The switcher's children become visible whenever any icon is shown.
        if(switcher != null && childs != null)
        {
            foreach(var child in childs)
            {
                child.enabled = true;
                child.renderer.enabled = true;
            }

        }
    }

	public void Hide (int iconPosition) {
        if(iconPosition == 0)
        {
            // Skipped while already animating, so repeated Hide(0) calls do not restart it.
            if(interpolator != null && interpolator.isPlaying == false)
            {
                interpolator.SetState(InterpolationState.Hide);
                interpolator.Play();
            }

            if(interpolatorSwitcher != null)
            {
                interpolatorSwitcher.SetState(InterpolationState.Hide);
                interpolatorSwitcher.Play();
            }
        }
        icons[iconPosition].DisableIcon();
        icons[iconPosition].SetStarsByDifficult(0);
        icons[iconPosition].Compleated = false;
 	}

    /// <summary>
    /// Hide(0) runs first in the loop, so hiding a non-empty icon list plays the hide animations
    /// before the switcher children are switched off.
    /// </summary>
    public void HideAll()
    {
        for(int i = 0; i < icons.Length; ++i)
        {
            Hide(i);
        }
        if (switcher != null && childs != null)
        {
            foreach (var child in childs)
            {
                child.enabled = false;
                child.renderer.enabled = false;
            }

        }
    }

    public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
    {
        if(interpolator == this.interpolator)
        {
            if(interpolator.GetState() == InterpolationState.Hide)
            {
                transform.localPosition = startPosition;
            }
        }
    }

	void Awake ()
    {
        Instance = this;

        if(switcher != null)
        {
            childs = switcher.GetComponentsInChildren<exSpriteBase>();
            interpolatorSwitcher = switcher.GetComponent<Interpolator>();
            if (interpolatorSwitcher == null)
            {
                Debug.Log("CAN'T FOUND INTERPOLATOR FOR MISSIONS ICONS");
            }
            else
            {
                interpolatorSwitcher.SetFrom(switcher.transform.localPosition);
                interpolatorSwitcher.SetTo(switcher.transform.localPosition + new Vector3(0.3f, 0f));
            }
        }

        Vector3 pos = transform.localPosition;
        // Example: a cameraWidth of 5 gives x = -4.3, with y and z kept.
        transform.localPosition = startPosition = new Vector3(-UIComponentCamera.cameraWidth + .7f, pos.y, pos.z);
        interpolator = GetComponentInChildren<Interpolator>();
        if(interpolator != null)
        {
            interpolator.SetListener(this);
            interpolator.SetFrom(startPosition + new Vector3(6f, 0f));
            interpolator.SetTo(startPosition);
        }
	}
}
