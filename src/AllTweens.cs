/*
 * Drives a tabbed menu by resetting and replaying tween components. Each Toggle method hides every
 * tab with SetAllInvisible, selects a toggle, and stores the tab number in NowToggle (1 ranking, 2
 * messages, 3 pay, 4 user info, 5 account). It then starts that tab's Init coroutine. A static
 * couldMove flag is cleared on each switch and restored a frame later by ToggleLocker, so further
 * switches in the same frame are dropped. The ShowMenuAnd methods fade the menu in from hidden,
 * and CloseMenu hides it.
 */
using UnityEngine;
using System.Collections;

public class AllTweens : MonoBehaviour
{
    public TweenAlpha MainMenuAlpha;
    public UIToggle[] FourToggles;
    public UIPanel MainMenuPanel;

    public TweenTransform[] RanksTrans;
    public TweenAlpha[] RanksAlpha;
    public UIPanel[] RanksPanel;
    public UILabel[] shadesLabel;

    public TweenTransform MsgTrans;
    public TweenAlpha[] MsgsAlpha;

    public TweenTransform PayTrans;
    public TweenAlpha PayAlpha;

    public TweenTransform UserInfoTrans;
    public TweenAlpha UserInfoAlpha;

    public TweenTransform UserAccountTrans;
    public TweenAlpha UserAccountAlpha;

    /// <summary>
    /// Current tab number, 1 to 5, or 0 after SetAllInvisible; tab n uses FourToggles[n - 1].
    /// </summary>
    public int NowToggle = 0;
    public Camera NGUICam;

    /// <summary>
    /// Static, so it is shared by every AllTweens instance: a switch in one blocks switches in all
    /// of them until ToggleLocker runs.
    /// </summary>
    static bool couldMove = true;

    public void Start()
    {
        SetInvisible();
    }
    public void OnGUI()
    {
    }

    public void ToggleShowUserAccount()
    {
        if (NowToggle != 5 && couldMove)
        {
            // SetAllInvisible resets NowToggle to 0, so it has to run before the new tab number is
            // stored.
            SetAllInvisible();
            FourToggles[4].Set(true);
            NowToggle = 5;
            ShowAccount();
            couldMove = false;

            StartCoroutine(ToggleLocker());
        }
        else
        {
            // Reselects the current tab's toggle so the toggle group keeps showing the visible
            // tab; for example, NowToggle 2 reselects FourToggles[1].
            FourToggles[NowToggle - 1].Set(true);
        }
    }

    /// <summary>
    /// Works like ToggleShowRanking but skips the repeat and lock check and the label refresh, so
    /// it switches even while couldMove is false.
    /// </summary>
    public void ForceToggleShowRanking()
    {
        SetAllInvisible();
        FourToggles[0].Set(true);
        NowToggle = 1;
        ShowRanking();
        couldMove = false;

        StartCoroutine(ToggleLocker());
    }

    public void ToggleShowRanking()
    {
        if (NowToggle != 1 && couldMove)
        {
            SetAllInvisible();
            FourToggles[0].Set(true);
            NowToggle = 1;
            ShowRanking();
            couldMove = false;

            StartCoroutine(ToggleLocker());

            // Turning each label off and back on runs its disable and enable handling again.
            shadesLabel[0].enabled = false; shadesLabel[0].enabled = true;
            shadesLabel[1].enabled = false; shadesLabel[1].enabled = true;

            shadesLabel[0].enabled = false; shadesLabel[0].enabled = true;
            shadesLabel[1].enabled = false; shadesLabel[1].enabled = true;
        }
        else
        {
            FourToggles[NowToggle - 1].Set(true);
        }
    }
    public void ToggleShowMsg()
    {
        if (NowToggle != 2 && couldMove)
        {
            SetAllInvisible();
            FourToggles[1].Set(true);
            NowToggle = 2;
            ShowMsg();
            couldMove = false;

            StartCoroutine(ToggleLocker());
        }
        else
        {
            FourToggles[NowToggle - 1].Set(true);
        }
    }

    public void ToggleShowPay()
    {
        if (NowToggle != 3 && couldMove)
        {
            SetAllInvisible();
            FourToggles[2].Set(true);
            NowToggle = 3;
            couldMove = false;
            ShowPayment();

            StartCoroutine(ToggleLocker());
        }
        else
        {
            FourToggles[NowToggle - 1].Set(true);
        }
    }

    public void ToggleShowUserInfo()
    {
        if (NowToggle != 4 && couldMove)
        {
            SetAllInvisible();
            FourToggles[3].Set(true);
            NowToggle = 4;
            couldMove = false;
            ShowUserInfo();

            StartCoroutine(ToggleLocker());
        }
        else
        {
            FourToggles[NowToggle - 1].Set(true);
        }
    }


    public void CloseMenu()
    {
        if (couldMove)
        {
            // With the gift panel open, closing returns to the message list instead of hiding the
            // menu.
            if (MethodsOfMsgPanel.instance.GiftPanelIsOn)
            {
                MethodsOfMsgPanel.instance.OpenRealMsg();
            }
            else
            {
                // Hiding also disables the NGUI camera and clears the SDKIsOn flag on
                // MainmenuMethods.
                SetInvisible();
                NGUICam.enabled = false;
                MainmenuMethods.instance.SDKIsOn = false;
            }
        }
    }

    /// <summary>
    /// Each fade tween is disabled first so it stops writing alpha, then the alphas are zeroed. The
    /// first ranking transform tween is also stopped and its object moved to 9999, 9999.
    /// </summary>
    void SetAllInvisible()
    {
        UserAccountAlpha.enabled = false;
        RanksAlpha[0].enabled = false; RanksTrans[0].enabled = false;
        RanksAlpha[1].enabled = false;
        RanksAlpha[2].enabled = false;
        MsgsAlpha[0].enabled = false;
        MsgsAlpha[1].enabled = false;
        PayAlpha.enabled = false;
        UserInfoAlpha.enabled = false;
        NowToggle = 0;
        RanksTrans[0].transform.position = new Vector3(9999, 9999);
        RanksPanel[0].alpha = 0;
        RanksPanel[1].alpha = 0;
        RanksPanel[2].alpha = 0;
        MsgsAlpha[0].alpha = 0;
        MsgsAlpha[1].alpha = 0;
        UserInfoAlpha.alpha = 0;
        PayAlpha.alpha = 0;
        UserAccountAlpha.alpha = 0;
    }

    void SetInvisible()
    {
        MainMenuPanel.alpha = 0;
        SetAllInvisible();
    }

    public void ShowMenuAndMsg()
    {
        // Acts only while the menu is fully hidden; couldMove is forced true so a leftover lock
        // cannot block the first tab.
        if (MainMenuAlpha.alpha == 0)
        {
            couldMove = true;
            ShowMenu();
            ToggleShowMsg();
        }
    }
    public void ShowMenuAndRanking()
    {
        if (MainMenuAlpha.alpha == 0)
        {
            couldMove = true;
            // Clearing NowToggle lets ToggleShowRanking pass its repeat check even if ranking was
            // the last tab shown.
            NowToggle = 0;
            ShowMenu();
            ToggleShowRanking();
        }
    }
    public void ShowMenuAndPay()
    {
        if (MainMenuAlpha.alpha == 0)
        {
            couldMove = true;
            ShowMenu();
            ToggleShowPay();
        }
    }

    void ShowMenu()
    {
        MainMenuPanel.alpha = 0;
        RanksPanel[0].alpha = 0;
        RanksPanel[1].alpha = 0;
        RanksPanel[2].alpha = 0;
        // Calling Reset before Play restarts the fade from its starting value each time the menu
        // opens.
        MainMenuAlpha.Reset();
        MainMenuAlpha.Play();
    }
    void ShowAccount()
    {
        StartCoroutine(AccountInit());
    }
    /// <summary>
    /// The tweens start at once, because StartCoroutine runs the body up to the first yield
    /// immediately; the zero wait follows them.
    /// </summary>
    IEnumerator AccountInit()
    {
        UserAccountAlpha.Reset();
        UserAccountAlpha.Play();
        UserAccountTrans.Reset();
        UserAccountTrans.Play();


        yield return new WaitForSeconds(0);
    }
    void ShowRanking()
    {
        StartCoroutine(RankingInit());
    }
    IEnumerator RankingInit()
    {
        // Waits one frame before restarting the ranking tweens.
        yield return new WaitForSeconds(0);

        RanksTrans[0].Reset();
        RanksTrans[0].Play();
        // Puts the local x back at 0, keeps the current y and sets z to 0.
        RanksTrans[0].transform.localPosition = new Vector3(0, RanksTrans[0].transform.localPosition.y, 0);
        RanksAlpha[0].Reset();
        RanksAlpha[0].Play();
        RanksAlpha[1].Reset();
        RanksAlpha[1].Play();
        RanksAlpha[2].Reset();
        RanksAlpha[2].Play();

        // One second after the tweens start, the two shade labels are turned off and on again.
        yield return new WaitForSeconds(1f);

        shadesLabel[0].enabled = false; shadesLabel[0].enabled = true;
        shadesLabel[1].enabled = false; shadesLabel[1].enabled = true;
    }
    void ShowMsg()
    {
        StartCoroutine(MsgInit());
    }
    IEnumerator MsgInit()
    {
        MsgsAlpha[0].Reset();
        MsgsAlpha[0].Play();
        MsgsAlpha[1].Reset();
        MsgsAlpha[1].Play();
        MsgTrans.Reset();
        MsgTrans.Play();

        yield return new WaitForSeconds(0);
    }
    void ShowPayment()
    {
        StartCoroutine(PayInit());
    }
    IEnumerator PayInit()
    {
        PayAlpha.Reset();
        PayAlpha.Play();
        PayTrans.Reset();
        PayTrans.Play();

        yield return new WaitForSeconds(0);
    }
    void ShowUserInfo()
    {
        StartCoroutine(UserInfoInit());
    }
    IEnumerator UserInfoInit()
    {
        UserInfoTrans.Reset();
        UserInfoTrans.Play();
        UserInfoAlpha.Reset();
        UserInfoAlpha.Play();

        yield return new WaitForSeconds(0);
    }
    IEnumerator ToggleLocker()
    {
        // A zero-second wait resumes on the next frame, so the lock covers the rest of the current
        // frame.
        yield return new WaitForSeconds(0);
        couldMove = true;
    }
}
