/*
 * Slows the game while the time bonus is active and restores the speed afterwards. ActivateBonus
 * saves the current time scale and sets the slow one. OnUpdate eases Time.timeScale toward the
 * slow value while the bonus is active, and back toward the saved value while it flies out or is
 * destroyed, pulsing once per accumulated second. Each easing step also sets the pitch of the
 * active audio sources to match the time scale.
 */
using UnityEngine;

/// <summary>
/// Бонус времени. Замедляет игру при соприкосновении игрока.
/// </summary>
public class BonusTime : Bonus
{
    /// <summary>
    /// Путь к звуку бонуса. 
    /// </summary>
    private const string SOUNDS_BONUS_TIME = "Objects/TimeBonus";

    /// <summary>
    /// Текущее время удара.
    /// </summary>
    private float pulseTime;

    /// <summary>
    /// Замедление.
    /// </summary>
    [SerializeField]
    private float timeScale = 0.5f;
    /// <summary>
    /// Holds the time scale from before activation so that deactivation can restore it.
    /// </summary>
    private float lastTimeScale = 1f;

    public override string GetKeyName()
    {
        return "_obstacles/bonusTime";
    }

    protected override void ActivateBonus()
    {
        // A second pickup while the bonus is active keeps the first activation and the time scale
        // it saved.
        if (state == States.Activated) {
            return;
        }

        activeTime = PropertiesResolverTime.ValueActiveTimeBonus;

        base.ActivateBonus();

        lastTimeScale = Time.timeScale;
        GameInfo.GetInstance().TimeScale = timeScale;
        Time.timeScale = timeScale;

        pulseTime = 0f;

        PlaySound(SOUNDS_BONUS_TIME);
    }

    protected override void OnDeactivate()
    {
        if (state == States.Activated) {
            GameInfo.GetInstance().TimeScale = lastTimeScale;
            UpdateSoundPich();

            base.OnDeactivate();
        }
    }

    public override bool ChanceToCreate
    {
        // Random.Range with ints excludes 100, so a chance value of 30 passes for 30 of the 99
        // possible draws.
        get { return Random.Range(1, 100) <= PropertiesResolverTime.ValueViewChanceTotal; }
    }

    public override void DestroyThis()
    {
        base.DestroyThis();

        // Snaps straight to the scale stored in GameInfo instead of easing toward it.
        Time.timeScale = GameInfo.GetInstance().TimeScale;
        UpdateSoundPich();
    }

    protected override void OnUpdate()
    {
        switch (state)
        {
            case States.Activated:
                // Each update closes a tenth of the gap: going from 1 toward 0.5 gives 0.95, then
                // 0.905.
                Time.timeScale = Mathf.Lerp(Time.timeScale, timeScale, .1f);

                pulseTime += Time.fixedDeltaTime;
                if (pulseTime >= 1f)
                {
                    Pulse();
                    pulseTime = 0f;
                }

                UpdateSoundPich();

                break;
            case States.FlyOut:
            case States.Destroy:
                Time.timeScale = Mathf.Lerp(Time.timeScale, lastTimeScale, .1f);

                UpdateSoundPich();

                break;
        }

        base.OnUpdate();
    }

    private void UpdateSoundPich()
    {
        AudioSource[] audioSources = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
        foreach(AudioSource audioSource in audioSources) {
            audioSource.pitch = Time.timeScale;
        }
    }
}
