/*
 * A sheep-like figure on a head that loops its idle animation until it is killed. Die plays the
 * death animation and immediately awards coinReward scaled by the static coinMultipler. If coins
 * were requested, FixedUpdate emits flying coin objects after effectDelay and destroys the object
 * once the particle effect's duration has also passed. Without coins, the end of the death
 * animation's cycle destroys it. Each destruction path first removes the instance from
 * SheepocabraOnHeadController's list. If isDead is set before Start, Start destroys it at once.
 */
using UnityEngine;

public class SheepocabraOnHead : MonoBehaviour, IAnimEventListener
{
	private const string ANIM_DEAD_POON = "deadPoon";
	private const string ANIM_IN_SOLRIZO = "inSolrizo";
	private const string SOUNDS_BONUS_COIN = "Objects/Coin/TakeSuper";
	private const string SOUNDS_SHEEPOCABRA_DEAD  = "Hermes/SheepHide";
	private const string SOUNDS_SHEEPOCABRA_DEAD2 = "Hermes/SheepShow";
	private const string SOUNDS_SHEEPOCABRA_HEAD  = "Objects/Sheepokabra";
	private const string SOUNDS_SHEEPOCABRA_HERO  = "Hero/FallNoDeath";

	/// <summary>
	/// The value -2 marks a sound index not yet resolved; the first Awake looks it up and all
	/// instances share it.
	/// </summary>
	private static int soundSheepocabraDead  = -2;
	private static int soundSheepocabraDead2 = -2;
	private static int soundSheepocabraHead  = -2;
	private static int soundSheepocabraHero  = -2;

    public bool isDead;
	[SerializeField]
	private float effectDelay = 0.5f;
	[SerializeField]
    private int coinReward = 25;
	[SerializeField]
	private float coinSpeed = 0.08f;
	[SerializeField]
	private float coinRadius = 0.2f;
	public static float coinMultipler = 1f;
    private AudioSource audioSource;
    private AudioSource audioSource2;
	public ModelSheme sheepocabraModel;
    public Transform visualTrans;
	[SerializeField]
	private ParticleSystem pEffect;
    private float dt;
	private bool  startEffect;
	private bool  genCoin;
	private Camera uiCamera;
    private ParticleSystem coinsEffect;
	[SerializeField]
	private CoinControl coinGermesPrefab;

	private void Awake()
	{
		isDead      = false;
        startEffect = true;
        visualTrans.gameObject.SetActiveRecursively(true);

        // Expects at least two AudioSource components, one for each sound of a pair.
        AudioSource[] uiSources = GetComponents<AudioSource>();
        audioSource = uiSources[0];
        audioSource2 = uiSources[1];

        if (soundSheepocabraDead == -2)
        {
            soundSheepocabraDead = SoundsPlayer.Instance.GetFoldexIndex(SOUNDS_SHEEPOCABRA_DEAD);
        }
        if (soundSheepocabraDead2 == -2)
        {
            soundSheepocabraDead2 = SoundsPlayer.Instance.GetFoldexIndex(SOUNDS_SHEEPOCABRA_DEAD2);
        }
        if (soundSheepocabraHead == -2)
        {
	        soundSheepocabraHead = SoundsPlayer.Instance.GetFoldexIndex(SOUNDS_SHEEPOCABRA_HEAD);
        }
        if (soundSheepocabraHero == -2)
        {
	        soundSheepocabraHero = SoundsPlayer.Instance.GetFoldexIndex(SOUNDS_SHEEPOCABRA_HERO);
        }
		uiCamera = GameObject.FindGameObjectWithTag("UI_Camera").camera;
    }

    
	private void Start()
	{
		sheepocabraModel.AddCycleEvent(ANIM_DEAD_POON, this);
		sheepocabraModel.AddCycleEvent(ANIM_IN_SOLRIZO, this);
		if (!isDead)
		{
			sheepocabraModel.Play(ANIM_IN_SOLRIZO);
		}
		else
		{
			forceDie();
		}
		// Shifts the first named model part along Z by Shift times 0.02; for example, a Shift of 3
		// gives 0.06.
		Transform mainModel = sheepocabraModel.GetNamedObjects()[0];
		mainModel.Translate(0f, 0f, Shift * 0.02f);
		dt = 0f;
		genCoin = false;
		// Destroy is deferred, so the rest of Start still runs after forceDie and clears the flag.
		isDead = false;
	}
	
	private void EmitCoins()
	{
		// No coins are emitted below world height 0.
		if (transform.position.y < 0f)
		{
			return;
		}
		// The number of coins and the value of each come from PropertiesResolverCoins.
		for (int i = 0; i < PropertiesResolverCoins.ValueFunGermesCoinsPerTap; ++i)
		{
			var c = UnityEngine.Object.Instantiate(coinGermesPrefab) as CoinControl;
			if (c != null)
			{
				c.targetOffset = InfoPanel.GetInstance().transform.position + new Vector3(2.25f, -0.5f);
				c.fadeCoef = coinSpeed;
				c.smooth = false;
				c.coinsToAdd = PropertiesResolverCoins.ValueFunGermesCoinsPerCoin;
				Vector3 start = transform.position;
				// The start point moves from main-camera space into UI-camera space by the offset
				// between the two cameras, is lowered a further 1.5, and is placed 15 units in
				// front of the info panel in Z.
				start.x -= Camera.mainCamera.transform.position.x - uiCamera.transform.position.x;
	            start.y -= Camera.mainCamera.transform.position.y - uiCamera.transform.position.y + 1.5f;
				start.z = InfoPanel.GetInstance().transform.position.z - 15f;
				c.startOffset = start;
				c.startVelocity = new Vector3((Random.Range(-1f, 1f) * coinRadius), (Random.Range(-1f, 1f) * coinRadius) );
			}
		}
	}

	public int Shift { get; set; }
    
	public void Die(bool coin = true)
	{
		// Calling Die again on a dead instance destroys it at once, unless the death animation is
		// still playing.
		if (isDead)
		{
			if (!sheepocabraModel.IsPlaying(ANIM_DEAD_POON))
			{
				forceDie();
			}
			return;
		}
        SoundsPlayer.Instance.PlayFolder(audioSource, SheepocabraOnHead.soundSheepocabraDead, QueueType.NotEnqueueForce);
        SoundsPlayer.Instance.PlayFolder(audioSource2, SheepocabraOnHead.soundSheepocabraDead2, QueueType.NotEnqueueForce);
		isDead = true;
        genCoin = coin;
        sheepocabraModel.Play(ANIM_DEAD_POON);

        // The reward is truncated to an integer; for example, 25 times 1.5 gives 37.
        GameInfo.GetInstance().AddCoin((int)(coinReward * coinMultipler));
	}

	public void forceDie()
	{
		SheepocabraOnHeadController.Instance.RemoveFromList(this);
		Destroy(this.gameObject);
	}

	private void FixedUpdate()
	{	    
		if (isDead && genCoin)
		{
			// The timer runs only for deaths that emit coins.
			dt += Time.deltaTime;
			if (startEffect && dt >= effectDelay)
			{
				EmitCoins();
				startEffect = false;
			}
			// For example, a delay of 0.5 and a particle duration of 1 destroy it 1.5 seconds
			// after death.
			if (dt >= pEffect.duration + effectDelay)
			{
				SheepocabraOnHeadController.Instance.RemoveFromList(this);
				Destroy(this.gameObject);
				dt = 0f;
			}
		}
	}
	    
    public void HeadSound()
    {
        SoundsPlayer.Instance.PlayFolder(audioSource, SheepocabraOnHead.soundSheepocabraHead, QueueType.NotEnqueueForce);
        SoundsPlayer.Instance.PlayFolder(audioSource2, SheepocabraOnHead.soundSheepocabraHero, QueueType.NotEnqueueForce);
    }

    //функции вызывемые в конце анимации
    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
    }

    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
        switch (animName)
        {
            case ANIM_DEAD_POON:
                visualTrans.gameObject.SetActiveRecursively(false);
				// Visuals are hidden in both cases. With coins, destruction is left to FixedUpdate
				// so the coin effect can finish.
				if (!genCoin)
				{
					SheepocabraOnHeadController.Instance.RemoveFromList(this);
					Destroy(this.gameObject);
				}
                break;
            case ANIM_IN_SOLRIZO:
                // The idle animation restarts after each cycle until the figure dies.
                if (!isDead)
				{
					sheepocabraModel.Play(ANIM_IN_SOLRIZO);
				}
                break;
        }
    }
}
