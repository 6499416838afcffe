/*
 * Turns level, multiplier and Hermes battle events into objective progress in ObjectiveController.
 * Start registers with MainThread and MultiplierManager, while LevelStart registers for Hermes
 * events and reads the survival record. LevelEnd compares the run's score against fixed ranges and
 * that stored record, so LevelStart must run first for the record check to work.
 */
using UnityEngine;

/// <summary>
/// Слушатель событий, отлавливает произошедшие игровые события и отрправляет их в контроллер заданий
/// </summary>
public class ObjectiveListener : MonoBehaviour, IMainThread, MultiplierManager.Listener, IBattleGermesListener, IGermesListener {
    /// <summary>
    /// Survival record as it stood at LevelStart, so LevelEnd compares against the record from
    /// before this run.
    /// </summary>
    private int currentRecord;

    public void LevelStart()
    {
        Cmp_GermesControl.AddListener(this);

        if (Cmp_BattleGermesGame.Instance != null)
        {
            Cmp_BattleGermesGame.Instance.AddListener(this);
        }
		currentRecord = LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0);

        // Checks at once, in case the multiplier is already 1.2 or more when the level starts.
        ChechMulty();
    }

    public void LevelEnd()
    {
        if (!LevelController.IsSurvival) {
            return;
        }
        ObjectiveController.Instance.ChangeProgressByGroup("RunCount", 1f, true);

        int lastScore = (int)GameInfo.GetInstance().GetRun();

        // Bounds are exclusive: 350 counts for d_1, while 300 or 400 counts for none.
        if (lastScore > 300 && lastScore < 400) {
            ObjectiveController.Instance.ChangeProgressByName("d_1", 1f, true);
        } else if (lastScore > 1000 && lastScore < 1100) { 
            ObjectiveController.Instance.ChangeProgressByName("d_2", 1f, true);
        } else if (lastScore > 2000 && lastScore < 2100) {
            ObjectiveController.Instance.ChangeProgressByName("d_3", 1f, true);
        } else if (lastScore > 3000 && lastScore < 3100) {
            ObjectiveController.Instance.ChangeProgressByName("d_4", 1f, true);
        }

        // A zero record is skipped, so with no stored progress the run never counts as a new
        // record.
        if (currentRecord != 0 && currentRecord < lastScore) {
            ObjectiveController.Instance.ChangeProgressByGroup("ScoresStart", 1f, true);
        }
    }

    public void PlayerDeath()
    { }

    public void PlayerFinish()
    { }

    public void PlayerDeathStart()
    { }

    /// <summary>
    /// Listens the battle germes event.
    /// </summary>
    /// <param name="battleEvent">Battle event.</param>
    /// <param name="data">Data.</param>
    public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent,object data)
    {
        switch(battleEvent)
        {
            case Cmp_BattleGermesGame.BattleEvent.Ready:
                ObjectiveController.Instance.ChangeProgressByGroup("HermesCatch", 1f, false);
            break;

            case Cmp_BattleGermesGame.BattleEvent.Win:
            // Full health at the win also earns WinHermesNoDamage, on top of WinHermes.
            if (Cmp_BattleGermesGame.Instance.SolrizoHealthCurrent == Cmp_BattleGermesGame.Instance.SolrizoHealthMax)
            {
                ObjectiveController.Instance.ChangeProgressByGroup("WinHermesNoDamage", 1f, false);
            }
                ObjectiveController.Instance.ChangeProgressByGroup("WinHermes", 1f, false);
                break;
        }
    }
    public void GermesEvent(GermesState germesState, object obj)
    {}

    #region MultiplierManager listener
    public void OnMultiplierLevelUp() {
        ChechMulty();
	}

    void ChechMulty() {
        // Threshold is a local multiplier of at least 1.2; skipped while no ObjectiveController
        // exists.
        if (MultiplierManager.LocalMultiplier >= 1.2f) {
            if (ObjectiveController.Instance != null) {
                ObjectiveController.Instance.ChangeProgressByGroup("MultyStart", 1f, false);
            }
        }
    }
	#endregion

    void Start()
    {
        MainThread.GetInstance().AddListener(this);
        MultiplierManager.AddListener(this);
    }

    private void OnDestroy() {
        MultiplierManager.RemoveListener(this);
    }
}
