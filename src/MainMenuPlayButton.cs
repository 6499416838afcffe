/*
 * Drives the animated play button through a ModelSheme. After a delay it plays a slow pulse
 * animation. Pressing plays tap, releasing outside plays out, and clicking unregisters the button
 * and plays click. Awake subscribes to the end of the click and out cycles. When the out cycle
 * ends, the pulse is unlocked again. When the click cycle ends, LevelSelectScene is loaded, so the
 * scene changes only after the click animation finishes.
 */
using UnityEngine;

public class MainMenuPlayButton : BoxButton, IAnimEventListener
{
    #region DATA
    private const string ANIM_NAME_IDLE = "idle";
    private const string ANIM_NAME_TAP = "tap";
    private const string ANIM_NAME_CLICK = "click";
    private const string ANIM_NAME_OUT = "out";
    private const string ANIM_NAME_PULSE = "pulse";
    #endregion

    [SerializeField]
    private ModelSheme button;
    /// <summary>
    /// Seconds left before pulsing starts: 5 at creation, reset to 6 by Show.
    /// </summary>
    float pulseDelay = 5;
    bool lockPulse = false;

    #region UNITY
    void Awake()
    {
        button.AddCycleEvent(ANIM_NAME_CLICK, this);
        button.AddCycleEvent(ANIM_NAME_OUT, this);
    }
    #endregion

    public void Show()
    {
        BoxButtonListener.GetInstance().AddButton(this, BoxButtonListener.BoxButtonPriority.PlayButton);
        lockPulse = false;
        pulseDelay = 6;
    }

    public void Hide()
    {
        BoxButtonListener.GetInstance().RemoveButton(this);
    }

    #region ButtonEvents


    public override void Down()
    {
        button.SetCurAnimSpeed(1);
        button.Play(ANIM_NAME_TAP);

        lockPulse = true;
    }

    public override void Click()
    {
        // Unregistering first stops further presses while the click animation runs.
        Hide();
        button.SetCurAnimSpeed(1);
        button.Play(ANIM_NAME_CLICK);

        lockPulse = true;
    }

    public override void Out()
    {
        button.SetCurAnimSpeed(1);
        button.Play(ANIM_NAME_OUT);
    }
    #endregion

    /// <summary>
    /// Each frame counts the delay down. Once it reaches zero, pulse is restarted every frame at
    /// 0.15 speed unless a press has locked it. Down, Click and Out set the speed back to 1 to undo
    /// that slowdown.
    /// </summary>
    void Update()
    {
        if (pulseDelay > 0)
        {
            pulseDelay -= Time.deltaTime;
            return;
        }

        if (!lockPulse)
        {
            button.Play(ANIM_NAME_PULSE);
            button.SetCurAnimSpeed(0.15f);
        }
    }

    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
    }

    /// <summary>
    /// Called for the animation cycles registered in Awake; other names are ignored.
    /// </summary>
    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
        switch (animName)
        {
            case ANIM_NAME_OUT:
                lockPulse = false;
                break;

            case ANIM_NAME_CLICK:
                Application.LoadLevel("LevelSelectScene");
                break;
        }
    }
}
