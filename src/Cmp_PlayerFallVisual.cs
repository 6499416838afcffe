/*
 * Registers itself with the PlayerFall on the same play object at each initialization. It only
 * prints debug text for the move start, move end and end events, and does nothing on landing.
 */
using UnityEngine;

public class Cmp_PlayerFallVisual : Cmp_VisualBase, IPlayerFall
{
    #region Override fields
    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);

        var playerFall = playObject.GetComponent<PlayerFall>();
        playerFall.AddListener(this);
    }
    #endregion

    #region IPlayerFall implementaion
    public void MoveStart()
    {
        print("start");
    }

    public void MoveEnd()
    {
        print("end");
    }

    public void End()
    {
        print("end2");
    }

    public void LandGround()
    {
    }
    #endregion
}
