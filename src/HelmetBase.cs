/*
 * Common base for helmet components: a helmet runs only when the play object carrying it matches
 * one of its configured player modes. Awake disables the component. The first Initialize
 * re-enables it and stores a typed reference for each listed mode whose type matches the play
 * object. isHelmetActivated is set on every Initialize and cleared by Deactivate, which OnDestroy
 * also calls, and many subclasses gate their per-frame effects on it.
 */
using UnityEngine;

public abstract class HelmetBase : ComponentBase
{
    //---------------------------------------------------------------------------
    [SerializeField]
    protected PlayerMode[] playerModes;

    protected Player player;
    protected PlayerBullRider playerBullRider;
    protected PlayerSheepRider playerSheepRider;
    protected BattleGermes playerBattleGermes;

    protected enum PlayerMode
    {
        PLAYER,
        PLAYER_BULL_RIDER,
        PLAYER_SHEEP_RIDER,
        HERMES_FIGHT
    }

    protected bool isHelmetActivated;
    
    //------------------- DESCRIPTION AND PREVIEW ----------------------

    public abstract string[] GetDescription();

    //------------------------------------------------------------------




    void Awake()
    {
        // Skip empty behaviours
        enabled = false;
    }

    //---------------------------------------------------------------------------

    public override void Initialize(bool firstInit)
    {
        var playObject = this.playObject;

        if (firstInit)
        {
            // Modes are checked one by one and matches accumulate. A list holding both PLAYER and
            // HERMES_FIGHT binds only the one the object actually is, and an empty list leaves the
            // helmet disabled.
            foreach (var mode in playerModes)
            {
                switch (mode)
                {
                    case PlayerMode.PLAYER:
                        if (playObject is Player)
                        {
                            enabled = true;
                            player = playObject as Player;
                        }
                        break;

                    case PlayerMode.PLAYER_BULL_RIDER:
                        if (playObject is PlayerBullRider)
                        {
                            enabled = true;
                            playerBullRider = playObject as PlayerBullRider;
                        }
                        break;

                    case PlayerMode.PLAYER_SHEEP_RIDER:
                        if (playObject is PlayerSheepRider)
                        {
                            enabled = true;
                            playerSheepRider = playObject as PlayerSheepRider;
                        }
                        break;

                    case PlayerMode.HERMES_FIGHT:
                        if (playObject is BattleGermes)
                        {
                            enabled = true;
                            playerBattleGermes = playObject as BattleGermes;
                        }
                        break;

                    // Reached only for a value outside the four declared modes; it disables the
                    // helmet and clears the player, bull rider and sheep rider references.
                    default:
                        enabled = false;
                        player = null;
                        playerBullRider = null;
                        playerSheepRider = null;
                        break;
                }
            }
        }

        // Set on every Initialize, not just the first, so a reused helmet becomes active again
        // after Deactivate.
        isHelmetActivated = true;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        isHelmetActivated = false;
    }

    protected virtual void OnDestroy()
    {
        Deactivate();
    }
}
