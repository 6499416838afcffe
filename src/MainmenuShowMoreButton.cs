/*
 * Toggles a group of MainMeniInterpolator buttons open and closed. The open state is static, reset
 * in Awake and read by other classes through OpenedStatic. Update rotates this button from 0 to
 * 180 degrees as the first interpolator progresses, counter-rotating the plate so it stays
 * upright. Each time that interpolator reaches exactly 1, Update starts the market hand once.
 * Awake places this button and all group buttons at the same x near the right edge of the camera
 * view.
 */
using UnityEngine;

public class MainMenuShowMoreButton : BoxButton, IMainMenuButton
{
    /// <summary>
    /// Static flag so the hand starts only once per arrival at 1; it resets as soon as the value
    /// leaves 1.
    /// </summary>
    private static bool interpolatorEnd = false;
    [SerializeField]
    private exSprite plate;

    [SerializeField]
    private MainMeniInterpolator [] buttons;

    private static bool opened = false;
    public bool Opened 
    {
        get { return MainMenuShowMoreButton.opened; }
    }

    public static bool OpenedStatic
    {
        get { return MainMenuShowMoreButton.opened; }
    }
    
    public void Show()
    {
        BoxButtonListener.GetInstance().AddButton(this, BoxButtonListener.BoxButtonPriority.MainMenuShowMoreButton);
        this.GetComponent<exSprite>().enabled = true;
        this.transform.GetChild(0).GetComponent<exSprite>().enabled = true;
    }

    public void Hide()
    {
        BoxButtonListener.GetInstance().RemoveButton(this);
        this.GetComponent<exSprite>().enabled = false;
        this.transform.GetChild(0).GetComponent<exSprite>().enabled = false;
    }

    public void SetScale(float scale)
    {
        var scal = new Vector2(scale, scale);
        var s = scal;
        // The y axis of the root sprite is flipped, while the child keeps its normal orientation.
        s.y *= -1f;
        
        this.GetComponent<exSprite>().scale = s * 1.1f;
        this.GetComponent<exSprite>().ForceUpdateMesh(this.GetComponent<MeshFilter>().sharedMesh);
        
        this.transform.GetChild(0).GetComponent<exSprite>().scale = scal * 1.2f;
        this.transform.GetChild(0).GetComponent<exSprite>().ForceUpdateMesh(this.transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh);
        // The hit box is measured from the plate, at the full scale without the 0.9 reduction used
        // by the other buttons.
        this.offset_x = (this.width = plate.width * scale * 2) / -2f;
        this.offset_y = (this.height = plate.height * scale * 1.25f) / -2f;
    }

    public void SetBadgeValue(float f)
    {
    }

    #region ButtonEvents
    public override void Down()
    {
        this.transform.localScale = Vector3.one * 1.1f;
    }

    public override void Click()
    {
        Out();

        // Closing also stops the market hand, which Update starts after opening.
        opened = !opened;
        if (!opened)
        {
            MarketHandButton.StopActiveHand();
        }

        foreach (MainMeniInterpolator mInt in buttons)
        {
            if (opened)
            {
                mInt.Show(false);
            }
            else
            {
                mInt.Hide(false);
            }
        }
    }

    public override void Out()
    {
        this.transform.localScale = Vector3.one;
    }
    #endregion

    #region UNITY

    private void Awake()
    {

        opened = false;

        Camera cam = Camera.allCameras[0];
        // For an orthographic camera this is half the view width: size 5 and aspect 1.5 give 7.5,
        // so x becomes 5.
        float sizeW = cam.orthographicSize * cam.aspect;

        float offsetY = sizeW - 2.5f;

        Vector3 pos = this.transform.localPosition;
        pos.x = offsetY;
        this.transform.localPosition = pos;

        
        foreach (MainMeniInterpolator mInt in buttons)
        {
            pos = mInt.transform.localPosition;
            pos.x = offsetY;
            mInt.transform.localPosition = pos;
        }
    }

    private void Update()
    {
        // The buttons array must have at least one element. The first element's progress drives
        // both the rotation and the hand trigger.
        float t = buttons[0].Interpol;
        this.transform.rotation = Quaternion.Lerp(Quaternion2DHelper.RotationWithDegrees(0), Quaternion2DHelper.RotationWithDegrees(180), t);
        plate.transform.localRotation = Quaternion.Inverse(this.transform.rotation);

        // The trigger fires only when Interpol equals 1 exactly.
        if (t == 1)
        {
            if (!interpolatorEnd)
            {
                MarketHandButton.PlayActiveHand(false, 4);
                interpolatorEnd = true;
            }
        }
        else
            interpolatorEnd = false;
        
    }

    #endregion
}
