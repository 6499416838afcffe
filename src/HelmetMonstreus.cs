/*
 * A helmet that grants a bonus life at the start of each level when a bonus life slot is free. A
 * private IMainThread listener sets the static isLevelStart flag at level start. Update then uses
 * up that flag once, runs the bonus life power-up and shows the icon at the helmet's position.
 * Initialize and InitListener keep a listener registered with the current MainThread and register
 * a new one if MainThread changes.
 */
using UnityEngine;

public class HelmetMonstreus : HelmetBase
{
    //---------------------------------------------------------------------------
    [SerializeField]
    string[] description;

    [SerializeField]
    FM2_Icon bonusLifePrefab;

    //------------------- DESCRIPTION AND PREVIEW ----------------------

    public override string[] GetDescription()
    {
        return description;
    }

    //------------------------------------------------------------------


    //---------------------------------------------------------------------------
    class PrivateListener : IMainThread
    {
        public void LevelStart()
        {
            HelmetMonstreus.isLevelStart = true;
        }

        public void LevelEnd() { }
        public void PlayerDeath() { }
        public void PlayerFinish() { }
        public void PlayerDeathStart() { }
    }
    static PrivateListener privateListener;
    static MainThread mainThread;

    static bool isLevelStart = false;
    void InitListener()
    {
        if (MainThread.GetInstance() == null)
        {
            privateListener = null;
            mainThread = null;
            return;
        }

        // && binds tighter than ||, so this registers when no listener exists yet, or when a
        // different non-null MainThread has appeared. Registering also raises isLevelStart at
        // once.
        if (privateListener == null || MainThread.GetInstance() != mainThread && MainThread.GetInstance() != null)
        {
            (mainThread = MainThread.GetInstance()).AddListener(privateListener = new PrivateListener());
            isLevelStart = true;
        }
    }

    //---------------------------------------------------------------------------

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
         
        // Near the start of a run, with GetRun below 10, a new listener is registered and the flag
        // raised, so the bonus is granted right away.
        if (GameInfo.GetInstance() != null && MainThread.GetInstance() != null  && GameInfo.GetInstance().GetRun() < 10)
        {
            (mainThread = MainThread.GetInstance()).AddListener(privateListener = new PrivateListener());
            isLevelStart = true;
        }
    }

    //---------------------------------------------------------------------------

    void Update()
    {
        // Skips while time is paused, so a raised flag waits until play resumes.
        if (Time.timeScale <= 0)
            return;
        InitListener();
        if (isLevelStart)
        {
            isLevelStart = false;

            if ((bonusLifePrefab.PowerUp as FM2_BonusLife).IsSlotsAvailable())
            {
                bonusLifePrefab.PowerUp.Execute();

                // Projects the helmet's world position to screen space with the main camera, then
                // back into the UI camera's world, so the icon appears over the helmet.
                Vector3 target = transform.position;
                target = Camera.mainCamera.WorldToScreenPoint(target);
                target = GameObject.FindGameObjectWithTag("UI_Camera").camera.ScreenToWorldPoint(target);

                FM2_AdditionalLifesController.Instance.AddBonusLife(target, bonusLifePrefab, false);
            }
        }
    }
}
