/*
 * Plays sounds in response to the control's state broadcasts. The first Initialize registers it as
 * a static listener and caches folder indexes, with -2 meaning not yet looked up. Beaten plays a
 * win sound at full volume and SheepHit plays a hit sound. PlayCatchHermesReplic queues two player
 * lines one after the other.
 */
using UnityEngine;

public class Cmp_HermesRunSounds : ComponentBase, IGermesListener
{
    const string START_LAST_RUN = "Hero/Hermes/LastRun";
    const string START_LAST_RUN_REPLIC = "Hero/HermesRun";
    const string WIN_SOUNDS = "Hermes/Win";
    const string SHEEPHIT = "Hermes/SolrizoHit";

    /// <summary>
    /// Static, so lookups are shared across instances and happen only once.
    /// </summary>
    static int startLastRunIndex = -2;
    static int startLastRunRplIndex = -2;
    static int winSoundIndex = -2;
    static int solrizoHitIndex = -2;

    /// <summary>
    /// Only Beaten and SheepHit produce sound; FlyAway, CatchFly and other states are ignored.
    /// </summary>
    public void GermesEvent(GermesState germesState, object obj)
    {
        switch (germesState)
        {
            case GermesState.FlyAway:
                break;
            case GermesState.CatchFly:
                break;
            case GermesState.Beaten:
                SoundsPlayer.Instance.PlayFolder(HermesSourcesStorage.Instance.Hermes, winSoundIndex, QueueType.NotEnqueueForce);
                HermesSourcesStorage.Instance.Hermes.volume = 1f;
                break;
            case GermesState.SheepHit:
                SoundsPlayer.Instance.PlayFolder(HermesSourcesStorage.Instance.Hermes, solrizoHitIndex, QueueType.NotEnqueueForce);
                break;
        }
    }

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            // Registration happens only on first init, and AddListener skips duplicates.
            Cmp_GermesControl.AddListener(this);
            if (startLastRunIndex == -2)
            {
                startLastRunIndex = SoundsManager.Instance.GetFolderIndex(START_LAST_RUN);
            }

            if (winSoundIndex == -2)
            {
                winSoundIndex = SoundsPlayer.Instance.GetFoldexIndex(WIN_SOUNDS);
            }

            if (startLastRunRplIndex == -2)
            {
                startLastRunRplIndex = SoundsPlayer.Instance.GetFoldexIndex(START_LAST_RUN_REPLIC);
            }

            if (solrizoHitIndex == -2)
            {
                solrizoHitIndex = SoundsPlayer.Instance.GetFoldexIndex(SHEEPHIT);
            }
        }
    }

    /// <summary>
    /// Both clips use Enqueue on the same source, so the second line plays after the first.
    /// </summary>
    public static void PlayCatchHermesReplic()
    {
        SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, startLastRunIndex, QueueType.Enqueue);
        PlayerSourcesStorage.Instance.AudioSourceReplic.volume = 1f;
        SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, startLastRunRplIndex, QueueType.Enqueue);
    }
}
