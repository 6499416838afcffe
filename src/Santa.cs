/*
 * Drives a one-shot Santa flyover: StartFly resets and shows the sled, then Update steps a Hide,
 * Fly, Fight, Fall state machine timed by the TIME_TO constants. Sheep positions are stored as
 * offsets from the Santa sprite in Start. The sheep are detached during the fight, then scattered
 * and reparented for the fall. The end of Fall, or any call to Hide, hides every child sprite and
 * the SantaPresents singleton, whose drop begins when Fight ends.
 */
using System;
using UnityEngine;

public class Santa : MonoBehaviour {
    /// <summary>
    /// Set in Start; other scripts reach the single Santa through it.
    /// </summary>
    public static Santa Instance { get; private set; }
    public const float TIME_TO_FIGHT = 15;
    public const float TIME_TO_FALL = 3;
    public const float TIME_TO_DOWN = 5;

    private const float SHEEPS_DISTANCE = 3;
    private const string NORMAL_SPRITE = "Pizda_sante_santa";
    private const string FALL_SPRITE = "Pizda_sante_santa_pizda";
    private const string FIGHT_SPRITE = "";

    private Transform selfTransform;
    private float time;
    private SantaState state;

    [SerializeField]
    private Transform startPos;
    [SerializeField]
    private Transform fightPos;
    [SerializeField]
    private Transform downPos;
    [SerializeField]
    private exSprite santaSprite;
    [SerializeField]
    private Transform[] sheeps;
    /// <summary>
    /// Offsets from the Santa sprite to each sheep, taken in Start; Refresh reads them, so Refresh
    /// must not run before Start.
    /// </summary>
    private Vector3[] sheepsPos;

    private Transform SelfTransform {
        get
        {
            if (selfTransform == null)
            {
                selfTransform = transform;
            }
            return selfTransform;
        }
    }

    /// <summary>
    /// Refresh ends by calling Hide, so the Fly state and visibility have to be set after it.
    /// </summary>
    public void StartFly() {
        Refresh();
        state = SantaState.Fly;
        SetVisible(true);
    }

    public void Hide() {
        SetVisible(false);
        SantaPresents.Instance.Hide();
        state = SantaState.Hide;
    }

    /// <summary>
    /// Puts the sheep back at their original offsets, parented to Santa with no rotation, which
    /// undoes the scattering done when Fight ends.
    /// </summary>
    public void Refresh() {
        SelfTransform.position = startPos.position;
        time = 0;
        santaSprite.SetSprite(santaSprite.atlas, santaSprite.atlas.GetIndexByName(NORMAL_SPRITE));

        for (int i = 0; i < sheeps.Length; ++i)
        {
            sheeps[i].position = santaSprite.transform.position - sheepsPos[i];
            sheeps[i].parent = SelfTransform;
            sheeps[i].rotation = Quaternion.identity;
        }
        Hide();
    }

    private void SetVisible(bool visible) {
        foreach (var r in GetComponentsInChildren<exSprite>())
        {
            r.enabled = visible;
        }
    }

	private void Start () {
        Instance = this;
        state = SantaState.Hide;
        sheepsPos = new Vector3[sheeps.Length];
        for (int i = 0; i < sheeps.Length; ++i)
        {
            sheepsPos[i] = santaSprite.transform.position - sheeps[i].position;
        }
	}
	
	private void Update () {
        if (state == SantaState.Hide)
        {
            return;
        }
        time += Time.deltaTime;
        switch (state)
        {
            case SantaState.Fly: {
                // At 7.5 seconds t is 0.5, so Santa is halfway from startPos to fightPos; Min
                // keeps a frame that overshoots from going past fightPos.
                float t = time / TIME_TO_FIGHT;
                SelfTransform.position = Vector3.Lerp(startPos.position, fightPos.position, Mathf.Min(1, t));
                if (t >= 1)
                {
                    time = 0;
                    state = SantaState.Fight;
                    santaSprite.SetSprite(santaSprite.atlas, santaSprite.atlas.GetIndexByName(FIGHT_SPRITE));
                    foreach (var sheep in sheeps)
                    {
                        // Setting parent keeps each sheep's world position, so the sheep stay put
                        // while Santa moves during the fight.
                        sheep.parent = SelfTransform.parent;
                    }
                }
            }
            break;
            case SantaState.Fight: {
                float t = time / TIME_TO_FALL;
                // For the first half of TIME_TO_FALL, which is 1.5 seconds, Santa rises 0.1 units
                // per second, then shakes around fightPos.
                if (t <= 0.5f)
                {
                    SelfTransform.position += new Vector3(0, Time.deltaTime * 0.1f, 0);
                }
                else
                {
                    SelfTransform.position = ShakeVector(fightPos.position, 1.0f);
                }
                if (t >= 1)
                {
                    time = 0;
                    state = SantaState.Fall;
                    santaSprite.SetSprite(santaSprite.atlas, santaSprite.atlas.GetIndexByName(FALL_SPRITE));
                    SantaPresents.Instance.Show();
                    foreach (var sheep in sheeps)
                    {
                        sheep.rotation = Quaternion2DHelper.RotationWithDegrees(UnityEngine.Random.Range(0, -90.0f));
                        // Each sheep lands at a random point within 3 units of the sprite on every
                        // axis before it is reparented to Santa.
                        sheep.position = santaSprite.transform.position + new Vector3(UnityEngine.Random.Range(-SHEEPS_DISTANCE, SHEEPS_DISTANCE),
                                                                                      UnityEngine.Random.Range(-SHEEPS_DISTANCE, SHEEPS_DISTANCE),
                                                                                      UnityEngine.Random.Range(-SHEEPS_DISTANCE, SHEEPS_DISTANCE));
                        sheep.parent = SelfTransform;
                    }
                }
            }
            break;
            case SantaState.Fall: {
                // Fall lasts TIME_TO_DOWN, the same span SantaPresents uses for its drop.
                float t = time / TIME_TO_DOWN;
                SelfTransform.position = Vector3.Lerp(fightPos.position, downPos.position, Mathf.Min(1, t));
                if (t >= 1)
                {
                    Hide();
                }
            }
            break;
        }
	}

    /// <summary>
    /// Moves pos at most twice the frame time toward a random point up to random units away on each
    /// axis; because each call starts from the given pos, repeated calls jitter around it without
    /// drifting.
    /// </summary>
    public static Vector3 ShakeVector(Vector3 pos, float random)
    {
        return Vector3.MoveTowards(pos, pos + new Vector3(UnityEngine.Random.Range(-random,random), UnityEngine.Random.Range(-random, random),UnityEngine.Random.Range(-random, random)), Time.deltaTime * 2);
    }
}
