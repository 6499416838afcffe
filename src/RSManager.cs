/*
 * Coordinates the result screen's buttons, tooltips, mission avatars and leaderboard through the
 * shared curState. Show picks the layout: level 0 gets the mission tooltip, the replay button and
 * ShowMissions, while any other level gets the level tooltip, Hide state, and next and retry or
 * replay buttons. MissionAnimationEnd and AfterFirstDelay add the side button back.
 * SideButtonClick flips between ShowMissions and ShowLeaderBoard through SwitchState, and Hide
 * tears everything down. The side button is removed at the start of each of these transitions.
 */
using UnityEngine;

public static class RSManager {

    public static ResultScreenState curState;
    const string NEED_SHOW_FREE_COINS = "ndshwfc";
    /// <summary>
    /// The static constructor runs on first use of RSManager; it copies the resume button's curve
    /// to the four buttons only if the quit button instance already exists.
    /// </summary>
    static RSManager()
    {
        if(RSQuitButton.GetInstance() != null)
	    {		 
            RSQuitButton.GetInstance().Curve = LevelNextButton.GetInstance().Curve = RSShareButton.GetInstance().Curve = RSReplayButton.GetInstance().Curve = InGameResume.GetInstance().Curve;
	    }
        curState = ResultScreenState.Hide;
    }

	public static void Show ()
	{
        // Copies the resume button's curve whenever the quit button's differs, so all four buttons
        // slide in with the same curve.
        if (RSQuitButton.GetInstance().Curve != InGameResume.GetInstance().Curve)
        {
            RSQuitButton.GetInstance().Curve = LevelNextButton.GetInstance().Curve = RSShareButton.GetInstance().Curve = RSReplayButton.GetInstance().Curve = InGameResume.GetInstance().Curve;
        }
        RSQuitButton.GetInstance().Show();
        RSShareButton.GetInstance().Show();

        if(LevelControl.Instance.currentLevel == 0)
        {
        RSTooltip.Instance.Show();
            curState = ResultScreenState.ShowMissions;
            RSReplayButton.GetInstance().Show();

            // Writes only when the stored value differs.
            if(PlayerPrefsWrapper.GetInt("playinglevel", -1) != 0)
            {
                PlayerPrefsWrapper.SetInt("playinglevel", 0);
            }


        }
        else
        {
            LevelInGameTooltip.Instance.Show(LevelController.IsSurvival);
            curState = ResultScreenState.Hide;
            // A passed level shows the next and retry buttons; otherwise only the replay button
            // appears.
            if(LevelInGameTooltip.isPass)
            {
                LevelNextButton.GetInstance().Show();
                GameOverRetryButton.GetInstance().Show(false);
            }
            else
            {
                RSReplayButton.GetInstance().Show();
            }
        }
        DeactivateSideButton();
    }

	public static void Hide ()
	{
        // Avatar positions are saved only when leaving a visible state, so a second Hide in a row
        // saves nothing.
        if(curState != ResultScreenState.Hide)
        {
            RSAvatarsManager.Instance.SaveCurrentPos();
        }

        curState = ResultScreenState.Hide;

        LevelInGameTooltip.Instance.Hide();
        InGamePauseMenu.GetInstance().transform.GetComponent<exSprite>().enabled = false;
        LevelNextButton.GetInstance().Hide();
        RSMissionIconManager.Instance.HideAll();
        RSTooltip.Instance.ForceHide();
        RSReplayButton.GetInstance().Hide();
        RSQuitButton.GetInstance().Hide();
        RSAvatarsManager.Instance.Hide();
        RSShareButton.GetInstance().Hide();
        GameOverRetryButton.GetInstance().Hide();
        DeactivateSideButton();
    }

    public static void SwitchState(ResultScreenState state)
    {
        DeactivateSideButton();
        switch(state)
        {
            case ResultScreenState.ShowMissions:
                LeaderboardManager.Instance.Hide();
                RSTooltip.Instance.Show();
                break;
            case ResultScreenState.ShowLeaderBoard:
                RSTooltip.Instance.HideAndShowLeaderboard();
                RSAvatarsManager.Instance.Hide();
                break;
            case ResultScreenState.Hide:
                Hide();
                break;
        }
        // Assigned after the branch, so the requested state holds even though Hide() also writes
        // curState.
        curState = state;
    }

    public static void MissionAnimationEnd(bool showed = false)
    {
        ActivateSideButton();
        // True leads to the missions view with avatars; false leads to the leaderboard, shown only
        // while RSMain is active.
        if(showed == true)
        {
            curState = ResultScreenState.ShowMissions;
            RSAvatarsManager.Instance.Show();
        }
        else
        {
            curState = ResultScreenState.ShowLeaderBoard;
            if(RSMain.Active)
            {
                LeaderboardManager.Instance.Show();
            }
        }
    }

    public static void AfterFirstDelay()
    {
        ActivateSideButton();
        curState = ResultScreenState.ShowMissions;
        RSAvatarsManager.Instance.Show();
        MarketPlace.marketHandCanVisible = true;

    }

    public static void SideButtonClick()
    {
        DeactivateSideButton();
        ResultScreenState newState = ResultScreenState.Hide;

        // From Hide, newState stays Hide and no switch happens, but the side button stays removed.
        switch(curState)
        {
            case ResultScreenState.ShowLeaderBoard:
                newState = ResultScreenState.ShowMissions;
                break;
            case ResultScreenState.ShowMissions:
                newState = ResultScreenState.ShowLeaderBoard;
                break;
        }

        if (newState != ResultScreenState.Hide)
        {
            SwitchState(newState);
        }
    }

    public static void ActivateSideButton()
    {
        // Added with the same argument 1 that the other result-screen buttons pass.
        BoxButtonListener.GetInstance().AddButton(RSSideButton.Instance, 1);
    }
    private static void DeactivateSideButton()
    {
        BoxButtonListener.GetInstance().RemoveButton(RSSideButton.Instance);
    }
}
