/*
 * Shows the Santa model scene when its state checker fires and hides it again after one animation
 * cycle. Awake wires the StateCheckOpertator, Start registers the cycle event and the main-thread
 * listener, and OnEnable initializes the model and leaves it inactive.
 */
using UnityEngine;

public class SantaScene : MonoBehaviour, IAnimEventListener, IStateCheckOperatorListener, IMainThread {
    private static string ANIM_NAME = "anim";
    [SerializeField]
    private ModelSheme santaScene;

    private void Awake()
    {
        StateCheckOpertator sco = base.gameObject.GetComponent<StateCheckOpertator>();
        sco.SetListener(this);
        sco.SetCheckingType(StateCheckOpertator.CheckType.Forward);
    }

    private void Start()
    {
        santaScene.AddCycleEvent(ANIM_NAME, this);
        MainThread.GetInstance().AddListener(this);
    }

    private void OnEnable()
    {
        santaScene.Initialize();
        santaScene.gameObject.SetActiveRecursively(false);
    }

    private void UpdateStateOperator()
    {
        StateCheckOpertator sco = base.gameObject.GetComponent<StateCheckOpertator>();

        float Run = GameInfo.GetInstance().GetRun();
        // A single checker built from 1 and the current run plus 25; the += changes only the local
        // copy.
        SateChekerMeter[] stateCheckers = new SateChekerMeter[1] { new SateChekerMeter(1, Run += 25.0f) };
        sco.SetStateCheckers(stateCheckers);
        sco.Restart();
    }

    public void IStateCheckerEvent(AStateChecker checker)
    {
        santaScene.gameObject.SetActiveRecursively(true);
        santaScene.Play();
    }

    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {

    }

    /// <summary>
    /// Called when the anim cycle completes; deactivating the model ends the showing.
    /// </summary>
    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
        santaScene.gameObject.SetActiveRecursively(false);
    }

    public void LevelStart()
    {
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
}
