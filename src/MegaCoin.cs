using UnityEngine;




/// <summary>
/// A collectible mega coin worth five coins. Initialize stops its body and records its start
/// position. OnCollected adds the coins, returns the coin to PlayObjectStorage, emits particles and
/// plays sounds. The applause sound plays only for the variant that has needApplause set, and the
/// player's happy remark plays once, controlled by a static flag.
/// </summary>
public class MegaCoin : PlayObject
{
    private const string SOUNDS_SUPERCOIN_TAKE = "Objects/Coin/TakeSuper";
    private const string SOUNDS_SUPERCOIN_APPL = "Applause";


    [SerializeField]
    private ParticleSystem pEffect;
    [SerializeField]
    private int pEffCount;
    [SerializeField]
    private bool needApplause;


    public static bool wasReplic = false;
    /// <summary>
    /// -2 marks the sound indices as not looked up yet. They are static, so the first coin to
    /// initialize fills them in for all coins.
    /// </summary>
    private static int soundSuperCoinTake = -2;
    private static int soundSuperCointAppl = -2;

    private Transform self;
    private Rigidbody body;
    private Vector3 start;
    private AudioSource sourceTake;
    private AudioSource sourceAppl;
    private SoundsPlayer player;
    private GameInfo gameInfo;
    private PlayObjectStorage storage;


    public override string GetKeyName()
    {
        // The storage key depends on needApplause, so coins with and without applause are stored
        // under separate keys.
        return !needApplause ? "_obstacles/MegaCoin" : "_obstacles/MegaCoinSound";
    }


    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            self = this.PlayTransform;
            this.body = this.rigidbody;
            this.sourceAppl = ObjectsSourcesStorage.Instance.AudioSourceApplause;
            player = SoundsPlayer.Instance;
            gameInfo = GameInfo.GetInstance();
            storage = PlayObjectStorage.GetInstance();

            if (soundSuperCoinTake == -2)
            {
                soundSuperCoinTake = player.GetFoldexIndex(SOUNDS_SUPERCOIN_TAKE);
                soundSuperCointAppl = player.GetFoldexIndex(SOUNDS_SUPERCOIN_APPL);
            }
        }

        // The velocity is cleared and the body put to sleep, so a reused coin does not keep
        // moving.
        body.velocity = Vector3.zero;
        body.Sleep();

        start = self.position;
    }


    public void OnCollected()
    {
        gameInfo.AddCoin(5);
        gameInfo.AddMegaCoinCollision();
        storage.DeactivatePlayObject(this);
        ParticleEffectManager.EmitParticle(pEffect, pEffCount, self.position);

        player.PlayFolder(ObjectsSourcesStorage.Instance.AudioSourceCoin, soundSuperCoinTake, QueueType.NotEnqueueForce);

        if (needApplause)
        {
            player.PlayFolder(sourceAppl, soundSuperCointAppl, QueueType.NotEnqueue);
        }

        // The remark plays only if the player is currently happy, and wasReplic stops it from
        // playing for later coins while it stays true.
        if (!wasReplic && PlayerEmotionManager.GetCurrentEmotion() == PlayerEmotionTypes.HAPPY)
        {
            wasReplic = true;
            SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, "Hero/JumpOn/Happy", QueueType.NotEnqueue);
        }
    }


    public override void Deactivate()
    {
        body.Sleep();
    }
}
