/*
 * Manages a stack of creatures riding on the player's head. It creates them and places them on an
 * arc, kills them one at a time by day or after a queued request, and at night spawns a roaming
 * creature ahead of the player at random intervals while a level runs. It also plays day and night
 * sounds when the sky state flips. Awake sets the singleton and registers the main-thread
 * listener, and the level callbacks switch night spawning on or off.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class SheepocabraOnHeadController : MonoBehaviour, IMainThread
{
    private static SheepocabraOnHeadController instance = null;
    public static SheepocabraOnHeadController Instance { get { return instance; } }

    private const string SOUNDS_SUNRISE = "Hero/Sheepokabra/day/start_day";
    private const string SOUNDS_NIGHT = "Hero/Sheepokabra/night/start_night";
    private const string SOUNDS_SUNRISE_PLAYER = "Hero/BonusTake/hero_emo_calm_01";
    private const string SOUNDS_NIGHT_PLAYER = "Hero/Sheepokabra/night/what_was_that";
    [SerializeField]
    private SheepocabraOnHead sheepocabraOnHead;
    [SerializeField]
    public float distance = 0.75f;
    public float maxTimeDelay = 0.2f;
    /// <summary>
    /// Caps the count in CanAdd together with the fake count, and also scales the arc spacing in
    /// Add.
    /// </summary>
    public int maxSheepocabas = 5;
    public float jumpPenalty = 0.1f;
    private float timeDelay = 0f;
    [SerializeField]
    private float minTimeSheepocabra = 10;
    [SerializeField]
    private float maxTimeSheepocabra = 20;
    private float currSheepocabraTime;
    private float nextSheepocabraTime;
    private bool isRun = false;
    /// <summary>
    /// Set by KillAllSheepocabras(true) so Update drains riders even at night. It is cleared when
    /// CountOfLive reaches 0 or when a rider is added.
    /// </summary>
    private bool queueKill = false;
    public int CountOfLive { get; private set; }
    public bool Scratche { get; set; }
    public int FakeSheepocabras { get; set; }

    void Awake()
    {
        instance = this;
        timeDelay = 0;
        FakeSheepocabras = 0;
        MainThread.GetInstance().AddListener(this);
        nextSheepocabraTime = Random.Range(minTimeSheepocabra, maxTimeSheepocabra);
        currSheepocabraTime = 0;
        isRun = false;
        Scratche = false;
        queueKill = false;
    }

    private List<SheepocabraOnHead> sheepocabras = new List<SheepocabraOnHead>();

    /// <summary>
    /// Places one rider at slot i on an arc. The slot is shifted by the fake count (minus one when
    /// that count is above 1). The angle is i / (max * 1.25) quarter turns, x moves back by the
    /// sine and y moves up by the cosine. Example with max 5, distance 0.75, no fakes and slot 2:
    /// y_delt is 0.32, the angle is about 0.503 rad, x moves by -0.723 and y by 0.75 + 1.314 =
    /// 2.06.
    /// </summary>
    void Add(Vector3 pos, int i, SheepocabraOnHead s)
    {
        var fakesheep = FakeSheepocabras;
        if (fakesheep > 1) fakesheep--;
        i += fakesheep;
        float y_delt = i / (maxSheepocabas * 1.25f);
        float dA = y_delt * Mathf.PI / 2f;
        // When fakes are present, the arc is moved 0.25 forward in x and starts 0.5 above instead
        // of 0.75.
        if (fakesheep == 0)
            pos.x -= i * distance * Mathf.Sin(dA);
        else
            pos.x -= i * distance * Mathf.Sin(dA)-0.25f;
        if (fakesheep == 0)
            pos.y += 0.75f + i * distance * Mathf.Cos(dA);
        else
        pos.y += 0.5f + i * distance * Mathf.Cos(dA);
        pos.z = 0;
        s.Shift = i;
        s.transform.localPosition = pos;
        // The collider's world z is zeroed. Its local z then sets the visual's depth, which steps
        // 0.01 per slot so each slot gets its own depth.
        Collider c = s.GetComponent<Collider>();
        Vector3 cp = c.transform.position;
        cp.z = 0;
        c.transform.position = cp;
        cp = c.transform.localPosition;
        pos = s.visualTrans.localPosition;
        pos.z = -cp.z - (float)i * 0.01f - 0.5f;
        s.visualTrans.localPosition = pos;
        // The bottom slot is tilted 120 degrees. Other slots tilt 85 degrees plus 90 times y_delt,
        // for example 113.8 degrees for y_delt 0.32.
        if (i == 0)
        {
            s.transform.localRotation = Quaternion.Euler(0f, 0f, 120f);
        }
        else
        {
            s.transform.localRotation = Quaternion.Euler(0f, 0f, 85f + 90f * y_delt);
        }
    }

    /// <summary>
    /// With all set, every existing rider is re-parented and re-placed in list order without
    /// creating a new one. Otherwise a new rider is instantiated, counted as live, and placed in
    /// the slot of the first dead rider, or after the last one if none is dead.
    /// </summary>
    public void AddSheepocabra(ModelSheme ms, bool all = false)
    {
        queueKill = false;
        PlayObject pl = GameInfo.GetInstance().Player;
        if (all)
        {
            for (int i = 0; i < sheepocabras.Count; i++)
            {
                ms.AddObjectToParent(sheepocabras[i].transform, 0);
                var pos = sheepocabras[i].transform.localPosition;
                Add(pos, i, sheepocabras[i]);
                sheepocabras[i].tag = pl.tag;
            }
        }
        else
        {
            CountOfLive++;
            SheepocabraOnHead s = Instantiate(sheepocabraOnHead) as SheepocabraOnHead;
            s.tag = pl.tag;
            ms.AddObjectToParent(s.transform, 0);
            var pos = s.transform.localPosition;

            int count = sheepocabras.Count;
            for (int i = 0; i < sheepocabras.Count; i++)
            {
                if (sheepocabras[i].isDead)
                {
                    count = i;
                    break;
                }
            }
            Add(pos, count, s);

            sheepocabras.Add(s);
            s.HeadSound();
        }
    }

    public void RemoveParents()
    {
        for (int i = 0; i < sheepocabras.Count; i++)
        {
            sheepocabras[i].transform.parent = null;
        }
    }
    public int Count
    {
        get
        {
            return sheepocabras.Count;
        }
    }

    /// <summary>
    /// Fake riders count against the maximum, and nothing can be added while Scratche is set.
    /// </summary>
    public bool CanAdd
    {
        get
        {
            return maxSheepocabas > sheepocabras.Count + FakeSheepocabras && !Scratche;
        }
    }

    void Update()
    {
        // Sunrise and Day count as day. The day flag starts false and becomes true once the night
        // sounds play. As a result, the night sounds fire on the first non-day sky, and the day
        // sounds fire only on a later return to Sunrise or Day.
        var sky = BackgroundController.Instance.CurrentNychthemeron() == SkyState.Sunrise || BackgroundController.Instance.CurrentNychthemeron() == SkyState.Day;
        if (day && sky)
        {
            SoundsPlayer.Instance.PlayClip(ObjectsSourcesStorage.Instance.AudioSourceDayNight, SOUNDS_SUNRISE, QueueType.NotEnqueueForce);
            StartCoroutine(SunrisePlayer());
            day = false;
        }
        else if (!day && !sky)
        {
            SoundsPlayer.Instance.PlayClip(ObjectsSourcesStorage.Instance.AudioSourceDayNight, SOUNDS_NIGHT, QueueType.NotEnqueueForce);
            StartCoroutine(NightPlayer());
            day = true;
        }

        if (sky)
            Sheepocabra.firstNight = true;
        if (sheepocabras.Count > 0)
        {
            // By day, or while a queued kill is pending, one rider is killed every maxTimeDelay
            // seconds with coin set. At the 0.2 default, five riders take about one second to
            // clear.
            if (sky || queueKill)
            {
                timeDelay += Time.deltaTime;
                if (timeDelay >= maxTimeDelay)
                {
                    KillSheepocabra(true);
                    timeDelay = 0;
                    if (CountOfLive <= 0)
                    {
                        queueKill = false;
                    }
                }
            }
        }
        PlayObject p = GameInfo.GetInstance().Player;


        // Night spawning runs only during a level and when the player is not a BattleGermes. Each
        // creature appears 20 units ahead of the player and 2 units above the ground's y.
        if (isRun && BackgroundController.Instance.CurrentNychthemeron() == SkyState.Night && !(p is BattleGermes))
        {
            currSheepocabraTime += Time.deltaTime;

            if (currSheepocabraTime >= nextSheepocabraTime)
            {
                Vector3 pos = new Vector3(GameInfo.GetInstance().Player.transform.position.x, Ground.GetInstance().transform.position.y + 2.0f, GameInfo.GetInstance().Player.transform.position.z);
                pos.x += 20.0f;
                PlayObjectStorage.GetInstance().CreatePlayObjectByName("_obstacles/Sheepocabra", pos, Quaternion.identity, null, false);
                nextSheepocabraTime = Random.Range(minTimeSheepocabra, maxTimeSheepocabra);
                currSheepocabraTime = 0;
            }
        }
    }

    private bool day = false;
    IEnumerator SunrisePlayer()
    {
        yield return new WaitForSeconds(3);
        SoundsPlayer.Instance.PlayClip(PlayerSourcesStorage.Instance.AudioSourceReplic, SOUNDS_SUNRISE_PLAYER, QueueType.Enqueue);
    }

    IEnumerator NightPlayer()
    {
        yield return new WaitForSeconds(3);
        SoundsPlayer.Instance.PlayClip(PlayerSourcesStorage.Instance.AudioSourceReplic, SOUNDS_NIGHT_PLAYER, QueueType.Enqueue);
    }

    /// <summary>
    /// Scans from the end for the newest live rider. A disabled one is force-killed and null is
    /// returned; an enabled one dies normally and is returned. Returns null when no rider is alive.
    /// </summary>
    public SheepocabraOnHead KillSheepocabra(bool coin = false)
    {
        for (int i = sheepocabras.Count - 1; i >= 0; i--)
        {
            SheepocabraOnHead s = sheepocabras[i];
            if (!s.isDead)
            {
                if (!s.enabled)
                {
                    CountOfLive--;
                    s.forceDie();
                    return null;
                }
                else
                {
                    CountOfLive--;
                    s.Die(coin);
                    return s;
                }
            }
        }
        return null;
    }

    public void RemoveFromList(SheepocabraOnHead sheepocabra)
    {
        sheepocabras.Remove(sheepocabra);
    }

    /// <summary>
    /// Kills every live rider from index start onward. After a force kill, the index steps back so
    /// the same index is checked again.
    /// </summary>
    public void KillAllSheepocabras(int start)
    {
        for (int i = start; i < sheepocabras.Count; i++)
        {
            if (sheepocabras[i].isDead)
                continue;
            if (!sheepocabras[i].enabled)
            {
                sheepocabras[i].forceDie();
                CountOfLive--;
                i--;
            }
            else
            {
                CountOfLive--;
                sheepocabras[i].Die(false);
            }
        }
    }
    /// <summary>
    /// With queue set, only raises the flag so Update drains riders gradually. Otherwise, each pass
    /// detaches and force-kills the rider at index 0 and decrements CountOfLive.
    /// </summary>
    public void KillAllSheepocabras(bool queue = false)
    {
        if (queue)
        {
            queueKill = true;
        }
        else
        {
            for (int i = 0; i < sheepocabras.Count; i--, i++)
            {
                sheepocabras[i].transform.parent = null;
                sheepocabras[i].forceDie();
                CountOfLive--;
            }
        }
    }

    /// <summary>
    /// Clears the riders at once, resets the live count and enables night spawning.
    /// </summary>
    public void LevelStart()
    {
        KillAllSheepocabras(false);
        CountOfLive = 0;
        isRun = true;
    }

    public void LevelEnd()
    {
        isRun = false;
    }

    public void PlayerDeath()
    {
        isRun = false;
    }

    public void PlayerFinish()
    {

    }

    public void PlayerDeathStart()
    {
        isRun = false;
    }

}
