/*
 * Save-me menu that shows and hides the skip button, the resurrect button and the countdown text
 * together. Hiding without skip also waits one second, then hides the market and shows the pause
 * button if one exists. SkipButton passes skip = true, so that step is left out when skipping.
 */
using UnityEngine;
using System.Collections;

public class SaveMeMenu : MonoBehaviour {
    public exSpriteFont countDownNum;

    private static SaveMeMenu instance;

    public static SaveMeMenu GetInstance() {
        return instance;
    }

    void Awake() {
        instance = this;
    }

    public void ShowMenu() {
        SkipButton.GetInstance().Show();
        SaveMeButton.GetInstance().Show();
        countDownNum.enabled = true;
    }

    public void HideMenu(bool skip = false) {
        SkipButton.GetInstance().Hide();
        SaveMeButton.GetInstance().Hide();
        countDownNum.text = string.Empty;
        countDownNum.enabled = false;

        if (!skip)
            StartCoroutine(WaitForMarket());
    }

    private IEnumerator WaitForMarket()
    {
        yield return new WaitForSeconds(1);
        MarketPlace.Instance.Hide();
        if (InGamePauseButton.GetInstance())
            InGamePauseButton.GetInstance().Show();
    }
}
