/*
 * Pooled coin. The first Initialize caches the transform, rigidbody and shared services and
 * resolves the take sound once, and every Initialize stops and sleeps the body. OnCollected
 * credits one coin, returns the coin to storage, emits its particle burst and plays the take
 * sound.
 */
using UnityEngine;

public class Coin : PlayObject
{
    /// <summary>
    /// Shared by all coins; −2 marks that the sound folder index has not been looked up yet.
    /// </summary>
    private static int soundCointTake = -2;
    //----
    #region Params
    //-------------------------------------------------------------
    [SerializeField]
    private ParticleSystem pEffect;
    [SerializeField]
    private int pEffCount;
    //-------------------------------------------------------------
    #endregion
    //=============================================================
    #region Param's
    const string SOUNDS_COIN_TAKE           = "Objects/Coin/Take"     ;

    #endregion
    //=============================================================
    #region Components
    //-------------------------------------------------------------
    private Transform self;
    private Rigidbody body;
    private Vector3 start;
    private SoundsPlayer player;
    private GameInfo gameInfo;
    private PlayObjectStorage storage;
    //-------------------------------------------------------------
    #endregion
    //=============================================================
    #region Overrides
    //-------------------------------------------------------------
	public override string GetKeyName()
    {
        // The magnet components use this same string as the name of the coin layer.
        return "_obstacles/Coin";
	}
	public override void Initialize( bool firstInit )
    {
        if( firstInit )
        {
            this.self                   = this.PlayTransform;
            this.body                   = this.rigidbody;
            
            this.player                 = SoundsPlayer.Instance;
            this.gameInfo               = GameInfo.GetInstance();
            this.storage                = PlayObjectStorage.GetInstance();
            if( Coin.soundCointTake == -2 )         
            {
                Coin.soundCointTake     = this.player.GetFoldexIndex( SOUNDS_COIN_TAKE         );
            }
        }
        
        // Clears motion left over from a previous use so the coin rests where it is placed.
        this.body.velocity = Vector3.zero;
        this.body.Sleep();
        this.start = this.self.position;
    }

    
    public void OnCollected()
    {
        // Ignored while the game object is inactive, so an inactive coin credits nothing.
        if (!gameObject.active)
            return;

        this.gameInfo.AddCoin( 1 );
        this.gameInfo.AddUsualCoinCollision();
        // The particle and sound calls that follow still use this coin's position and references
        // after it has been handed back to storage.
        this.storage.DeactivatePlayObject( this );
        
        //--------- Effects ----------
        ParticleEffectManager.EmitParticle( this.pEffect, this.pEffCount, this.self.position );
        
        //---------- Sounds ----------------
        this.player.PlayFolder( ObjectsSourcesStorage.Instance.AudioSourceCoin, Coin.soundCointTake, QueueType.NotEnqueueForce );            
    }
	
	public override void Deactivate ()
	{
        this.body.Sleep();
	}
    //-------------------------------------------------------------
    #endregion
    //=============================================================

}
