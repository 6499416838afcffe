/*
 * Base behaviour for one backdrop. Its show and hide transitions run through the required
 * MaterialColorController, and each stage is reported to BackgroundController. Showing snaps the
 * colour to black and fades to white, and hiding fades to black. The colour controller calls
 * IMaterialColorControllerEvent back with the id it was given, and the hide and show ids become
 * Hided and Showed events. Derived classes hook in through the empty virtual Show, Hide and
 * Deactivate methods.
 */
using UnityEngine;

[RequireComponent(typeof(MaterialColorController))]
public class BgBase : MonoBehaviour, IMaterialColorControllerListener 
{
    /// <summary>
    /// The private ids are negative, so they never coincide with the protected ids 0 to 3 available
    /// to derived classes. NONE is used where no reaction to the callback is wanted.
    /// </summary>
    private const int MAT_CONTROLLER_EVENT_HIDE = -988;
    private const int MAT_CONTROLLER_EVENT_SHOW = -999;
    private const int MAT_CONTROLLER_EVENT_NONE = -1000;
    protected const int MAT_CONTROLLER_EVENT_EVENING = 0;
    protected const int MAT_CONTROLLER_EVENT_NIGHT = 1;
	protected const int MAT_CONTROLLER_EVENT_SUNRISE = 2;
	protected const int MAT_CONTROLLER_EVENT_DAY = 3;
    private const float FADE_SPEED = 1.0f;

    [SerializeField]
    public BackgroundType bgType;

    [SerializeField]
    string nameBundle;

    [SerializeField]
    string[] nameTextures;

    [SerializeField]
    Material[] materials;

    protected MaterialColorController colorControl;

    protected bool isActive;

	protected SkyState nychthemeron = SkyState.Day;

    public BackgroundType BgType
    {
        get
        {
            return bgType;
        }
    }

    public virtual void Activate(bool restart)
    {
        this.isActive = true;
        this.colorControl.RemoveTempListener();
        
        ShowUp();
    }

    public void Deactivate(bool immediately)
    {
        // An inactive backdrop ignores a fading deactivation, but an immediate one always runs the
        // hide path.
        if(!isActive && !immediately)
            return;

        this.isActive = false;
        this.Deactivate();
        if (!immediately)
        {
            this.colorControl.SetColor(Color.black, FADE_SPEED, this, MAT_CONTROLLER_EVENT_HIDE);
        }
        else
        {
            // Skips the fade and runs the hide handler directly, so the controller activates the
            // next backdrop before this call returns.
            IMaterialColorControllerEvent(MAT_CONTROLLER_EVENT_HIDE);
        }
        
    }

    public virtual void SetColor(Color color, float changeTime, IMaterialColorControllerListener tempListener, int eventID)
    {
        this.colorControl.SetColor(color, changeTime, tempListener, eventID);
    }

	public virtual SkyState GetNychthemeron()
	{
		return this.nychthemeron;
	}

    protected virtual void Awake()
    {
        colorControl = gameObject.GetComponent<MaterialColorController>();
    }

    protected virtual void Deactivate()
    {}

    protected virtual void Show()
    { }

    protected virtual void Hide()
    { }

    protected virtual void OnDestroy()
    {}

    public virtual void IMaterialColorControllerEvent(int eventID)
    {
        switch (eventID)
        {
            case MAT_CONTROLLER_EVENT_HIDE:
                {
                    // The object is hidden before reporting, so the next backdrop is activated
                    // only after this one is gone.
                    gameObject.SetActiveRecursively(false);

                    Hide();
                    BackgroundController.Instance.BackgroundInEvent(this, BackgroundEvent.Hided);
                } break;
            case MAT_CONTROLLER_EVENT_SHOW:
                { 
                    BackgroundController.Instance.BackgroundInEvent(this, BackgroundEvent.Showed);
                } break;
        }
    }

    void BundleReceiverCallBack()
    {
        ShowUp();
    }

    void ShowUp()
    {
        gameObject.SetActiveRecursively(true);

        BgEngine engine = this.GetComponent<BgEngine>();
        if (engine != null)
        {
            engine.Restart();
        }
        BackgroundController.Instance.BackgroundInEvent(this, BackgroundEvent.Initilized);
        // Snaps to black in zero time so the fade to white always starts from black. NONE causes
        // no reaction when the snap completes.
        colorControl.SetColor(Color.black, 0, this, MAT_CONTROLLER_EVENT_NONE);
        colorControl.SetColor(Color.white, FADE_SPEED, this, MAT_CONTROLLER_EVENT_SHOW);
        Show();
    }
}
