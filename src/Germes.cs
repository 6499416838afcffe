/*
 * Runs a teasing character on the play field. When a level uses it (survival, or the HERMES level
 * pack), CreateManager spawns a GermesManager object and a copy of the tease model, then registers
 * this object with MainThread and as an events listener on the shared Cmp_GermesControl.
 * OnCheckEvent plays tease animations with random text lines at intervals. It also turns taps near
 * the model into a hit animation, particles, sound, flying coins and a multiplier hit. Level and
 * death callbacks gate tapping and steer the controller's state. Static entry points go through
 * Instance and GermesController, so Initialize must run first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class Germes : PlayObject, IMainThread, Cmp_GermesControl.IEvents, IAnimEventListener {

	// Tease animation names
	private const string FUN_GERMES_ANIM_NAME	  = "anim";
	private const string FUN_GERMES_RESET  		  = "reset";
	private const string FUN_GERMES_BEAT   		  = "bam";
	/// <summary>
	/// Ending sequence after death: step1 is registered for a cycle event, so AnimCycleEvent chains
	/// it into step2; while either plays, teases and taps are suppressed.
	/// </summary>
	private const string FUN_GERMES_END_STEP_1    = "step1";
	private const string FUN_GERMES_END_STEP_2    = "step2";
	private const string FUN_GERMES_END_ANGRY     = "angry";

    /// <summary>
    /// At most one manager exists, because CreateManager destroys the previous one first.
    /// </summary>
    private static GermesManager manager;
	/// <summary>
	/// Refreshed from the Cmp_GermesControlSet on this object by ReinitGermesController; most
	/// static entry points test it before use.
	/// </summary>
	public static Cmp_GermesControl GermesController;

	[SerializeField] private FunGermesTextLines[] funGermesAllText = null;
    /// <summary>
    /// Number of tease clips anim1..animN played in turn; the index wraps back to 1 after N.
    /// </summary>
    [SerializeField] private int FUN_GERMES_ANIM_COUNT = 3;
	[SerializeField] private ModelSheme germesTease = null;

	private ModelSheme funGermes = null;

	/// <summary>
	/// Text drawers found under the tease model; SelectFunText fills them with one entry of
	/// funGermesAllText, one line per drawer.
	/// </summary>
	private FontDrawer[] funGermesText = null;

    private static bool showg = false;

    /// <summary>
    /// Set by LevelStart and cleared by PlayerDeath; both timed teases and taps require it.
    /// </summary>
    private bool tapOnFunGermesAvailable = false;
    public static Germes Instance { get; private set; }
    float lightningCulldown;

    private RevivalLightningAnim lightning = null;
    
	private Transform selfTransform;

    private static Cmp_GermesControl GetGermesControl ()
    {
        if ( null == GermesController )
            ReinitGermesController ();
        return GermesController;
    }

    public override void Initialize (bool firstInit = false)
    {
        // Instance is set first because ReinitGermesController reads it.
        Instance = this;

        ReinitGermesController ();

        if (firstInit)
        {
            if (LevelController.IsSurvival)
            {
                CreateManager();
            }
            else
            {
                int levelPack, level;
                levelPack = level = -1;
                LevelController.GetLevelPackLevel(out levelPack, out level);
                if (levelPack > 0 && (Constants.LevelPack)levelPack == Constants.LevelPack.HERMES)
                {
                    CreateManager();
                }
            }

            selfTransform = transform;

            // Reseeds Unity's shared generator from the clock; the divisor is seconds plus one
            // (1..60), so it is never zero.
            Random.seed = (int)(DateTime.Now.Ticks / (DateTime.Now.Second + 1));
            // Integer Range excludes its upper bound, so this picks 0..Length-2; with a single
            // entry it returns 0.
            funGermesTextIndex = Random.Range(0, funGermesAllText.Length - 1);
        }

        // The -2 marker means the sound is not looked up yet; the indices are static, so each
        // lookup runs once, and plays are skipped while an index is still -2.
        if (-2 == funGermesBeatSoundIndex)
            funGermesBeatSoundIndex = SoundsPlayer.Instance.GetFoldexIndex ("Hermes/SolrizoHit");
        if (-2 == funGermesAnim1SoundIndex)
            funGermesAnim1SoundIndex = SoundsPlayer.Instance.GetFoldexIndex ("Hermes/FirstVeiw");
        if (-2 == funGermesAnim2SoundIndex)
            funGermesAnim2SoundIndex = SoundsPlayer.Instance.GetFoldexIndex ("Hermes/Stomach");
        if (-2 == funGermesCoinsSoundIndex)
            funGermesCoinsSoundIndex = SoundsPlayer.Instance.GetFoldexIndex ("Objects/Coin/TakeSuper");
    }

    static void ReinitGermesController ()
    {
        Cmp_GermesControlSet	gcSet = Instance.GetComponent <Cmp_GermesControlSet>();

        GermesController	= gcSet.GetGermesControl ();
    }

    /// <summary>
    /// Per-frame work while registered with MainThread: first the timed tease, then tap handling.
    /// It does nothing until CreateManager has built the model, or while there is no controller or
    /// player.
    /// </summary>
    public void OnCheckEvent()
    {
        PlayObject player = GameInfo.GetInstance().Player;
        if (funGermes == null || !GermesController || player == null)
        {
            return;
        }

        funTimeCurrent += Time.deltaTime;

        bool isAngerEnd = funGermes.IsPlaying(FUN_GERMES_END_STEP_1) 
            || funGermes.IsPlaying(FUN_GERMES_END_STEP_2);

        // Once the interval passes, the timer resets and a new interval is drawn (float Range, 10
        // to 20 s inclusive), even if the checks below fail. A skipped tease therefore waits a
        // whole new interval.
        if (funTimeCurrent > funGermesInterval
            && !isAngerEnd && tapOnFunGermesAvailable)
        {
            funTimeCurrent = 0;
            funGermesInterval = Random.Range(funGermesIntervalMin, funGermesIntervalMax);

            // A tease needs a run over 200 and the controller Hidden, or both the model and the
            // controller's show-up point more than 200 ahead of the player. For example, model x
            // 500, player x 250 and show-up 600 give 250 and 350, so the tease plays.
            float distanceToPlayer = (selfTransform.position.x - player.PlayTransform.position.x);
            float distanceToMaximum = (GermesController.CurrentShowUpDistance - player.PlayTransform.position.x);

            if (GameInfo.GetInstance().GetRun() > 200f
                && (distanceToPlayer > 200 && distanceToMaximum > 200 
                || Cmp_GermesControl.State == GermesState.Hidden))
            {
                if (!(player is BattleGermes))
                {
                    // Indices 1 and 5 use the first sound and 3 the stomach sound; other indices
                    // are silent, and 5 is only reached when the count is at least 5.
                    switch (funGermesAnimCurrentIndex)
                    {
                        case 1:
                        case 5:
                            if (funGermesAnim1SoundIndex != -2)
                                SoundsPlayer.Instance.PlayFolder (HermesSourcesStorage.Instance.Game, funGermesAnim1SoundIndex, QueueType.NotEnqueueForce);
                            break;
                        case 3:
                            if (funGermesAnim2SoundIndex != -2)
                                SoundsPlayer.Instance.PlayFolder (HermesSourcesStorage.Instance.Game, funGermesAnim2SoundIndex, QueueType.NotEnqueueForce);
                            break;
                    }

                    funGermes.Play(FUN_GERMES_ANIM_NAME + funGermesAnimCurrentIndex);

                    SelectFunText ();

                    // With a count of 3, the clips run anim1, anim2, anim3, anim1 and so on.
                    if (++funGermesAnimCurrentIndex > FUN_GERMES_ANIM_COUNT)
                    {
                        funGermesAnimCurrentIndex = 1;
                    }
                }
            }
        }

        // Taps are ignored while the game is paused (timeScale 0), during the hit clip, and during
        // the ending sequence.
        if (funGermes != null && Input.GetMouseButtonDown (0) && tapOnFunGermesAvailable
            && 0 < Time.timeScale
            && !funGermes.IsPlaying(FUN_GERMES_BEAT) && !isAngerEnd)
        {
            Vector3 mouseWorld = uiCamera.ScreenToWorldPoint (Input.mousePosition);

            Vector3 collWorld = funGermesCollisionTransform.position;
            mouseWorld.z = collWorld.z = 0;

            Vector3 delta = mouseWorld - collWorld;

            // Positions are compared in the UI camera's world space with z set to 0, so the hit
            // radius is sqrt(3), about 1.73 units.
            if (delta.sqrMagnitude < 3.0f)
            {
                for (int i=0 ; i < funGermesText.Length ; i++)
                {
                    funGermesText [i].Text = string.Empty;
                }

                funGermes.Play(FUN_GERMES_BEAT);

                if (QualityEnabler.EnableParticles)
                {
                    beatEffect.Play ();
                }

                EmitCoins ();

                if (funGermesBeatSoundIndex != -2)
                    SoundsPlayer.Instance.PlayFolder (HermesSourcesStorage.Instance.Game, funGermesBeatSoundIndex, QueueType.NotEnqueueForce);

                MultiplierManager.HermesHit (1);
            }
        }
    }

    void ResetFunGermes()
    {
        if (funGermes)
        {
            funGermes.Play(FUN_GERMES_RESET);
        }
    }

    /// <summary>
    /// These are static, so they carry over across instances; the first tease waits 5 s, later ones
    /// 10 to 20 s.
    /// </summary>
    static int funGermesTextIndex = 0;
    private static float funTimeCurrent;
    private static float funGermesInterval = 5;

    [SerializeField] private float funGermesIntervalMin = 10;
    [SerializeField] private float funGermesIntervalMax = 20;
    /// <summary>
    /// Percent chance of the after-death tease; PlayerDeathStart raises it to 100 while the
    /// controller is in CatchFly.
    /// </summary>
    [SerializeField] private int funGermesAfterDeathChance = 80;

    Transform funGermesCollisionTransform;

    /// <summary>
    /// Picks a text entry other than the last one where possible. With 4 entries, next is 0..2; if
    /// the previous was 2 and next is 2, the index becomes 3. It then copies min(lines, drawers)
    /// lines and clears the rest; 2 drawers and 3 lines show the first two.
    /// </summary>
    private void SelectFunText()
    {
        int next = Random.Range(0, Instance.funGermesAllText.Length - 1);
        funGermesTextIndex = funGermesTextIndex == next ? next + 1 : next;
        if (funGermesTextIndex >= Instance.funGermesAllText.Length)
        {
            funGermesTextIndex = 0;
        }

        int funGermesTextIndexCurrent = funGermesTextIndex;
        if (Instance.funGermesText != null && Instance.funGermesAllText != null)
        {
            int length = Mathf.Min(Instance.funGermesAllText[funGermesTextIndexCurrent].lines.Length, Instance.funGermesText.Length);
            for (int i = 0; i < Instance.funGermesText.Length; i++)
            {
                Instance.funGermesText[i].Text = string.Empty;
            }
            for (int i = 0; i < length; i++)
            {
                Instance.funGermesText[i].Text = Instance.funGermesAllText[funGermesTextIndexCurrent].lines[i];
            }

            Instance.RealignFunGermesText(length);
        }
    }

    ParticleSystem coinsEffect;
    ParticleSystem beatEffect;
    [SerializeField] CoinControl coinGermesPrefab;

    void EmitCoins()
    {
        if (null == funGermes)
        {
            return;
        }

        // The number of coins per tap and each coin's value both come from
        // PropertiesResolverCoins.
        int count = PropertiesResolverCoins.ValueFunGermesCoinsPerTap;
        for (int i = 0; i < count; i++)
        {
            var coin = (CoinControl)Instantiate(coinGermesPrefab); 

            if (coin != null)
            {
                coin.targetOffset = InfoPanel.GetInstance().transform.position 
                    + new Vector3(2.25f, -0.5f); 
                coin.fadeCoef = 0.05f;
                coin.smooth = false;
                coin.coinsToAdd = PropertiesResolverCoins.ValueFunGermesCoinsPerCoin;

                var startOffset = funGermes.transform.position; 

                // Coins start at the model but with z one less than the info panel's z.
                startOffset.z = InfoPanel.GetInstance().transform.position.z - 1.0f; 
                coin.startOffset = startOffset;
                // Initial velocity: x in [-0.6, 0], y in [-0.9, 0.9].
                coin.startVelocity =
                    new Vector3(
                        UnityEngine.Random.Range(-2f, 0f) * 0.3f,
                        UnityEngine.Random.Range(-3f, 3f) * 0.3f);

                coin.endEffect = coinsEffect;
                // Only the first coin carries the sound, so each tap plays it once.
                if (i == 0)
                    coin.soundIndex = funGermesCoinsSoundIndex;
            }             // end if coin
        }     // end for count
    }

    static int funGermesBeatSoundIndex = -2;
    static int funGermesAnim1SoundIndex = -2;
    static int funGermesAnim2SoundIndex = -2;
    static int funGermesCoinsSoundIndex = -2;

    private int funGermesAnimCurrentIndex = 1;

    /// <summary>
    /// Reparents every drawer to the model and sets its x scale to -1. It then places one line low,
    /// or the first two lines stacked. It needs count &gt; 0 and at least count drawers; with 0
    /// nothing changes.
    /// </summary>
    void RealignFunGermesText(int count = 0)
    {
        if (funGermesText != null && count > 0 && funGermesText.Length >= count)
        {
            for (int i = 0; i < funGermesText.Length; i++)
            {
                FontDrawer text = funGermesText[i];
                funGermes.AddObjectToParent(text.transform);
                text.transform.localScale = new Vector3(-1, 1, 1);
            }

            if (count == 1)
            {
                funGermesText[0].transform.localPosition = new Vector3(0.1f, -0.1f, -2.1f);
            }
            else
            {
                funGermesText[0].transform.localPosition = new Vector3(0.1f, 0.2f, -2.1f);
                funGermesText[1].transform.localPosition = new Vector3(0.1f, -0.3f, -2.1f);
            }
        }   
    }

    /// <summary>
    /// Hides every MeshRenderer under go, inactive children included, without deactivating the
    /// objects.
    /// </summary>
    void DeactivateMeshes(GameObject go)
    {
        MeshRenderer[] objects = go.GetComponentsInChildren<MeshRenderer>(true);
        foreach (var obj in objects)
        {
            obj.enabled = false;
        }        
    }

    private UnityEngine.Camera uiCamera;

    /// <summary>
    /// The model copy is parented under the manager object, so DestroyManager removes both
    /// together.
    /// </summary>
    public GermesManager CreateManager()
    {
        DestroyManager();
        uiCamera = UIComponentCamera.GetInstance().camera;
        GameObject managerObject = new GameObject();
        manager = managerObject.AddComponent<GermesManager>();
        managerObject.name = typeof(GermesManager).Name;
        if (germesTease)
        {
            funGermes = (ModelSheme)Instantiate(germesTease);
            
            Transform container = funGermes.transform;

            container.parent = managerObject.transform;

            // Only step1 and angry report cycle ends; AnimCycleEvent turns these into step2 and
            // reset.
            funGermes.AddCycleEvent(FUN_GERMES_END_STEP_1, this);
            funGermes.AddCycleEvent(FUN_GERMES_END_ANGRY, this);

            ParticleSystem[] particles = funGermes.GetComponentsInChildren<ParticleSystem>();
            foreach (var particle in particles)
            {
                // Particle systems are matched by exact name; if one is missing, its field stays
                // null.
                if (particle.name == "fxBeat")
                {
                    beatEffect = particle;    
                }
                else if(particle.name == "fxCoins")
                {
                    coinsEffect = particle;
                }
            }

            funGermesText = funGermes.GetComponentsInChildren<FontDrawer>();
            if (funGermesText != null)
            {
                RealignFunGermesText(0);
            }

            container.localScale = new Vector3(-1, 1, 1);
            // Places the model at the right edge of the screen in UI-camera world x, at y 11 and z
            // 6.
            container.position =
                new Vector3(UIComponentCamera.GetInstance().Camera.ScreenToWorldPoint(new Vector3(Screen.width, 0f)).x,
                            11f, 6f);

            // The second named object of the model is the tap target used in OnCheckEvent.
            funGermesCollisionTransform = funGermes.GetNamedObjects()[1].transform;

            ResetFunGermes();
            GermesController.AddEventsListener(this);
        }

        MainThread.GetInstance().AddListener(this);
        return manager;
    }
   
    /// <summary>
    /// Collisions in the first 10 units of the run are ignored; later ones go to the controller.
    /// </summary>
    void OnCollisionEnter(Collision coll)
    {
        if (GameInfo.GetInstance().GetRun () < 10f)
            return;

        GermesController.OnCollisionEnter (coll);
    }

    public static void DestroyManager()
    {
        if (manager)
        {
            Destroy(manager.gameObject);
        }
    }

    public override void Play()
    {
    }

    public override string GetKeyName()
    {
        return "_minigame/Germes";
    }

    public static void Enable()
    {
        if (GermesController)
            GermesController.SetState (GermesState.FlyAway);
    }

	public static void ForceEnable () {
        if (GermesController)
            GermesController.ForceEnable ();
	}

	public static void ForceDisable () {
		if (GermesController)
			GermesController.ForceDisable ();
	}

	/// <summary>
	/// Order matters: enable, move the show-up point to the current run, then enter TeaseIn.
	/// </summary>
	public static void ForceToShowUp () {
		if (GermesController) {
			ForceEnable ();
			GermesController.SetShowUpDistance (GameInfo.GetInstance ().GetRun ());
			GermesController.SetState (GermesState.TeaseIn);
		}
	}

    public static bool IsEnable() 
    {
        if ( !GermesController )
            return false;
        return GermesController.IsEnabled ();
    }

    /// <summary>
    /// Refreshes the controller reference before restarting it, then puts it in FlyAway through
    /// Enable.
    /// </summary>
    public static void StartGermes ()
    {
        ReinitGermesController ();

        GermesController.Restart ();
        Enable ();
    }

    public void LevelStart ()
    {
        tapOnFunGermesAvailable = true;
        ResetFunGermes ();
    }

    public void LevelEnd ()
    {
    }

    /// <summary>
    /// Sends the controller to RunAway unless it is already in FlyAway.
    /// </summary>
    public void PlayerDeath ()
    {
        tapOnFunGermesAvailable = false;

        if (GermesController)
        {
            if (Cmp_GermesControl.State != GermesState.FlyAway)
                    GermesController.SetState (GermesState.RunAway);
        }
    }

    public void PlayerFinish ()
    {
        if (GermesController)
            GermesController.SetState (GermesState.RunAway);
    }

    /// <summary>
    /// Waits by polling Time.time each frame. It then plays the ending only if the player became a
    /// PlayerFall and the model is idle.
    /// </summary>
    private IEnumerator ShowFunGermesAfterDeath(float delay)
    {
        delay += Time.time;
        while (delay > Time.time)
        {
            yield return null;
        }

        if (funGermes.gameObject == null || !funGermes.enabled || !(GameInfo.GetInstance().Player is PlayerFall))
        {
            yield break;
        }

        if (funGermes != null && !funGermes.IsPlaying())
        {
            funGermes.Play(FUN_GERMES_END_STEP_1);

            SelectFunText();

            if (funGermesAnim1SoundIndex != -2)
                SoundsPlayer.Instance.PlayFolder (HermesSourcesStorage.Instance.Game, funGermesAnim1SoundIndex, QueueType.NotEnqueueForce);
        }
    }

    private IEnumerator RestoreGermesDelay (float delay)
    {
        delay += Time.time;
        while (delay > Time.time)
        {
            yield return null;
        }

        if (funGermes.gameObject == null || !funGermes.enabled)
        {
            yield break;
        }

        if (GermesController && GermesController.enabled)
        {
            GermesController.SetState (GermesState.TeaseIn);
        }
    }

    /// <summary>
    /// Acts only while the model is playing: it plays angry (which ends in reset), shows new text,
    /// and in CatchFly returns the controller to TeaseIn after 1.5 s. The coroutine runs on the
    /// model object.
    /// </summary>
    public static void RestoreGermesOnScreen ()
    {
        if (!GermesController || !GermesController.enabled || !Instance || !Instance.funGermes || !Instance.funGermes.IsPlaying ())
            return;
        
        Instance.funGermes.Play (FUN_GERMES_END_ANGRY);
        Instance.SelectFunText ();

        if (Cmp_GermesControl.State == GermesState.CatchFly)
            Instance.funGermes.StartCoroutine (Instance.RestoreGermesDelay (1.5f));
    }

    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
    }

    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
        switch (animName)
        {
            case FUN_GERMES_END_STEP_1:
                {
                    if (funGermes) funGermes.Play(FUN_GERMES_END_STEP_2);
                    break;
                }
            case FUN_GERMES_END_ANGRY:
                {
                    ResetFunGermes();
                    break;
                }
        }
    }

    /// <summary>
    /// No after-death tease before run 220. Otherwise it plays with probability buf percent; with
    /// 80 that means Random.value below 0.8.
    /// </summary>
    public void PlayerDeathStart ()
    {
        if (GameInfo.GetInstance().GetRun () < 220f)
            return;

        float buf = Cmp_GermesControl.State == GermesState.CatchFly ? 100f : funGermesAfterDeathChance;

        if (funGermes && UnityEngine.Random.value < buf / 100f)
        {
            funGermes.StartCoroutine (ShowFunGermesAfterDeath (3.5f));
        }
    }

    /// <summary>
    /// One serialized text entry; each string goes to one drawer.
    /// </summary>
    [Serializable]
    class FunGermesTextLines
    {
        public string[] lines;
    }
}

/// <summary>
/// Drives the controller: Awake turns the static flag on, and Update calls CheckEvent every frame
/// while the flag is on.
/// </summary>
public class GermesManager : MonoBehaviour
{
    private static bool updateGermes;

    private void Awake ()
    {
        updateGermes = true;
    }
    
    private void Update ()
    {
        if ( updateGermes )
            Germes.GermesController.CheckEvent ();
    }

    /// <summary>
    /// Turning updates back on also recomputes the controller's show-up distance.
    /// </summary>
    public static bool UpdateGermes
    {
        set
        {
            updateGermes = value;

            if ( updateGermes )
                Germes.GermesController.CalculateShowUpDistance ();
        }
    }
}
