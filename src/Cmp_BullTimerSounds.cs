/*
 * Plays the bull timer's tick sound. Each Initialize registers this component with the owning
 * BullTimer and plays the tick folder on the shared timer audio source with
 * QueueType.NotEnqueueForce.
 */
using UnityEngine;

public class Cmp_BullTimerSounds : ComponentBase, IBullTimer
{
    AudioSource source;
    BullTimer bullTimer;
    SoundsPlayer player;
	
    public override void Initialize( bool firstInit = false )
    {
        if( firstInit )
        {
            this.bullTimer = this.playObject as BullTimer;
            this.source = ObjectsSourcesStorage.Instance.AudioSourceTimer;
            this.player = SoundsPlayer.Instance;
            
            // The folder index is looked up once and kept in a static field for later instances;
            // −2 means it has not been looked up yet.
            if( Cmp_BullTimerSounds.soundBullTimerTick == -2 )                        
            {
                Cmp_BullTimerSounds.soundBullTimerTick      = this.player.GetFoldexIndex( SOUNDS_BULL_TIMER_TICK         );
            }
        }
        
        this.bullTimer.AddListener( this );
        
        this.player.PlayFolder( this.source, Cmp_BullTimerSounds.soundBullTimerTick, QueueType.NotEnqueueForce);
    }

    #region IBullTimer implementation
    public void TickTime( int seconds )
    {
    }

    public void Hide()
    {
    }
    #endregion

    
    //----------
    #region Sounds
    private const string SOUNDS_BULL_TIMER_TICK = "Objects/Bull/Timer/Tick";

    private static int soundBullTimerTick = -2;
    #endregion

}
