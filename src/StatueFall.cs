/*
 * Drops a statue from a set height to the ground over a set time along a curve, playing a fall
 * sound at the start. When the time runs out, it disables itself. If the main thread is
 * initialised, it then spawns two dust splashes and asks the level generator to show the menu
 * after a delay.
 */
using UnityEngine;

/// <summary>
/// Статуя для анимации падения
/// </summary>
public class StatueFall : PlayObject
{
    private const string FALL_SOUND = "Objects/Statue/Fall";
    /// <summary>
    /// The value -2 marks the sound index as not yet looked up; the index is static and shared by
    /// all instances.
    /// </summary>
    private static int fallSoundIndex = -2;

    [SerializeField]
    private LevelGenerator levelGenerator;

    [SerializeField]
    private AnimationCurve velocityCurve;
    private float time;

    [SerializeField]
    private float groundY = 1.537368f;

    [SerializeField]
    private float fallFromY = 100f;

    [SerializeField]
    private float fallLengthTime = 3f;

    [SerializeField]
    private float showGameOverMenuAfterTime = 1f;

    public override void Initialize(bool firstInit = false)
    {
        Vector3 pos = transform.position;
        pos.y = fallFromY;
        transform.position = pos;

        time = 0f;
        enabled = true;

        if (fallSoundIndex == -2)
        {
            fallSoundIndex = SoundsManager.Instance.GetFolderIndex(FALL_SOUND);
        }
        SoundsPlayer.Instance.PlayFolder(ObjectsSourcesStorage.Instance.AudioSourceStatue, fallSoundIndex);
    }

    public override string GetKeyName()
    {
        return "_obstacles/HighScoreStatueFall";
    }

    void Update()
    {
        if (time >= fallLengthTime)
        {
            EndOfFall();
        }

        Vector3 pos = transform.position;
        // The curve maps the elapsed fraction to progress between fallFromY and groundY. The
        // fraction is capped at 1, so with the 3-second default, 1.5 seconds evaluates the curve
        // at 0.5.
        pos.y = Mathf.Lerp(fallFromY, groundY, velocityCurve.Evaluate(Mathf.Min(1f, time / fallLengthTime)));
        transform.position = pos;

        time += Time.deltaTime;
    }

    private void DustFX(float scale)
    {
        var effects = EffectManager.Instance.SpawDustSplash(transform.position, scale, null, true);

        if (effects != null && effects.Length > 1)
        {
            DrawingOrder.SetLayer(effects[1], 0, true, false);
            DrawingOrder.SetLayer(effects[0], 9, false, false);
        }
    }



    private void EndOfFall()
    {
        enabled = false;

        if (MainThread.GetInstance().IsInitilized)
        {
            DustFX(0.032f);
            DustFX(0.028f);
            levelGenerator.ShowMenu(showGameOverMenuAfterTime);
        }
    }
}
