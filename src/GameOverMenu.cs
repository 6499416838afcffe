
/// <summary>
/// Static controller for the game-over screen that turns many singleton widgets on and off. Show
/// copies the resume button's animation curve to the retry, next and leaderboard buttons, then
/// outside survival lays out the level result (quit, retry, optional next, market, stars and coins
/// or tricks, survival panel, sound toggles), while in survival it shows the RS panel and saves
/// coin stats. Hide turns all of these off and restores the pause button. A Block flag swallows one
/// Show call, and level pack progress decides whether Next is offered after a failed level.
/// </summary>
public static class GameOverMenu {

	static Constants.LevelPack levelPack;
	static int level ;

	public static bool Showed { get; private set; }
	public static bool Block { get; set; }

	public static int Stars { get; set; }

	public static void Show(string text, bool goodEnd = false, int stars = 0) {

		var l = GameOverLeaderboard.GetInstance();
		
		var c = InGameResume.GetInstance().Curve;
		GameOverRetryButton.GetInstance().Curve = c;
		c = c;
		GameOverNextButton.GetInstance().Curve = c;
		l.Curve = c;
		
		// Block is consumed by the next Show, which returns before hiding or showing anything but
		// after the curves are already copied.
		if (Block) {
			Block = false;
			return;
		}
		
		// Hiding first resets widgets left from an earlier Show, so only the ones for this outcome
		// end up enabled.
		Hide();

		InGamePauseMenu.GetInstance().transform.GetComponent<exSprite>().enabled = true;

		if (!LevelController.IsSurvival) {
			InGameQuit.GetInstance().Show();
			GameOverRetryButton.GetInstance().Show(!goodEnd);

            MarketPlace.Instance.Show(GameInfo.GetTotalCoin());

			int containerNumber = -1;

			// containerNumber starts at -1 and levelPack is replaced only for a positive value, so
			// otherwise the pack from an earlier Show is kept while level is always overwritten.
			LevelController.GetLevelPackLevel(out containerNumber, out level);
			if (containerNumber > 0)
				levelPack = (Constants.LevelPack)containerNumber;

			if (goodEnd || NextLevelIsOpened()) {
				GameOverNextButton.GetInstance().Show();
			}

			// The caller's text is replaced by a message chosen from the star count; counts other
			// than 1 to 3 take the default.
			switch (stars) {
				case 0:
				default: text = "爬起来再跑!"; break;
				case 1: text = "棒!"; break;
				case 2: text = "很棒!"; break;
				case 3: text = "非常棒!"; break;
			}

			Stars = stars;

			// With zero stars the tricks panel is shown in place of the coins and stars display.
			if (stars > 0) {
				GameOverCoins.Instance.Show();
				GameOverStars.Instance.ShowStars(stars, text);
                MarketPlace.Instance.Show(GameInfo.GetTotalCoin());
                MarketPlace.Instance.SetCoin(GameInfo.GetInstance().GetCoin(), true, true, 1f);
			} else {
				GameOverTricks.Instance.Show();
			}

			GameOverSurvival.Instance.Show();
			
			InGameSound.GetInstance().Show();
			InGameMusic.GetInstance().Show();
		} else {
			RSManager.Show();

			GameInfo.GetInstance().SaveCoinsStats();
			InfoPanel.GetInstance().SetCoin(0);

			if (LevelControl.Instance.currentLevel == 0) {
                MarketPlace.Instance.Show(GameInfo.GetTotalCoin());

				ObjectiveController.Instance.SaveObjectivesProgress();
			}
		}

		if (InGamePauseButton.GetInstance() != null) {
			InGamePauseButton.GetInstance().Hide();
		}

        Showed = true;

        if (ObjectiveNotificator.Instance != null) {
            ObjectiveNotificator.Instance.ForceHide();
        }
	}

	public static void Hide() {
		Showed = false;

		InGamePauseMenu.GetInstance().transform.GetComponent<exSprite>().enabled = false;
		InGameQuit.GetInstance().Hide();
		GameOverRetryButton.GetInstance().Hide();
		GameOverNextButton.GetInstance().Hide();
		GameOverStars.Instance.Hide();
		InGameTooltip.Instance.Hide();
		GameOverToolTip.Instance.Hide();
		GameOverLeaderboard.GetInstance().Hide();
		GameOverCoins.Instance.Hide();
		LevelInGameTooltip.Instance.Hide();

		if(InGamePauseButton.GetInstance() != null)
			InGamePauseButton.GetInstance().Show();

		if (LeaderboardManager.Instance.Showed) {
			LeaderboardManager.Instance.SetInterpolatorSpeed(100500f);
			LeaderboardManager.Instance.Hide();
		}
		
		InGameSound.GetInstance().Hide();
		InGameMusic.GetInstance().Hide();

		//Hide Survival updates
		GameOverSurvival.Instance.Hide();
		GameOverTricks.Instance.Hide();

		//Hide shop
        MarketPlace.Instance.Hide();

		//Hide RS
		RSManager.Hide();
	}

    static bool NextLevelIsOpened() {
		// True when the pack's saved progress is beyond the current level index and the index is
		// not negative, which offers Next even without a good end.
		return LevelLoader.Instance.GetLevelPackProgress(levelPack) > level && level >= 0;
    }
}
