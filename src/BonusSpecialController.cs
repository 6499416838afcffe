/*
 * Calls BonusSpecial.New at random intervals of minTime to maxTime seconds during event levels.
 * The component starts disabled, and MainThread's LevelStart and LevelEnd turn it on and off.
 */
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Контроллер спец. бонусов.
/// </summary>
public class BonusSpecialController : MonoBehaviour, IMainThread
{
    private float time;
    private float timeTarget;

    [SerializeField]
    private float minTime = 10f;
    [SerializeField]
    private float maxTime = 30f;

    private void Start()
    {
        enabled = false;
        MainThread.GetInstance().AddListener(this);
    }

    private void Update()
    {
        // On the frame the target is reached, no time is added, and a fresh random target starts
        // counting from zero.
        if (time >= timeTarget)
        {
            time = 0f;
            timeTarget = Random.Range(minTime, maxTime);

            BonusSpecial.New();
        }
        else
        {
            float timeLeft = Time.deltaTime;
            if (BackgroundController.Instance.CurrentBG == BackgroundType.FROZEN)
            {
                // A frozen background makes the timer run three times as fast, so a 12 s target
                // passes after 4 s.
                timeLeft *= 3f;
            }

            time += timeLeft;
        }
    }

    public void LevelStart()
    {
        if (EventTimer.IsEvent)
        {
            enabled = true;
            timeTarget = Random.Range(minTime, maxTime);
            time = 0f;
        }
        else
        {
            enabled = false;
        }
    }

    public void LevelEnd()
    {
        enabled = false;
    }

    public void PlayerDeath()
    {
    }

    public void PlayerFinish()
    {
    }

    public void PlayerDeathStart()
    {
    }
}
