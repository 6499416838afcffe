/*
 * Drives the special coin counter and the event countdown shown during an event. Start registers
 * the static Instance and, while an event runs, hooks into MainThread so LevelStart can show or
 * hide the whole bag for each level. While the component is enabled, Update keeps the countdown
 * text current. Change, which the Collected setter calls, replays the show-up animation, rewrites
 * the count and plays a purchase sound. Hide turns off every child sprite and the component
 * itself, which stops Update.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class BonusSpecialBag : MonoBehaviour, IMainThread
{
    public static BonusSpecialBag Instance { get; private set; }

    [SerializeField]
    private exSpriteFont text;
    [SerializeField]
    private exSpriteFont textDown;
    [SerializeField]
    private exSpriteFont timer;
    [SerializeField]
    private exSpriteFont timerHead;

    private Interpolator inter;
    private float time;

    /// <summary>
    /// Starts true so the bag stays shown until Start or LevelStart reads EventTimer.
    /// </summary>
    private bool isEvent = true;

    private void Update()
    {
        if (!isEvent)
        {
            Hide();
            return;
        }

        // The timer shows unless the result screen shows its missions with neither pause menu open.
        bool enabled = RSManager.curState != ResultScreenState.ShowMissions || InGamePauseMenu.GetInstance().Paused || LevelInGameMenu.GetInstance().Paused;
        if (timer.enabled != enabled)
        {
            timerHead.enabled = timer.enabled = enabled;
            if (enabled) UpdateTimer();
        }

        // Adds the fixed step once per frame, so with a 0.02 s step the text refreshes every 11
        // frames.
        time += Time.fixedDeltaTime;
        if (time > .2f)
        {
            time = 0f;
            if (enabled) UpdateTimer();
        }
    }

    private void UpdateTimer()
    {
        string t = EventTimer.FormattedTimer;
        if (timer.text != t) timer.text = t;
    }

    public void Change()
    {
        // Returns early while the bag is hidden, so a hidden bag neither animates nor plays the
        // sound.
        if (!enabled) return ;

        // An animation that is already playing is not restarted; only the text and the sound
        // update.
        if (!inter.isPlaying)
        {
            inter.SetState(InterpolationState.Hide);
            inter.SetState(InterpolationState.ShowUp);
            inter.Play();
        }
        RefreshText();
        SoundsPlayer.Instance.PlayFolder(ObjectsSourcesStorage.Instance.AudioSourceSpecialBonusGet, "Market/Buy", QueueType.NotEnqueueForce);
    }

    public void LevelStart()
    {
        isEvent = EventTimer.IsEvent;
        if (!isEvent)
        {
            Hide();
            BonusSpecialUI.Instance.Disable();
        }
        else
        {
            foreach (var item in GetComponentsInChildren<exSpriteBase>())
            {
                item.enabled = true;
            }
            if (!enabled) enabled = true;
            BonusSpecialUI.Instance.Enable();
        }
    }

    public void LevelEnd()
    {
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

    private void RefreshText()
    {
        // With 3 collected and a gift count of 10, both fonts show 3/10.
        textDown.text = text.text = BonusSpecial.Collected + "/" + SpecialRewards.Instance.COUNT_TO_GIFT;
    }

    private void Hide()
    {
        foreach (var item in GetComponentsInChildren<exSpriteBase>())
        {
            item.enabled = false;
        }
        if (enabled) enabled = false;
        timer.enabled = false;
        timerHead.enabled = false;
    }

    private void Start()
    {
        Instance = this;

        inter = GetComponent<Interpolator>();
        inter.SetState(InterpolationState.ShowUp);

        RefreshText();

        isEvent = EventTimer.IsEvent;
        if (!isEvent)
        {
            Hide();
        }
        else
        {
            if (!enabled) enabled = true;

            MainThread.GetInstance().AddListener(this);
        }
    }
}
