/*
 * A helmet that switches the level background to its configured type at each level start. It
 * registers with MainThread only on the first init, and only when MainThread exists and the helmet
 * is bound to a Player. It unregisters on destroy; the other MainThread callbacks are empty.
 */
using UnityEngine;

public class HelmetBackground : HelmetBase, IMainThread
{
    //---------------------------------------------------------------------------
    [SerializeField]
    BackgroundType bgType;

    [SerializeField]
    string[] description;

    //------------------- DESCRIPTION AND PREVIEW ----------------------

    public override string[] GetDescription()
    {
        return description;
    }

    //------------------------------------------------------------------



    //---------------------------------------------------------------------------

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        // player is non-null only when HelmetBase matched a PLAYER mode, so a helmet on a bull or
        // sheep rider never switches the background.
        if (firstInit && MainThread.GetInstance() != null && player is Player)
        {
            MainThread.GetInstance().AddListener(this);
        }
    }

    //---------------------------------------------------------------------------

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (MainThread.GetInstance() != null)
        {
            MainThread.GetInstance().RemoveListener(this);
        }
    }

    //---------------------------------------------------------------------------

    public void LevelStart()
    {
        BackgroundController.Instance.SwitchBackground(bgType, true, true);
    }

    public void LevelEnd()
    {

    }

    public void PlayerDeath()
    {

    }

    public void PlayerFinish()
    {

    }

    public void PlayerDeathStart()
    {

    }
}
