using UnityEngine;




/// <summary>
/// Turns the player into a sheep rider. A static flag asks for the change, and it is raised by
/// NeedSheep or by the level-start callback from MainThread. FixedUpdate makes the change once the
/// helmet is activated and the current player is a plain Player, then clears the flag. The helmet
/// registers with MainThread on first init and unregisters in OnDestroy, which also clears the
/// flag.
/// </summary>
public class HelmetSheep : HelmetBase, IMainThread
{
    [SerializeField]
    private string[] description;



    /// <summary>
    /// The flag is static, so a request made through NeedSheep applies to whichever HelmetSheep
    /// instance runs FixedUpdate next.
    /// </summary>
    private static bool makeSheep = false;



    public override string[] GetDescription()
    {
        return description;
    }


    public static void NeedSheep()
    {
        makeSheep = true;
    }


    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        if (firstInit)
        {
            if (MainThread.GetInstance() != null)
                MainThread.GetInstance().AddListener(this);
        }
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (MainThread.GetInstance() != null)
            MainThread.GetInstance().RemoveListener(this);

        makeSheep = false;
    }


    private void FixedUpdate()
    {

        if (isHelmetActivated && MainThread.GetInstance() != null && makeSheep)
        {


            // If the player is some other kind of player at the time, the flag stays set and the
            // change is tried again on the next physics step.
            if (GameInfo.GetInstance().Player is Player)
            {
                (GameInfo.GetInstance().Player as Player).ChangeToSheepRider(GameInfo.GetInstance().Player.transform.position, (GameInfo.GetInstance().Player as Player).GetColliderBottom(), PlayerSheepRider.SheepTypeEnum.SHEEP);

                makeSheep = false;
            }

        }
    }




    public void LevelStart()
    {
        makeSheep = true;
    }


    public void LevelEnd()
    {

    }


    public void PlayerDeath() { }


    public void PlayerFinish() { }

    public void PlayerDeathStart() { }

}
