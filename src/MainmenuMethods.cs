/*
 * Drives the main menu. The first instance to Start becomes the static instance and signs the
 * player in, through the first-load call or a stored token depending on whether the HavePlayed key
 * exists. The Show and Toggle methods run AllTweens animations and reset the other panels, leaving
 * only the chosen one open. Purchases go through the static Billing gate. The two result callbacks
 * map item codes "001" to "008" onto AppProductId entries, credit them through InAppPurchase,
 * reopen the marketplace and log an analytics event; the SMS callback also reports to Connect.
 */
using UnityEngine;

public class MainmenuMethods : MonoBehaviour
{
    public AllTweens TweenMethods;
    public Connect MyGameConnect;
    public EditsAndSubmitofUserAccount UserAccountPanel;
    public UserInfoPanel UserInfoPanel;

    public static string ReturnMsg;

    public GameObject MainMenu;

    public static MainmenuMethods instance;
    public bool SDKIsOn;
    public Camera NGUICam;
    public bool ShowDebugGUI = true;
    /// <summary>
    /// Index i matches result code i+1, so "003" credits the third entry.
    /// </summary>
    public string[] AppProductId = new string[] {
		"com.elsarex.sh.coinspack01",
		"com.elsarex.sh.coinspack02",
		"com.elsarex.sh.coinspack03",
		"com.elsarex.sh.coinspack04",
		"com.elsarex.sh.coinspack05",
		"com.elsarex.sh.coinspack06",
		"com.elsarex.sh.coinspack07",
		"com.elsarex.sh.coinspack08"
	};
	/// <summary>
	/// Cleared by Billing and set again when OnBillingResult runs, so only one billing request is
	/// in flight at a time.
	/// </summary>
	public static bool canbill = true;

    /// <summary>
    /// Subscribed here and removed in OnDisable, so the handler is attached only while the
    /// component is enabled.
    /// </summary>
    void OnEnable()
    {

        EtceteraAndroidManager.albumChooserSucceededEvent += textureLoaded;
        EtceteraAndroidManager.photoChooserSucceededEvent += textureLoaded;
    }
    
    void OnDisable()
    {

        EtceteraAndroidManager.albumChooserSucceededEvent -= textureLoaded;
        EtceteraAndroidManager.photoChooserSucceededEvent -= textureLoaded;
    }
    public void textureLoaded( string imagePath, Texture2D texture )
    {
    }

    public void Start()
    {
        // Only the first instance to start registers itself and triggers login. Later copies skip
        // both.
        if (instance == null)
        {
            instance = this;

            Connect.instance.GetBasicInfo("2", "1");

            // The HavePlayed key decides between the first-load call and the token login.
            if (!PlayerPrefsWrapper.HasKey("HavePlayed"))
            {
                Connect.instance.FirstLoadSetUserActive();
            }
            else
            {
                Connect.instance.LoginWihtToken();
            }
        }
    }

    public void ShowMainMenu()
    {
        // Alpha is reset to 0 before the tween so the menu fades in from fully transparent.
        TweenMethods.MainMenuAlpha.alpha = 0;
        TweenMethods.ShowMenuAndRanking();
        SDKIsOn = true;
        if (!NGUICam.enabled)
            NGUICam.enabled = true;
    }
    public void ShowMsg()
    {
        TweenMethods.MainMenuAlpha.alpha = 0;
        TweenMethods.ShowMenuAndMsg();
        // Adds the unread count to the stored total before zeroing it, so the count is never added
        // twice. A total of 4 with 3 new messages becomes 7, and the count becomes 0.
        PlayerPrefsWrapper.SetInt("LastMsgs", PlayerPrefsWrapper.GetInt("LastMsgs", 0) + NoConnectMenu.MessageCount);
		NoConnectMenu.MessageCount = 0;
		NoConnectMenu.instance.NowMKBTN.setMessages();
        SDKIsOn = true;
        if (!NGUICam.enabled)
            NGUICam.enabled = true;
    }

    public void ShowPayMenu()
    {
        TweenMethods.ShowMenuAndPay();
        SDKIsOn = true;
        if (!NGUICam.enabled)
            NGUICam.enabled = true;
    }

    /// <summary>
    /// Each ToggleN opens one panel and closes or resets the others: the gift panel, pending
    /// account edits and the user-info view. Toggle0 leaves account edits alone and Toggle4 leaves
    /// the user-info view alone, since those are the panels they show.
    /// </summary>
    public void Toggle0()
    {
        TweenMethods.ToggleShowUserAccount();
        MethodsOfMsgPanel.instance.CloseGiftPanel();
        UserInfoPanel.instance.BackToOri();
    }

    public void Toggle1()
    {
        TweenMethods.ToggleShowRanking();
        MethodsOfMsgPanel.instance.CloseGiftPanel();
        EditsAndSubmitofUserAccount.instance.ResetUserAccount();
        UserInfoPanel.instance.BackToOri();
    }

    public void Toggle2()
    {
        PlayerPrefsWrapper.SetInt("LastMsgs", PlayerPrefsWrapper.GetInt("LastMsgs", 0) + NoConnectMenu.MessageCount);
		NoConnectMenu.MessageCount = 0;
		NoConnectMenu.instance.NowMKBTN.setMessages();
        TweenMethods.ToggleShowMsg();
        MethodsOfMsgPanel.instance.OpenRealMsg();
        EditsAndSubmitofUserAccount.instance.ResetUserAccount();
        UserInfoPanel.instance.BackToOri();
    }
    public void Toggle3()
    {
        TweenMethods.ToggleShowPay();
        MethodsOfMsgPanel.instance.CloseGiftPanel();
        EditsAndSubmitofUserAccount.instance.ResetUserAccount();
        UserInfoPanel.instance.BackToOri();
    }

    public void Toggle4()
    {
        TweenMethods.ToggleShowUserInfo();
        MethodsOfMsgPanel.instance.CloseGiftPanel();
        EditsAndSubmitofUserAccount.instance.ResetUserAccount();
    }
    public void SecondForOtherUserInfo()
    {
        // Deactivates the whole menu hierarchy, not just the root object.
        MainMenu.SetActiveRecursively(false);
    }

    public void Refresh()
    {
    }

    public void RemoveMainMenu()
    {
        // Moves the menu to a fixed distant local position. GetBack puts it back at its fixed home
        // position.
        MainMenu.transform.localPosition = new Vector3(9999, 9999, 9999);
    }

    public void GetBack()
    {
        MainMenu.transform.localPosition = new Vector3(88.64684f, -44.17893f, 5.426323f);
    }
    /// <summary>
    /// Reopens the marketplace for any result, then credits the product whose code matches. An
    /// unrecognised code shows the market but credits nothing.
    /// </summary>
    public void OnAPayResult(string result)
    {
        MarketPlace.Instance.gameObject.SetActiveRecursively(true);
        MarketPlace.Instance.Show(-1);
        MarketVisualModel.Instance.Showed = true;
        if (result == "001")
        {
            MobclickAgent.onEvent("PaySuccess", "支付宝：3元");
            InAppPurchase.PurchaseSuccessful(AppProductId[0]);
        }
        if (result == "002")
        {
            MobclickAgent.onEvent("PaySuccess", "支付宝：6元");
            InAppPurchase.PurchaseSuccessful(AppProductId[1]);      
        }
        if (result == "003")
        {
            MobclickAgent.onEvent("PaySuccess", "支付宝：12元");
            InAppPurchase.PurchaseSuccessful(AppProductId[2]);
        }
        if (result == "004")
        {
            MobclickAgent.onEvent("PaySuccess", "支付宝：30元");
            InAppPurchase.PurchaseSuccessful(AppProductId[3]);
        }
        if (result == "005")
        {
            MobclickAgent.onEvent("PaySuccess", "支付宝：68元");
            InAppPurchase.PurchaseSuccessful(AppProductId[4]);
        }
        if (result == "006")
        {
            MobclickAgent.onEvent("PaySuccess", "支付宝：98元");
            InAppPurchase.PurchaseSuccessful(AppProductId[5]);
        }
        if (result == "007")
        {
            MobclickAgent.onEvent("PaySuccess", "支付宝：128元");
            InAppPurchase.PurchaseSuccessful(AppProductId[6]);
        }
        if (result == "008")
        {
            MobclickAgent.onEvent("PaySuccess", "支付宝：198元");
            InAppPurchase.PurchaseSuccessful(AppProductId[7]);
        }

    }
    /// <summary>
    /// Expects "&lt;itemCode&gt;|&lt;status&gt;", e.g. "002|1", which credits AppProductId[1] and
    /// reports PayMentSend("FromSMS", "6", "Item002", "5").
    /// </summary>
    void OnBillingResult(string result)
    {
		// Released first, so a new purchase can start whatever the outcome.
		canbill = true;
        Debug.Log("BillingResult=" + result);
        // A result with no '|' leaves r1 with one element, and reading r1[1] throws
        // IndexOutOfRangeException.
        string[] r1 = result.Split('|');

        string PayMehod = "FromSMS";

        // Status "3" shows a cancellation toast and reports the attempt with a final argument of
        // "0". Only codes 001 to 004 are handled in this callback.
        if ("3" == r1[1])
        {
            EtceteraAndroid.showToast("支付取消", true);
            if (r1[0] == "001")
            {

                Connect.instance.PayMentSend(PayMehod, "3", "Item001", "0");
                MobclickAgent.onEvent("PayFailed", "短信：3元");
            }
            if (r1[0] == "002")
            {

                Connect.instance.PayMentSend(PayMehod, "6", "Item002", "0");
                MobclickAgent.onEvent("PayFailed", "短信：6元");
            }
            if (r1[0] == "003")
            {

                Connect.instance.PayMentSend(PayMehod, "12", "Item003", "0");
                MobclickAgent.onEvent("PayFailed", "短信：12元");
            }
            if (r1[0] == "004")
            {

                Connect.instance.PayMentSend(PayMehod, "30", "Item004", "0");
                MobclickAgent.onEvent("PayFailed", "短信：30元");
            }
        }

        // Status "1" reopens the marketplace, credits the matching product and reports it with
        // "5". Other status values do nothing beyond releasing canbill.
        if ("1" == r1[1])
        {
            MarketPlace.Instance.gameObject.SetActiveRecursively(true);
            MarketPlace.Instance.Show(-1);
            MarketVisualModel.Instance.Showed = true;
            EtceteraAndroid.showToast("支付成功", true);
            if (r1[0] == "001")
            {
                InAppPurchase.PurchaseSuccessful(AppProductId[0]);
                Connect.instance.PayMentSend(PayMehod, "3", "Item001", "5");
                MobclickAgent.onEvent("PaySuccess", "短信：3元");
            }
            if (r1[0] == "002")
            {
                InAppPurchase.PurchaseSuccessful(AppProductId[1]);
                Connect.instance.PayMentSend(PayMehod, "6", "Item002", "5");
                MobclickAgent.onEvent("PaySuccess", "短信：6元");
            }
            if (r1[0] == "003")
            {
                InAppPurchase.PurchaseSuccessful(AppProductId[2]);
                Connect.instance.PayMentSend(PayMehod, "12", "Item003", "5");
                MobclickAgent.onEvent("PaySuccess", "短信：12元");
            }
            if (r1[0] == "004")
            {
                InAppPurchase.PurchaseSuccessful(AppProductId[3]);
                Connect.instance.PayMentSend(PayMehod, "30", "Item004", "5");
                MobclickAgent.onEvent("PaySuccess", "短信：30元");
            }
        }
    }
    //////内售类型
    public static void Billing(string index)
    {
        // Calls made while a request is pending are ignored, and the gate stays closed until
        // OnBillingResult runs.
        if (canbill)
        {
            // The result is delivered later through the named callback method OnBillingResult.
            CmBillingAndroid.Instance.DoBilling(true, true, index, string.Empty, "TweensAndMethods", "OnBillingResult");
            canbill = false;
        }
    }

}
