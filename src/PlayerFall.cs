/*
 * Play object for the player's falling body. On every initialization after the first, it becomes
 * GameInfo's player, starts the death sequence and opens the collision counting window. It relays
 * fall events to registered IPlayerFall listeners, and End also reports the death to MainThread.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerFall : PlayObject
{
    #region Private fields
    private List<IPlayerFall> m_listeners;
    #endregion 

    #region Override fields
    public override string GetKeyName()
    {
        return "_solrizo/PlayerFall";
    }
    #endregion

    #region Public methods
    public void AddListener(IPlayerFall listener)
    {
        m_listeners.Add(listener);
    }
    
    public float GetHeightUnderGround()
    {
        // Returns the body's world y as it is, with no ground offset applied.
        var playerHeight = this.transform.position.y;

        return playerHeight;
    }
    #endregion

    #region Override methods
    public override void Initialize(bool firstInit)
    {
        SetLayer(LayerMask.NameToLayer("_solrizo/Player"));

        // The list is recreated on every initialization, so earlier listeners are dropped and must
        // add themselves again.
        m_listeners = new List<IPlayerFall>();

        Ground.GetInstance().IgnoreCollision(base.collider);

        // The first initialization only sets up the body; the death setup runs on later ones.
        if (!firstInit)
        {
            GameInfo.GetInstance().Player = this;
            MainThread.GetInstance().PlayerDeathStart();
            GetComponent<Cmp_PlayerFallCollision>().StartDeath = true;
            ObjectiveController.Instance.SetZeroProgressByGroup("NoGroundInRow");
        }
    }

    public void MoveStart()
    {
        foreach (var item in m_listeners)
        {
            item.MoveStart();
        }
    }

    public void MoveEnd()
    {
        foreach (var item in m_listeners)
        {
            item.MoveEnd();
        }
    }

    public void LandGround()
    {
        foreach (var item in m_listeners)
        {
            item.LandGround();
        }
    }

    public void End()
    {
        // The death is reported to MainThread before any listener receives End.
        MainThread.GetInstance().PlayerDeath();
        foreach (var item in m_listeners)
        {
            item.End();
        }
    }

    public void SetMagnit(bool magnit)
    {
    }
    #endregion
}
