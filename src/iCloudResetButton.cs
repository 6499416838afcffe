/*
 * Data reset button guarded by two confirmation alerts; after the second yes it wipes saved
 * preferences except a few values, saves, and reloads the current scene. Show hides the button
 * instead of showing it.
 */
using System;
using UnityEngine;

public class iCloudResetButton : iCloudButton {
	public override void Click ()
	{
		base.Click ();
		// The handler is subscribed before the alert, and each handler unsubscribes itself first,
		// so it runs once per alert; the "Yes" checks must match the button label passed to
		// showAlert.
		EtceteraAndroidManager.alertButtonClickedEvent += FirstQuestionResult;
		EtceteraAndroid.showAlert("You progress data", "Are you sure you want to delete the data?", "Yes", "No");
	}

	public void FirstQuestionResult(string button){
		EtceteraAndroidManager.alertButtonClickedEvent -= FirstQuestionResult;
		if(button == "Yes"){
			EtceteraAndroidManager.alertButtonClickedEvent += SecondQuestionResult;
			EtceteraAndroid.showAlert("You progress data", "Are you REALLY sure you want to delete the data?", "Yes", "No");
		}
	}

	public override  void Show ()
	{
		Hide ();
	}

	public static void SecondQuestionResult(string button){
		EtceteraAndroidManager.alertButtonClickedEvent -= SecondQuestionResult;
		if(button == "Yes"){
			bool wasActivated = Game_iCloudManager.GetInstance ().IsActivated;
			// The first play date, created now if missing, and a positive games_played count
			// survive DeleteAll.
			string firstPlayDate = PlayerPrefsWrapper.GetString ("firstplaydate", string.Empty);
			if(firstPlayDate == string.Empty){
				firstPlayDate = DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss");
				PlayerPrefsWrapper.SetString ("firstplaydate", firstPlayDate);
			}
			int gamesPlayed = PlayerPrefsWrapper.GetInt ("games_played", 0);
			PlayerPrefsWrapper.DeleteAll ();
			PlayerPrefsWrapper.SetString ("firstplaydate", firstPlayDate);
			if(!wasActivated){
				Game_iCloudManager.GetInstance ().IsActivated = false;
			}
			MenuScreenManager.ReceiveNewPlayerId = true;
			if(gamesPlayed > 0){
				PlayerPrefsWrapper.SetInt ("games_played", gamesPlayed);
			}
			Game_iCloudManager.GetInstance ().SaveState ();
			Application.LoadLevel (Application.loadedLevel);
			FacebookListener.TurnOff ();
			HighscoresStorage.Refresh ();
		}
	}
}
