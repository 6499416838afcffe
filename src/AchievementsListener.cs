/*
 * Reports end-of-run achievement progress through PlayGameServices from a lazily created singleton
 * that implements IMainThread. LevelEnd runs RefreshAtEnd, which reads GameInfo counters and
 * ObjectiveController slots and calls AddProgress with percentages. AddProgress acts only on level
 * 0, and it turns percentages into increment steps with AchNames.MaxValueByName.
 */
using UnityEngine;

public class AchievementsListener : IMainThread
{
    private static AchievementsListener instance;

    public static AchievementsListener Instance
    {
        get
        {
            // The constructor assigns instance itself, so the unused new expression is enough to
            // fill it.
            if (instance == null)
                new AchievementsListener();

            return instance;
        }
    }

    private AchievementsListener()
    {
        instance = this;
    }

    /// <summary>
    /// value is a percentage of the identifier's target. For example, 250 Hermes coins give 2.5 for
    /// YOU_ARE_BOSS, and round(2.5 * 10000 / 100) = 250 steps. The method returns true whenever the
    /// level is 0, even when the player is not signed in.
    /// </summary>
    public static bool AddProgress(string id, double value)
    {
        if (LevelControl.Instance != null && LevelControl.Instance.currentLevel == 0)
        {
            if (PlayGameServices.isSignedIn())
                if (id == AchNames.HERMES_HUNTER || id == AchNames.GOOD_JOB)
                    PlayGameServices.unlockAchievement(id, true);
                else
                    PlayGameServices.incrementAchievement(id, (int)System.Math.Round(value * AchNames.MaxValueByName(id) / 100.0));

            return true;
        }

        return false;
    }

    public void LevelStart()
    {
    }

    public void LevelEnd()
    {
        RefreshAtEnd();
    }

    public void RefreshAtEnd()
    {
        if (LevelControl.Instance.currentLevel == 0)
        {
            if (GameInfo.GetInstance().MegaCoinCount >= 10.0)
                AddProgress(AchNames.BIG_CATCH, 100.0);

            if (GameInfo.GetInstance().GetCoin() >= 1000.0)
                AddProgress(AchNames.COIN_CHASER, 100.0);

            int hermesCount = GameInfo.GetInstance().HermesCoinCount;
            if (hermesCount > 0)
                AddProgress(AchNames.YOU_ARE_BOSS, hermesCount * 100.0 / AchNames.COUNT_YOU_ARE_BOSS);

            bool objectives = true;
            // One incomplete slot ends the scan, while an empty Slots collection leaves objectives
            // true.
            foreach (Objective item in ObjectiveController.Instance.Slots)
                if (!item.Comleated)
                {
                    objectives = false;
                    break;
                }

            if (objectives)
                AddProgress(AchNames.SUPER_COMBO, 100.0);

            float lenght = GameInfo.GetInstance().GetRun();
            if (lenght >= 1000.0)
                AddProgress(AchNames.SPRINTER, 100.0);

            if (lenght >= 10000.0)
                AddProgress(AchNames.WELLTRAINED, lenght * 100.0 / AchNames.COUNT_WELLTRAINED);
        }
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
