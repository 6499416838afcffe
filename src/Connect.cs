/*
 * Acts as the single, persistent client that talks to the game server over HTTP form posts. It
 * handles startup configuration, device activation, login, profile and friend changes, rankings,
 * messages, shop purchases, stage progress, round results and payment orders. Each public method
 * starts a private coroutine that builds a WWWForm from the session uid and token held in
 * JsonReader, posts it to an endpoint picked by position from LinksofUser or LinksofGame, and
 * parses the reply with a JsonReader helper that treats "10000" in slot 0 as success. On network
 * failure, most coroutines call InternetError, which raises NeedStuck and shows a yes/no alert,
 * then poll NeedStuck until alertButtonClickedEvent clears it. If the player answered yes
 * (SayYes), the coroutine restarts the same request. GetBasicInfo must run first, because
 * activation and token login wait on UrlHasnotUpdate before they send anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System;

public class Connect : MonoBehaviour
{
    /// <summary>
    /// Round id returned by the start request and sent as roundId when the round ends. It stays "0"
    /// until a start succeeds, and a failed start leaves the previous round's id in place.
    /// </summary>
    public string GameId = "0";
    /// <summary>
    /// These three lists mirror what was handed to the world ranking, friend ranking and message
    /// panels. Loading page 1 clears them; later pages append to them.
    /// </summary>
    public List<JsonReader.Player> PlayerWorldList = new List<JsonReader.Player>();
    public List<JsonReader.Player> PlayerFriendList = new List<JsonReader.Player>();
    public List<JsonReader.Message> PlayerMsgList = new List<JsonReader.Message>();
    /// <summary>
    /// Fixed client identifiers sent as form fields. Userostype goes with activation and login,
    /// Userchannel with basic info, activation, login and payments, and UserVersion only with the
    /// basic info request.
    /// </summary>
    public string Userostype = "2";
    public string Userchannel = "2002";
    public string UserVersion = "2.5.1";
    
    public MainmenuMethods MySDKFunctions;

    /// <summary>
    /// Gate for rank paging. GetNextPage does nothing while it is false and clears it when it
    /// starts a request. GetGameRank sets it back on a network error or after it finishes a page
    /// that allows another.
    /// </summary>
    public bool CanAskForRank = true;
    /// <summary>
    /// Next page number to request for each leaderboard. Both are reset to 1 whenever the rank
    /// lists are rebuilt from page 1, and are advanced by GetGameRank after each processed page.
    /// </summary>
    public int NextWorldRank = 1;
    public int NextFriendRank = 1;
    /// <summary>
    /// Values recorded in Errorplace to name the request that failed most recently. This class
    /// writes the field on failure paths but never reads it.
    /// </summary>
    public enum ErrorPlace
    {
        None,
        ErrorGetBasic,
        ErrorFirstLoad,
        ErrorLoginForLoad,
        ErrorLoginWithToken,
        ErrorChangePass,
        ErrorScurityCertificate,
        ErrorChangeUserInfo,
        ErrorChangeUserFace,
        ErrorAddFriend,
        ErrorAcceptFriend,
        ErrorGetUserInfo,
        ErrorGetUserOtherInfo,
        ErrorGetGameInfo,
        ErrorGameStart,
        ErrorGameEnd,
        ErrorGameRank,
        ErrorGetGameMsg,
        ErrorGetGameMsgContent,
        ErrorGetAward,
        ErrorSetMsgSwitch,
        ErrorBuyItem,
        ErrorchangeEquipment,
        ErrorGetStage,
        ErrorSubmmitStage,
        ErrorBeyondPlayers,
        ErrorPaymentMsg,
    }

    /// <summary>
    /// True while the network-error alert from InternetError is on screen. Failed coroutines poll
    /// it every 0.1 s, so they resume only after alertButtonClickedEvent clears it. If no alert is
    /// up, it is false and those waits pass at once.
    /// </summary>
    public bool NeedStuck = false;

    public Connect.ErrorPlace Errorplace = ErrorPlace.None;
    /// <summary>
    /// Set true when activation or token login succeeds. Set false when those fail and when
    /// GetBeyondPlayers cannot reach the server.
    /// </summary>
    public bool HasInternet = false;
    public bool NoMoreWorldRanks = false;
    public bool NoMoreFriendRanks = false;
    /// <summary>
    /// Cleared when activation or token login begins. Set true once that attempt has an outcome,
    /// whether success or failure.
    /// </summary>
    public bool FirstConnectPass = false;
    /// <summary>
    /// False until the first rank batch finishes. From then on, each finished batch may call
    /// LBScrollManager.Show while the empty leaderboard screen is showing.
    /// </summary>
    public bool RefreshLeaderBoard = false;

    /// <summary>
    /// Set by a successful username login. The next GetGameInfo reply reloads the MainMenu scene
    /// and clears the flag, so the reload happens once per login.
    /// </summary>
    public bool ShouldReload = false;
    /// <summary>
    /// Counters rebuilt across all message pages. RealCounts counts unique messages, HasAccept
    /// counts those with status "1"; both feed the badge number computed in GetGameMsg.
    /// </summary>
    private int HasAccept = 0;
    private int RealCounts = 0;
    /// <summary>
    /// Set when the player picks "是" in the InternetError alert. The first waiting coroutine that
    /// checks it clears it and restarts its own request, so one answer restarts at most one
    /// request.
    /// </summary>
    public bool SayYes = false;

    /// <summary>
    /// The one surviving Connect, assigned in Awake. Other code reaches it as Connect.instance.
    /// </summary>
    public static Connect instance;

    /// <summary>
    /// Static initializers run in textual order, so ConnectUrl exists before the link arrays below
    /// concatenate it. GetBasicInfoOfGame later overwrites it with a base URL supplied by the
    /// server.
    /// </summary>
    public static string ConnectUrl = "http://" + ServerAddress.Host + "/";

    /// <summary>
    /// Endpoints are looked up by index: [0] activation, [1] login, [2] token check, [3] password,
    /// [4] safe info, [5] profile, [6] head image, [7] add friend, [8] accept friend, [9] user
    /// info, [10] basic info. Reordering entries breaks every caller. The last entry is built from
    /// the host, because it is needed before ConnectUrl is known.
    /// </summary>
    protected static string[] LinksofUser = new string[]{
        ConnectUrl + "index.php/user/active",
        ConnectUrl + "index.php/user/login",
        ConnectUrl + "index.php/user/userVerification",
        ConnectUrl + "index.php/user/changePassword",
        ConnectUrl + "index.php/user/changeSafeInfo",
        ConnectUrl + "index.php/user/changeUserInfo",
        ConnectUrl + "index.php/user/changeHeadImg",
        ConnectUrl + "index.php/user/addFriend",
        ConnectUrl + "index.php/user/agreeFriend",
        ConnectUrl + "index.php/user/getUserInfo",
        "http://" + ServerAddress.Host + "/index.php/index/getInfo"
    };

    /// <summary>
    /// Same positional contract for game endpoints: [0] game info, [1] start, [2] end, [3] ranks,
    /// [4] messages, [5] activity content, [6] reward, [7] message switch, [8] buy, [9] equipment,
    /// [10] stage info, [11] stage score, [12] beyond players, [13] charge report.
    /// </summary>
    protected static string[] LinksofGame = new string[]{
        ConnectUrl + "index.php/zalrivik/getUserGameInfo",
        ConnectUrl + "index.php/zalrivik/startGame",
        ConnectUrl + "index.php/zalrivik/endGame",
        ConnectUrl + "index.php/zalrivik/getRankList",
        ConnectUrl + "index.php/zalrivik/getMessageList",
        ConnectUrl + "index.php/zalrivik/getActivityContent",
        ConnectUrl + "index.php/zalrivik/getActivityReward",
        ConnectUrl + "index.php/zalrivik/setMessageStatus",
        ConnectUrl + "index.php/zalrivik/buyItem",
        ConnectUrl + "index.php/zalrivik/changeEquipment",
        ConnectUrl + "index.php/zalrivik/getStageInfo",
        ConnectUrl + "index.php/zalrivik/submitStageScore",
        ConnectUrl + "index.php/zalrivik/getBeyondPlayers",
        ConnectUrl + "index.php/charge/ZalriVikCharge"
    };

    /// <summary>
    /// Chooses the link set that RefreshURL builds. While it is true, every link uses
    /// ServerAddress.Host, and the ConnectUrl received from the server has no effect on requests.
    /// </summary>
    public bool IsclosebetaTest = true; //关闭内测？
    /// <summary>
    /// Starts true. The progress dialogs and success toasts of activation and token login are shown
    /// only while it is false.
    /// </summary>
    public bool isFirstlogin = true;
    /// <summary>
    /// Download link taken from the basic info reply. alertButtonClickedEvent opens it when the
    /// player picks "好的" in the update alert.
    /// </summary>
    public string UpdateUrl = string.Empty;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means a duplicate that Awake destroys stops
    /// receiving alert button events once it is disabled.
    /// </summary>
    private void OnEnable()
    {
        EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
    }

    private void OnDisable()
    {
        EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
    }

    /// <summary>
    /// Receives the positive or negative button label from every EtceteraAndroid alert this class
    /// shows. Any answer clears NeedStuck and releases waiting coroutines. "是" is InternetError's
    /// positive button and arms SayYes. "好的" is the update alert's positive button and opens
    /// UpdateUrl. Any other label only releases the wait.
    /// </summary>
    void alertButtonClickedEvent(string positiveButton)
    {
        NeedStuck = false;
        if (positiveButton == "是")
        {
            SayYes = true;
        }
        else if (positiveButton == "好的")
        {
            Application.OpenURL(UpdateUrl);
        }
    }

    /// <summary>
    /// The first instance becomes the singleton and survives scene loads. If UgcPay left an order
    /// id in prefs that was never confirmed, its status is checked at once with a 20-second
    /// timeout. Any later copy destroys its own GameObject.
    /// </summary>
    public void Awake()
    {
        if (instance == null)
        {
            // Device identifier, later sent as uid when UgcPay asks the payment service for an
            // order id.
            UniqueUid = SystemInfo.deviceUniqueIdentifier;
            instance = this;
            orderid = PlayerPrefsWrapper.GetString("orderid", string.Empty);
            if (orderid != string.Empty)
            {
                StartCoroutine(GetResultByHttpGet(ApayStatics.url_CheckOrder + "&orderid=" + orderid, 20f));
            }
            DontDestroyOnLoad(gameObject);
        }
        else
        {
           DestroyThisALL();
        }
    }

    private void OnLoginResult(string result)
    {
        Debug.Log("LoginResult=" + result);
    }


   

    void Start()
    {
     
    }

    public void DestroyThisALL()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Keys made of username plus content for every message already shown. GetGameMsg replaces the
    /// list when page 1 loads, so duplicates are skipped across the pages of one load.
    /// </summary>
    private List<string> MsgMan = new List<string>();

    /// <summary>
    /// Rebuilds both link tables so they pick up a new ConnectUrl; GetBasicInfoOfGame calls it
    /// right after changing ConnectUrl. Both branches produce the same paths in the same order and
    /// differ only in the base part of each URL.
    /// </summary>
    public void RefreshURL()
    {
        if (!IsclosebetaTest)
        {
            LinksofUser = new string[]{
            ConnectUrl + "index.php/user/active",
            ConnectUrl + "index.php/user/login",
            ConnectUrl + "index.php/user/userVerification",
            ConnectUrl + "index.php/user/changePassword",
            ConnectUrl + "index.php/user/changeSafeInfo",
            ConnectUrl + "index.php/user/changeUserInfo",
            ConnectUrl + "index.php/user/changeHeadImg",
            ConnectUrl + "index.php/user/addFriend",
            ConnectUrl + "index.php/user/agreeFriend",
            ConnectUrl + "index.php/user/getUserInfo",
            "http://" + ServerAddress.Host + "/index.php/index/getInfo" 
        };
        }
        else
        {
            LinksofUser = new string[]{
            "http://" + ServerAddress.Host + "/index.php/user/active",
            "http://" + ServerAddress.Host + "/index.php/user/login",
            "http://" + ServerAddress.Host + "/index.php/user/userVerification",
            "http://" + ServerAddress.Host + "/index.php/user/changePassword",
            "http://" + ServerAddress.Host + "/index.php/user/changeSafeInfo",
            "http://" + ServerAddress.Host + "/index.php/user/changeUserInfo",
            "http://" + ServerAddress.Host + "/index.php/user/changeHeadImg",
            "http://" + ServerAddress.Host + "/index.php/user/addFriend",
            "http://" + ServerAddress.Host + "/index.php/user/agreeFriend",
            "http://" + ServerAddress.Host + "/index.php/user/getUserInfo",
            "http://" + ServerAddress.Host + "/index.php/index/getInfo"
        };
        }

        if (!IsclosebetaTest)
        {
            LinksofGame = new string[]{
            ConnectUrl + "index.php/zalrivik/getUserGameInfo",
            ConnectUrl + "index.php/zalrivik/startGame",
            ConnectUrl + "index.php/zalrivik/endGame",
            ConnectUrl + "index.php/zalrivik/getRankList",
            ConnectUrl + "index.php/zalrivik/getMessageList",
            ConnectUrl + "index.php/zalrivik/getActivityContent",
            ConnectUrl + "index.php/zalrivik/getActivityReward",
            ConnectUrl + "index.php/zalrivik/setMessageStatus",
            ConnectUrl + "index.php/zalrivik/buyItem",
            ConnectUrl + "index.php/zalrivik/changeEquipment",
            ConnectUrl + "index.php/zalrivik/getStageInfo",
            ConnectUrl + "index.php/zalrivik/submitStageScore",
            ConnectUrl + "index.php/zalrivik/getBeyondPlayers",
            ConnectUrl + "index.php/charge/ZalriVikCharge"
        };
        }
        else
        {
            LinksofGame = new string[]{
            "http://" + ServerAddress.Host + "/index.php/zalrivik/getUserGameInfo",
            "http://" + ServerAddress.Host + "/index.php/zalrivik/startGame",
            "http://" + ServerAddress.Host + "/index.php/zalrivik/endGame",
            "http://" + ServerAddress.Host + "/index.php/zalrivik/getRankList",
            "http://" + ServerAddress.Host + "/index.php/zalrivik/getMessageList",
            "http://" + ServerAddress.Host + "/index.php/zalrivik/getActivityContent",
            "http://" + ServerAddress.Host + "/index.php/zalrivik/getActivityReward",
            "http://" + ServerAddress.Host + "/index.php/zalrivik/setMessageStatus",
            "http://" + ServerAddress.Host + "/index.php/zalrivik/buyItem",
            "http://" + ServerAddress.Host + "/index.php/zalrivik/changeEquipment",
            "http://" + ServerAddress.Host + "/index.php/zalrivik/getStageInfo",
            "http://" + ServerAddress.Host + "/index.php/zalrivik/submitStageScore",
            "http://" + ServerAddress.Host + "/index.php/zalrivik/getBeyondPlayers",
            "http://" + ServerAddress.Host + "/index.php/charge/ZalriVikCharge"
        };
        }
    }

    /// <summary>
    /// Activation and token login wait on this every 0.3 s. GetBasicInfoOfGame clears it on a
    /// network error or a "10000" reply, and a failed activation request clears it too.
    /// </summary>
    public bool UrlHasnotUpdate = true;

    /// <summary>
    /// Startup entry point. It always sends the fixed UserVersion with the platform type and game
    /// id given by the caller.
    /// </summary>
    public void GetBasicInfo(string ostype, string game)
    {
        StartCoroutine(GetBasicInfoOfGame(ostype, game, UserVersion));
    }

    private IEnumerator GetBasicInfoOfGame(string ostype, string game, string version)
    {
        // Coins are zeroed before the request, so the shop shows 0 until GetGameInfo loads the
        // server balance.
        GameInfo.SetTotalCoin(0);    
        if (MarketPlace.Instance != null) {
            MarketPlace.Instance.SetCoin(0, false, false, 1f);
        }
        WWWForm form = new WWWForm();
        form.AddField("type", ostype);
        form.AddField("game", game);
        form.AddField("version", version);
        form.AddField("channel", Userchannel);
        // Uses the host-based entry [10], the only link that does not depend on the ConnectUrl
        // this reply is about to supply.
        WWW getData = new WWW(LinksofUser[10], form);
        yield return getData;
        // A network error lets waiting logins proceed by clearing UrlHasnotUpdate and shows the
        // no-connection menu. This path never calls InternetError, so the NeedStuck wait only
        // holds if another request's alert is open.
        if (getData.error != null)
        {
            UrlHasnotUpdate = false;
            Errorplace = ErrorPlace.ErrorGetBasic;
            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            HasInternet = false;
            NoConnectMenu.instance.SetButtonNoConnect(false);
            NoConnectMenu.instance.showNoFirstConnect();
            //此时应该进入询问界面
            Debug.Log(getData.error);
        }
        else
        {
            // ReturnWords holds [0] status, [2] new base URL, [3] update flag and [4] update link.
            // A reply whose status is not "10000" leaves ConnectUrl and UrlHasnotUpdate unchanged.
            string[] ReturnWords = new string[5];
            ReturnWords = JsonReader.ReadBasic(getData.text);
            if (ReturnWords[0] == "10000")
            {
                ConnectUrl = ReturnWords[2];
                RefreshURL();
                Debug.Log("ConnectUrl:" + ConnectUrl);
                UrlHasnotUpdate = false; //Url 更新好了
                UpdateUrl = ReturnWords[4];
                Debug.Log("UPUrl:" + UpdateUrl);
                // Any update flag other than "0" shows the update alert. The player's answer is
                // handled in alertButtonClickedEvent, where "好的" opens UpdateUrl.
                if (ReturnWords[3] != "0") //强制
                {
                    //提示有新版本需要更新
                    EtceteraAndroid.showAlert("发现新版本", "有新版本更新，是否前往下载？", "好的", "先等等");
                    UpdateUrl = ReturnWords[4];
                }
            }
            Debug.Log(getData.text);
        }
    }

    /// <summary>
    /// Gathers device id, model and OS from SystemInfo, reads the Wi-Fi MAC by calling the current
    /// Android activity's wifi service through JNI, and starts activation with game "1". The JNI
    /// calls need an Android player.
    /// </summary>
    public void FirstLoadSetUserActive()   //即通过MAC IEMI IOS系统自动注册
    {
        FirstConnectPass = false;

        string mymac = string.Empty;
        string myiemi = SystemInfo.deviceUniqueIdentifier;
        string mymodel = SystemInfo.deviceModel;
        string myos = SystemInfo.operatingSystem;
        string game = "1";

        AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject wifi;
        wifi = jo.Call<AndroidJavaObject>("getSystemService", "wifi");
        
        mymac = wifi.Call<AndroidJavaObject>("getConnectionInfo").Call<string>("getMacAddress");

        StartCoroutine(ActiveForFirstLoad(mymac, myiemi, mymodel, myos, game));
    }


    /// <summary>
    /// Registers the device with the server, then stores the returned uid and token. Both outcomes
    /// may restart activation.
    /// </summary>
    private IEnumerator ActiveForFirstLoad(string mac, string iemi, string model, string os, string game)
    {
        if (!isFirstlogin)
        {
            EtceteraAndroid.showProgressDialog("账户激活中", "请稍候...");
        }
        // Waits until GetBasicInfoOfGame has settled the URLs, polling every 0.3 s.
        while (UrlHasnotUpdate)
        {
            yield return new WaitForSeconds(0.3f);
        }
        WWWForm form = new WWWForm();
        form.AddField("mac", mac);
        form.AddField("iemi", iemi);
        form.AddField("model", model);
        form.AddField("os", os);
        form.AddField("ostype", Userostype);
        form.AddField("channel", Userchannel);
        form.AddField("game", game);
        WWW getData = new WWW(LinksofUser[0], form);
        yield return getData;
        // After the player answers the network alert, activation starts again whatever the answer
        // was. It keeps cycling until a request reaches the server.
        if (getData.error != null)
        {
            Debug.Log(getData.error);
            //这里应该出现弹窗 - 重新激活
            EtceteraAndroid.hideProgressDialog();
            Errorplace = ErrorPlace.ErrorFirstLoad;
            HasInternet = false;
            UrlHasnotUpdate = false; //这里也要更新这个变量，避免出现没有激活时不能登入等操作的BUG
            FirstConnectPass = true;
            NoConnectMenu.instance.SetButtonNoConnect(false);
            NoConnectMenu.instance.showNoFirstConnect();

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            Connect.instance.FirstLoadSetUserActive();

        }
        else
        {
            // ReturnGets holds [0] status, [1] reason, [2] uid and [3] token. If the parser
            // returns null, neither branch runs and the progress dialog stays up.
            string[] ReturnGets = new string[4];
            ReturnGets = JsonReader.ReadFirstLoadJson(getData.text);
            if (ReturnGets != null)
            {
                EtceteraAndroid.hideProgressDialog();
                if (ReturnGets[0] == "10000")
                {
                    HasInternet = true;
                    FirstConnectPass = true;
                    //用于刷新用途
                    if (FlagStatics.instance != null && Application.loadedLevel == 4)
                    {
                        GetBeyondPlayers();
                    }

                    // LevelControl.fromConnect marks that a level start was waiting for the
                    // connection. In that case flag players are fetched and StartConnectGameFun
                    // opens the level; otherwise the menu button is re-enabled.
                    if (!LevelControl.fromConnect)
                    {
                        NoConnectMenu.instance.SetButtonNoConnect(true);
                    }
                    else
                    {
                        //用于其他玩家刷新用途
                        GetBeyondPlayers();  
                        StartConnectGameFun();
                    }

                    //真正激活成功
                    if (!isFirstlogin)
                    {
                        EtceteraAndroid.showToast("账户激活成功", true);
                        isFirstlogin = false;
                    }
                    // The new uid and token go into the JsonReader statics used by every later
                    // request. Unlike username login, they are not written to prefs here.
                    JsonReader.uid = ReturnGets[2];
                    JsonReader.token = ReturnGets[3];
                    StartCoroutine(GetUserInfo(JsonReader.uid));
                    MySDKFunctions.UserAccountPanel.InstantiateUserAccount();
                }
                else
                {
                    //未激活成功                  
                    HasInternet = false;
                    FirstConnectPass = true;
                    NoConnectMenu.instance.SetButtonNoConnect(false);
                    EtceteraAndroid.showToast("账户激活失败 , 原因:" + ReturnGets[1], true);
                    Connect.instance.FirstLoadSetUserActive();
                }
            }
        }
    }

    /// <summary>
    /// LoginType 1 sends the input as username, 2 as email and 3 as mobile; any other value starts
    /// nothing. Device fields are gathered through the same JNI calls as activation.
    /// </summary>
    public void LoginWithUserName(string username, string userpassword, int LoginType)
    {
        string mymac = string.Empty;
        string myiemi = SystemInfo.deviceUniqueIdentifier;
        string mymodel = SystemInfo.deviceModel;
        string myos = SystemInfo.operatingSystem;
        string game = "1";

        AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject wifi;
        wifi = jo.Call<AndroidJavaObject>("getSystemService", "wifi");

        mymac = wifi.Call<AndroidJavaObject>("getConnectionInfo").Call<string>("getMacAddress");

        if (LoginType == 1)
        {
            StartCoroutine(LoginForLoad(mymac, myiemi, mymodel, myos, "1", username, string.Empty, string.Empty, userpassword, game));
        }
        if (LoginType == 2)
        {
            StartCoroutine(LoginForLoad(mymac, myiemi, mymodel, myos, "2", string.Empty, username, string.Empty, userpassword, game));
        }
        if (LoginType == 3)
        {
            StartCoroutine(LoginForLoad(mymac, myiemi, mymodel, myos, "3", string.Empty, string.Empty, username, userpassword, game));
        }
    }

    /// <summary>
    /// Posts credentials to the login endpoint. On success it persists the session and reloads all
    /// account data through GetUserInfo.
    /// </summary>
    private IEnumerator LoginForLoad(string mac, string iemi, string model, string os, string type, string username, string email, string mobile, string password, string game)
    {
        EtceteraAndroid.showProgressDialog("正在登陆", "请稍候");
        WWWForm form = new WWWForm();
        form.AddField("mac", mac);
        form.AddField("iemi", iemi);
        form.AddField("model", model);
        form.AddField("os", os);
        form.AddField("ostype", Userostype);
        form.AddField("type", type);
        // Empty identity fields are left out, so the server receives only the one chosen by
        // LoginType.
        if (username != string.Empty)
        {
            form.AddField("username", username);
        }
        if (email != string.Empty)
        {
            form.AddField("email", email);
        }
        if (mobile != string.Empty)
        {
            form.AddField("mobile", mobile);
        }
        form.AddField("password", password);
        form.AddField("channel", Userchannel);
        form.AddField("game", game);
 
        WWW getData = new WWW(LinksofUser[1], form);
        yield return getData;
        // On a network error the retry alert is shown. If the player says yes, the identical login
        // is started again with the original arguments.
        if (getData.error != null)
        {
            EtceteraAndroid.hideProgressDialog();
            InternetError();
            
            Errorplace = ErrorPlace.ErrorLoginForLoad;

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            if (SayYes)
            {
                SayYes = false;
                StartCoroutine(LoginForLoad(mac, iemi, model, os, type, username, email, mobile, password, game));
            }
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
            string[] LoginInfo = new string[4];
            LoginInfo = JsonReader.ReadLoginJson(getData.text);
            // LoginInfo holds [2] uid and [3] token. They are saved to prefs so LoginWihtToken can
            // restore the session later. LastMsgs is reset to 0 so the message badge counts every
            // message of the new account.
            if (LoginInfo[0] == "10000")
            {
                EtceteraAndroid.hideProgressDialog();
                EtceteraAndroid.showToast("登陆成功！", true);
                SecondMenuMehods.instance.CloseSecond();
                JsonReader.uid = LoginInfo[2];
                JsonReader.token = LoginInfo[3];

                PlayerPrefsWrapper.SetString("uid", JsonReader.uid);
                PlayerPrefsWrapper.SetString("token", JsonReader.token);
                PlayerPrefsWrapper.SetInt("LastMsgs", 0);

                //成功->读取信息
                StartCoroutine(GetUserInfo(LoginInfo[2]));
                NextFriendRank = 1;
                NextWorldRank = 1;
                // Makes the GetGameInfo reply triggered through GetUserInfo reload the MainMenu
                // scene once.
                ShouldReload = true;
            }
            else
            {
                EtceteraAndroid.hideProgressDialog();
                EtceteraAndroid.showToast("登陆失败！用户名或密码不正确，请重试...", true);
            }

        }
    }

    /// <summary>
    /// Restores the session saved by LoginForLoad, or empty strings if none was saved, and asks the
    /// server to confirm it.
    /// </summary>
    public void LoginWihtToken()
    {
        FirstConnectPass = false;
        JsonReader.uid = PlayerPrefsWrapper.GetString("uid", string.Empty);
        JsonReader.token = PlayerPrefsWrapper.GetString("token", string.Empty);
        string game = "1";
        StartCoroutine(CheckForUser(JsonReader.uid, JsonReader.token, game));
    }

    /// <summary>
    /// Validates a stored uid and token. On success it loads the account much as activation does.
    /// </summary>
    private IEnumerator CheckForUser(string uid, string token, string game)
    {
        // Like activation, it waits for the URLs to be settled by GetBasicInfoOfGame.
        while (UrlHasnotUpdate)
        {
            yield return new WaitForSeconds(0.3F);
        }
        
        if (!isFirstlogin)
        {
            EtceteraAndroid.showProgressDialog("登录中", "请稍候...");
        }
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("token", token);
        form.AddField("game", game);
        WWW getData = new WWW(LinksofUser[2], form);
        yield return getData;
        // A network error shows the no-connection menu but never restarts this check
        // automatically.
        if (getData.error != null)
        {
            EtceteraAndroid.hideProgressDialog();
            Errorplace = ErrorPlace.ErrorLoginWithToken;
            Debug.Log(getData.error);
            HasInternet = false;
            FirstConnectPass = true;
            NoConnectMenu.instance.SetButtonNoConnect(false);
            NoConnectMenu.instance.showNoFirstConnect();
            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            string[] ReturnGets = new string[4];
            ReturnGets = JsonReader.ReadFirstLoadJson(getData.text);
            if (ReturnGets != null)
            {
                EtceteraAndroid.hideProgressDialog();
                // On success, uid and token stay as loaded from prefs; slots [2] and [3] of the
                // reply are not read here.
                if (ReturnGets[0] == "10000")
                {
                    FirstConnectPass = true;
                    HasInternet = true;
                    if (!isFirstlogin)
                    {
                        EtceteraAndroid.showToast("登录成功！", true);
                        isFirstlogin = false;
                    }
                    StartCoroutine(GetUserInfo(JsonReader.uid));
                    MySDKFunctions.UserAccountPanel.InstantiateUserAccount();

                    if (FlagStatics.instance != null && Application.loadedLevel == 4)
                    {
                        GetBeyondPlayers();
                    }

                    // Same branching as activation: re-enable the menu button, or fetch flag
                    // players and open the level that was waiting.
                    if (!LevelControl.fromConnect)
                    {
                        NoConnectMenu.instance.SetButtonNoConnect(true);
                    }
                    else
                    {
                        GetBeyondPlayers();
                        StartConnectGameFun();
                    }
                }
                else
                {
                    FirstConnectPass = true;
                    HasInternet = false;
                    NoConnectMenu.instance.SetButtonNoConnect(false);
                    EtceteraAndroid.showToast("登录失败 , 原因:" + ReturnGets[1], true);                   
                }
            }
        }
    }
    /** 改密码 **/
    public void ChangePassword(string OldPass, string NewPass)
    {
        // Wraps the request with the current session uid and token.
        StartCoroutine(ChangePassword(JsonReader.uid, JsonReader.token, OldPass, NewPass));
    }

    private IEnumerator ChangePassword(string uid, string token, string oldpass, string newpass)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("token", token);
        form.AddField("oldpass", oldpass);
        form.AddField("newpass", newpass);
        WWW getData = new WWW(LinksofUser[3], form);
        yield return getData;
        if (getData.error != null)
        {
            InternetError();

            Errorplace = ErrorPlace.ErrorChangePass;

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            if (SayYes)
            {
                SayYes = false;
                StartCoroutine(ChangePassword(JsonReader.uid, JsonReader.token, oldpass, newpass));
            }
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
            string[] Result = new string[2];
            Result = JsonReader.ReadPassWordChangeJson(getData.text);
            // On success the second menu closes and user info reloads, which also refreshes the
            // password label through the has-password flag.
            if (Result[0] == "10000")
            {
                EtceteraAndroid.showToast("密码修改成功", true);
                SecondMenuMehods.instance.CloseSecond();
                StartCoroutine(GetUserInfo(JsonReader.uid));
            }
            else
            {
                EtceteraAndroid.showToast("您输入的原密码有误，请重试", true);
            }
        }
    }

    /// <summary>
    /// Sends new email and mobile for the current session.
    /// </summary>
    public void ScurityCertificate(string email, string mobile)
    {
        StartCoroutine(ScurityCertificate(JsonReader.uid, JsonReader.token, email, mobile));
    }

    private IEnumerator ScurityCertificate(string uid, string token, string email, string mobile)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("token", token);
        // Only null values are omitted here. An empty string is still sent as an empty field,
        // unlike the string.Empty checks in the other forms.
        if (email != null)
        {
            form.AddField("email", email);
        }
        if (mobile != null)
        {
            form.AddField("mobile", mobile);
        }
        WWW getData = new WWW(LinksofUser[4], form);
        yield return getData;
        if (getData.error != null)
        {
            InternetError();

            Errorplace = ErrorPlace.ErrorScurityCertificate;
            Debug.Log(getData.error);
            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            if (SayYes)
            {
                SayYes = false;
                StartCoroutine(ScurityCertificate(JsonReader.uid, JsonReader.token, email, mobile));
            }
        }
        else
        {
            Debug.Log(getData.text);
            string[] Result = new string[2];
            Result = JsonReader.ReadPassWordChangeJson(getData.text);
            // The reply is parsed with the same reader as the password change: [0] status, [1]
            // reason.
            if (Result[0] == "10000")
            {
                EtceteraAndroid.showToast("安全信息修改成功", true);
                StartCoroutine(GetUserInfo(JsonReader.uid));
            }
            else
            {
                EtceteraAndroid.showToast("安全信息修改失败，原因：" + Result[1], true);
            }
        }
    }

    /// <summary>
    /// The username is forwarded only when JsonReader.isCanSetUserName allows it. Otherwise an
    /// empty string is passed, which drops the field from the form.
    /// </summary>
    public void ChangeUserInfo(string username, string sex, string age, string constellation, string sign)
    {
        if (JsonReader.isCanSetUserName)
        {
            StartCoroutine(ChangeUserInfo(JsonReader.uid, JsonReader.token, username, sex, age, constellation, sign));
        }
        else
        {
            StartCoroutine(ChangeUserInfo(JsonReader.uid, JsonReader.token, string.Empty, sex, age, constellation, sign));
        }
    }

    /// <summary>
    /// Posts profile changes, leaving out every empty field.
    /// </summary>
    private IEnumerator ChangeUserInfo(string uid, string token, string username, string sex, string age, string constellation, string sign)
     {

        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("token", token);
        if (username != string.Empty)
        {
            form.AddField("username", username);
        }
        if (sex != string.Empty)
        {
            form.AddField("sex", sex);
        }
        if (age != string.Empty)
        {
            form.AddField("age", age);
        }
        if (constellation != string.Empty)
        {
            form.AddField("constellation", constellation);
        }
        if (sign != string.Empty)
        {
            // Signatures longer than 40 characters are cut to the first 40 and a toast tells the
            // player. For example, a 45-character signature is sent as characters 0–39.
            if (sign.Length <= 40)
            {
                form.AddField("sign", sign);
            }
            else
            {
                EtceteraAndroid.showToast("签名过长，自动裁剪", true);
                form.AddField("sign", sign.Substring(0, 40));
            }
        }
        WWW getData = new WWW(LinksofUser[5], form);
        yield return getData;
        // A network error only shows a toast; this path never calls InternetError or restarts the
        // request.
        if (getData.error != null)
        {
            EtceteraAndroid.showToast("网络异常，用户信息更新失败,请重试", true);

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            Debug.Log(getData.error);
        }
        else
        {
            // The reply is read with ReadMsgSwitchJson: [0] status, [1] reason. Success refreshes
            // the account panel and reloads user info.
            string[] ReturnGets = new string[4];
            ReturnGets = JsonReader.ReadMsgSwitchJson(getData.text);
            if (ReturnGets[0] == "10000")
            {
                MySDKFunctions.UserAccountPanel.InstantiateUserAccount();
                StartCoroutine(GetUserInfo(JsonReader.uid));
            }
            else
            {
                EtceteraAndroid.showToast("用户信息更新失败，原因：" + ReturnGets[1], true);
            }
            Debug.Log(getData.text);
        }
    }

    /// <summary>
    /// Uploads a new avatar for the current session.
    /// </summary>
    public void ChangeFace(byte[] image)
    {
        StartCoroutine(ChangeUserFace(JsonReader.uid, JsonReader.token, image));
    }

    private IEnumerator ChangeUserFace(string uid, string token, byte[] image)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("token", token);
        Debug.Log(image.Length);
        // The image bytes are Base64-encoded so they travel as an ordinary text form field. A
        // restarted request re-encodes the same array.
        string ImageToStr = System.Convert.ToBase64String(image);
        form.AddField("image", ImageToStr);
        WWW getData = new WWW(LinksofUser[6], form);
        Debug.Log(LinksofUser[6]);
        yield return getData;
        if (getData.error != null)
        {
            InternetError();

            Errorplace = ErrorPlace.ErrorChangeUserFace;

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            if (SayYes)
            {
                SayYes = false;
                StartCoroutine(ChangeUserFace(JsonReader.uid, JsonReader.token, image));
            }
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
            // Only a "10000" reply reloads user info, which fetches the new face through
            // GetPlayerFace.
            if (JsonReader.ReadGameMsgJson(getData.text)[0] == "10000")
            {
                StartCoroutine(GetUserInfo(JsonReader.uid));
            }
        }
    }

    /// <summary>
    /// addtype puts Info into the username (1), email (2) or mobile (3) slot. Any other addtype
    /// sends nothing. Game is always "1".
    /// </summary>
    public void AddFriend(string Info, int addtype)
    {
        switch (addtype)
        {
            case 1:
                StartCoroutine(AddFriendForUser(JsonReader.uid, JsonReader.token, Info, string.Empty, string.Empty, "1")); //第一种，用户名添加相加
                break;
            case 2:
                StartCoroutine(AddFriendForUser(JsonReader.uid, JsonReader.token, string.Empty, Info, string.Empty, "1")); //email
                break;
            case 3:
                StartCoroutine(AddFriendForUser(JsonReader.uid, JsonReader.token, string.Empty, string.Empty, Info, "1")); //手机添加相加
                break;
        }
    }

    /// <summary>
    /// All three identity fields are sent, the unused ones as empty strings. IsAddFriend is cleared
    /// on every outcome of this request.
    /// </summary>
    private IEnumerator AddFriendForUser(string uid, string token, string username, string email, string mobile, string game)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("token", token);
        form.AddField("username", username);
        form.AddField("email", email);
        form.AddField("mobile", mobile);
        form.AddField("game", game);
        EtceteraAndroid.showProgressDialog("添加好友", "请求发送中...");
        WWW getData = new WWW(LinksofUser[7], form);
        yield return getData;
        if (getData.error != null)
        {
            EtceteraAndroid.hideProgressDialog();
            EtceteraAndroid.showToast("好友请求发送失败！原因：网络无连接", true);
            InternetError();

            Errorplace = ErrorPlace.ErrorAddFriend;       

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            if (SayYes)
            {
                SayYes = false;
                StartCoroutine(AddFriendForUser(JsonReader.uid, JsonReader.token, username, email, mobile, "1"));
            }
            IsAddFriend = false;
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
            string[] Gets = new string[2];
            Gets = JsonReader.ReadAddFriendJson(getData.text);
            if (Gets[0] == "10000")
            {
                EtceteraAndroid.hideProgressDialog();
                EtceteraAndroid.showToast("好友请求发送成功！", true);
                IsAddFriend = false;
            }
            else
            {
                EtceteraAndroid.hideProgressDialog();
                EtceteraAndroid.showToast("好友请求发送失败！原因：" + Gets[1], true);
                IsAddFriend = false;
                //添加失败弹窗//
            }
        }
    }

    /// <summary>
    /// The game argument is not forwarded; "1" is always sent.
    /// </summary>
    public void AcceptFriend(string game, string friendId)
    {
        StartCoroutine(AcceptFriend(JsonReader.uid, JsonReader.token, "1", friendId));
    }

    private IEnumerator AcceptFriend(string uid, string token, string game, string friendId)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("token", token);
        form.AddField("game", game);
        form.AddField("friendId", friendId);
        WWW getData = new WWW(LinksofUser[8], form);
        yield return getData;
        if (getData.error != null)
        {
            InternetError();

            Errorplace = ErrorPlace.ErrorAcceptFriend;

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            if (SayYes)
            {
                SayYes = false;
                StartCoroutine(AcceptFriend(JsonReader.uid, JsonReader.token, "1", friendId));
            }
            Debug.Log(getData.error);
        }
        else
        {
            string[] Gets = new string[2];
            Gets = JsonReader.ReadAcceptJson(getData.text);
            // On success the message list and both rank lists reload from page 1, so the new
            // friend appears in the friend ranking.
            if (Gets[0] == "10000")
            {
                EtceteraAndroid.showToast("好友接受成功！", true);
                GetMsgList("1");
                NextFriendRank = 1;
                NextWorldRank = 1;
                GetRank("1", "1");
                GetRank("2", "1");
            }
            else
            {
                EtceteraAndroid.showToast("好友接受失败！原因：" + Gets[1], true);
            }
        }

    }

    /// <summary>
    /// Before its own request, this resets the account panel, starts GetGameInfo with type "0",
    /// clears both rankings, and requests page 1 of each ranking and of the messages. All of these
    /// run alongside the user info request.
    /// </summary>
    private IEnumerator GetUserInfo(string uid)
    {        
        EditsAndSubmitofUserAccount.instance.BackToOri();
        UserInfoPanel.instance.WaitForData();
        StartCoroutine(GetGameInfo(JsonReader.uid, "0")); //自动读取信息
        RankingSets.instance.DestroyFriendRank();
        RankingSets.instance.DestroyWorldRank();
        NextFriendRank = 1;
        NextWorldRank = 1;
        GetRank("1", "1");
        GetRank("2", "1");
        GetMsgList("1");

        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        WWW getData = new WWW(LinksofUser[9], form);
        yield return getData;
        if (getData.error != null)
        {
            InternetError();
            
            Errorplace = ErrorPlace.ErrorGetUserInfo;

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
            // Reply slots: [0] status, [2] name, [3] sex code, [4] age, [5] constellation code,
            // [6] signature and [7] face. [9] is a password flag that bool.Parse must accept as
            // true or false. [10] and [11] go to SetIDNameEmailAndMobile.
            string[] Gets = new string[12];
            Gets = JsonReader.ReadGetUserInfoJson(getData.text);
            
            // Panels are filled only when the reply is for the signed-in uid. The id, name, email,
            // mobile and face are set before the status check, so they run on a failure status
            // too.
            if (uid == JsonReader.uid)
            {
                MySDKFunctions.UserAccountPanel.InstantiateUserAccount();
                MySDKFunctions.UserInfoPanel.SetIDNameEmailAndMobile(JsonReader.uid, Gets[2], Gets[11], Gets[10], Gets[7]);
                if (Gets[0] == "10000")
                {
                    string sex = string.Empty;
                    string constellation = string.Empty;
                    string signiture = string.Empty;
                    // bool.Parse accepts only true or false (case-insensitive, surrounding
                    // whitespace allowed) and throws FormatException on anything else.
                    if (bool.Parse(Gets[9]))
                    {
                        SecondMenuMehods.instance.HasPass = true;
                        UserInfoPanel.instance.EditPassWordLabel.text = "修改密码";
                    }
                    else
                    {
                        SecondMenuMehods.instance.HasPass = false;
                        UserInfoPanel.instance.EditPassWordLabel.text = "创建密码";
                    }
                    // Sex codes "0" to "2" map to display text. Any other code leaves the field
                    // empty.
                    switch (Gets[3])
                    {
                        case "0":
                            sex = "无性别";
                            break;
                        case "1":
                            sex = "男";
                            break;
                        case "2":
                            sex = "女";
                            break;
                    }
                    // Constellation codes "0" to "12" map to display names. Any other code leaves
                    // the field empty.
                    switch (Gets[5])
                    {
                        case "0":
                            constellation = "无星座";
                            break;
                        case "1":
                            constellation = "白羊座";
                            break;
                        case "2":
                            constellation = "金牛座";
                            break;
                        case "3":
                            constellation = "双子座";
                            break;
                        case "4":
                            constellation = "巨蟹座";
                            break;
                        case "5":
                            constellation = "狮子座";
                            break;
                        case "6":
                            constellation = "处女座";
                            break;
                        case "7":
                            constellation = "天秤座";
                            break;
                        case "8":
                            constellation = "天蝎座";
                            break;
                        case "9":
                            constellation = "射手座";
                            break;
                        case "10":
                            constellation = "摩羯座";
                            break;
                        case "11":
                            constellation = "水瓶座";
                            break;
                        case "12":
                            constellation = "双鱼座";
                            break;
                    }
                    // An empty signature is replaced by a fixed default line before display.
                    if (Gets[6] == string.Empty)
                    {
                        signiture = "他居然没有个性签名！";
                    }
                    else
                    {
                        signiture = Gets[6];
                    }

                    // The name is shown as "name(ID:uid)", for example "abc(ID:123)".
                    MySDKFunctions.UserAccountPanel.SetDefaultInputs(Gets[2] + "(ID:" + uid + ")", sex, Gets[4], constellation, signiture);
                }
                else
                {
                    EtceteraAndroid.showToast("用户信息获取失败", true);
                }
                EditsAndSubmitofUserAccount.instance.GetPlayerFace(Gets[7]);
            }
        }
    }


    /// <summary>
    /// StartCoroutine runs the coroutine up to its first yield on the request, so the two panel
    /// resets below happen before any reply arrives, clearing what was shown before.
    /// </summary>
    public void GetUserInfoOfOthers(string uid)
    {
        StartCoroutine(GetUserOthersInfo(uid));
        SecondMenuMehods.instance.OtherUser.BackToOri();
        LevelUserInfo.instance.OtherUserPannel.BackToOri();
    }

    /// <summary>
    /// Loads another player's profile into whichever other-user panels are open. It sends the
    /// current session token with the other player's uid.
    /// </summary>
    private IEnumerator GetUserOthersInfo(string uid)
    {

        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("token", JsonReader.token);
        WWW getData = new WWW(LinksofUser[9], form);
        yield return getData;
        if (getData.error != null)
        {
            InternetError();

            Errorplace = ErrorPlace.ErrorGetUserOtherInfo;

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
            string[] Gets = new string[12];
            Gets = JsonReader.ReadGetUserInfoJson(getData.text);

            if (Gets[0] == "10000")
            {
                if (Gets[0] == "10000")
                {
                    string sex = string.Empty;
                    string constellation = string.Empty;
                    string signiture = string.Empty;
                    switch (Gets[3])
                    {
                        case "0":
                            sex = "无性别";
                            break;
                        case "1":
                            sex = "男";
                            break;
                        case "2":
                            sex = "女";
                            break;
                    }
                    switch (Gets[5])
                    {
                        case "0":
                            constellation = "无星座";
                            break;
                        case "1":
                            constellation = "白羊座";
                            break;
                        case "2":
                            constellation = "金牛座";
                            break;
                        case "3":
                            constellation = "双子座";
                            break;
                        case "4":
                            constellation = "巨蟹座";
                            break;
                        case "5":
                            constellation = "狮子座";
                            break;
                        case "6":
                            constellation = "处女座";
                            break;
                        case "7":
                            constellation = "天秤座";
                            break;
                        case "8":
                            constellation = "天蝎座";
                            break;
                        case "9":
                            constellation = "射手座";
                            break;
                        case "10":
                            constellation = "摩羯座";
                            break;
                        case "11":
                            constellation = "水瓶座";
                            break;
                        case "12":
                            constellation = "双鱼座";
                            break;
                    }
                    if (Gets[6] == string.Empty)
                    {
                        signiture = "他居然没有个性签名！";
                    }
                    else
                    {
                        signiture = Gets[6];
                    }
                    // Only panels active when the reply arrives are filled. gameObject.active is
                    // the legacy activity property.
                    if (SecondMenuMehods.instance.OtherUser.gameObject.active)
                    {
                        SecondMenuMehods.instance.OtherUser.SetOtherUserInfo(Gets[2], sex, Gets[4], constellation, signiture);
                        SecondMenuMehods.instance.OtherUser.GetOtherFace(Gets[7]);
                    }
                    if (LevelUserInfo.instance.OtherUserPannel.gameObject.active)
                    {
                        LevelUserInfo.instance.OtherUserPannel.SetOtherUserInfo(Gets[2], sex, Gets[4], constellation, signiture);
                        LevelUserInfo.instance.OtherUserPannel.GetOtherFace(Gets[7]);
                    }

                    // Chains a game-info request for the same uid to fill the game statistics part
                    // of the panels.
                    GetGameInfoOfOther(uid);
                }
                else
                {
                    EtceteraAndroid.showToast("用户信息获取失败", true);
                }
                EditsAndSubmitofUserAccount.instance.GetPlayerFace(Gets[7]);
            }
        }
    }

    /// <summary>
    /// Requests another player's game statistics.
    /// </summary>
    public void GetGameInfoOfOther(string uid)
    {
        StartCoroutine(GetGameInfoOther(uid));
    }

    private IEnumerator GetGameInfoOther(string uid)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        // This form names the field "Type" with a capital T, while GetGameInfo sends "type".
        form.AddField("Type", "1"); //游戏类型
        WWW getData = new WWW(LinksofGame[0], form);
        yield return getData;
        if (getData.error != null)
        {
            InternetError();

            Errorplace = ErrorPlace.ErrorGetGameInfo;

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
            string[] UserGameInfo = new string[7];
            UserGameInfo = JsonReader.ReadGetGameInfoJson(getData.text);

            // Reply slots [2], [3] and [4] are shown next to a fixed game title in every open
            // other-user panel.
            if (UserGameInfo[0] == "10000")
            {
                if (SecondMenuMehods.instance.OtherUser.gameObject.active)
                {
                    SecondMenuMehods.instance.OtherUser.SetOtherUserGameInfo("天天跳羊羊", UserGameInfo[2], UserGameInfo[3], UserGameInfo[4]);
                }
                if (LevelUserInfo.instance.OtherUserPannel.gameObject.active)
                {
                    LevelUserInfo.instance.OtherUserPannel.SetOtherUserGameInfo("天天跳羊羊", UserGameInfo[2], UserGameInfo[3], UserGameInfo[4]);
                }
            }
        }
    }


    /// <summary>
    /// Pass type "0" for the signed-in player so the token is included.
    /// </summary>
    public void GetGameInfoOfUser(string uid, string type)
    {
        StartCoroutine(GetGameInfo(uid, type));
    }

    /// <summary>
    /// Loads the player's game state and rewrites local state to match it: high score, pending
    /// stage uploads, missions, coins, power-up levels and helmets.
    /// </summary>
    private IEnumerator GetGameInfo(string uid, string type)
    {
        
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        // Only type "0" sends token and type. Any other type sends the uid alone.
        if (type == "0")
        {
            form.AddField("token", JsonReader.token);
            form.AddField("type", type);
        }
        WWW getData = new WWW(LinksofGame[0], form);
        yield return getData;
        if (getData.error != null)
        {
            InternetError();

            Errorplace = ErrorPlace.ErrorGetGameInfo;

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log("UserInfoData:" + getData.text);
            // Reply slots: [0] status, [2] high score, [3] and [4] more values for
            // InitUserGameInfo, [5] coins and [6] encoded missions.
            string[] UserGameInfo = new string[7];
            UserGameInfo = JsonReader.ReadGetGameInfoJson(getData.text);

            Debug.Log("应该在登入玩家信息获取后设置玩家最高分，这里还用作另外玩家信息获取。");

            // The high score is written before the status check. int.Parse throws if slot [2] is
            // not an integer.
            PlayerPrefsWrapper.SetInt("0/0", int.Parse(UserGameInfo[2]));

            // This is where the reload requested by a username login takes effect.
            if (ShouldReload)
            {
                Application.LoadLevel("MainMenu");
                ShouldReload = false;
                if (MenuBgAnim.Instance != null)
                {
                    MenuBgAnim.Instance.UpdateProgress();
                }
            }
            if (UserGameInfo[0] == "10000")
            {
                // When an earlier stage submission failed, progress is replayed from local prefs.
                // Stages 1 to playinglevel are each resubmitted as cleared with 3 stars, for
                // example three submissions when playinglevel is 3; 0 or -1 submits nothing. The
                // value is read before GetStageInfo below overwrites playinglevel.
                if (PlayerPrefsWrapper.GetInt("NeedUpload", 0) == 1)
                {
                    int levelPlayedto = PlayerPrefsWrapper.GetInt("playinglevel", 0);
                    for (int i = 1; i <= levelPlayedto; ++i)
                    {
                        instance.SubbmitStageScore(i.ToString(), "1", "3");
                        // While replaying stage 4, a QuickStart upgrade index below 2 also records
                        // a level-1 QuickStart purchase for 0 coins.
                        if (i == 4 && FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().CurrentUpgradeIndex < 2)
                        {
                            instance.BuyBull("1002", "0", "1", "1");
                        }
                    }
                }

                EditsAndSubmitofUserAccount.instance.InitUserGameInfo(UserGameInfo[2], UserGameInfo[3], UserGameInfo[4]);
                GetStageInfo();

                // The mission string is cleared first, then the letter tokens written by GameEnd
                // are turned back into JSON punctuation and stored.
                if (UserGameInfo[6] != null)
                {
                    PlayerPrefsWrapper.SetString("Missions", string.Empty);
                    string MyMissionDecoder = UserGameInfo[6];
                    MyMissionDecoder = MyMissionDecoder.Replace("SKH", "{");
                    MyMissionDecoder = MyMissionDecoder.Replace("XKH", "}");
                    MyMissionDecoder = MyMissionDecoder.Replace("SZH", "[");
                    MyMissionDecoder = MyMissionDecoder.Replace("XZH", "]");
                    MyMissionDecoder = MyMissionDecoder.Replace("MH", ":");
                    MyMissionDecoder = MyMissionDecoder.Replace("YH", "\"");
                    MyMissionDecoder = MyMissionDecoder.Replace("DH", ",");
                    PlayerPrefsWrapper.SetString("Missions", MyMissionDecoder);
                }
                // Coins come from slot [5]. int.Parse throws on a non-integer value.
                GameInfo.SetTotalCoin(int.Parse(UserGameInfo[5]));
                if (MarketPlace.Instance != null) {
                    MarketPlace.Instance.SetCoin(int.Parse(UserGameInfo[5]), false, false, 1f);
                }
                MarketVisualModel.Instance.UpdateBadges();
                List<JsonReader.Item> MyItem = new List<JsonReader.Item>();
                MyItem = JsonReader.ReadGetGameInfoItemJson(getData.text);
                List<string> Helmet = new List<string>();
                Helmet.Clear();
                string ShouldWear = string.Empty;
                // Every upgrade is reset to its base level (heart 1, all others 0) in prefs and in
                // the power-up objects first. Any item missing from the reply therefore ends at
                // base level.
                PlayerPrefsWrapper.SetInt("heart_level", 1);
                PlayerPrefsWrapper.SetInt("quickstart_level", 0);
                PlayerPrefsWrapper.SetInt("cape_level", 0);
                PlayerPrefsWrapper.SetInt("gliding_level", 0);
                PlayerPrefsWrapper.SetInt("hermes_attack_level", 0);
                PlayerPrefsWrapper.SetInt("hermes_defense_level", 0);
                PlayerPrefsWrapper.SetInt("magnet_level", 0);
                PlayerPrefsWrapper.SetInt("shield_level", 0);
                PlayerPrefsWrapper.SetInt("bull_level", 0);
                FM2_PowerUpBase.GetPowerUp<FM2_BonusLife>().SetUpgrade(1);
                FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().SetUpgrade(0);
                FM2_PowerUpBase.GetPowerUp<FM2_Cloak>().SetUpgrade(0);
                FM2_PowerUpBase.GetPowerUp<FM2_Gliding>().SetUpgrade(0);
                FM2_PowerUpBase.GetPowerUp<FM2_Hermes>().SetUpgrade(0);
                FM2_PowerUpBase.GetPowerUp<FM2_HeroDefense>().SetUpgrade(0);
                FM2_PowerUpBase.GetPowerUp<FM2_Magnet>().SetUpgrade(0);
                FM2_PowerUpBase.GetPowerUp<FM2_Shield>().SetUpgrade(0);
                FM2_PowerUpBase.GetPowerUp<FM2_FastBull>().SetUpgrade(0);
                // Item ids 1001–1009 set power-up levels, ids 2001–2025 add owned helmets, and any
                // other id is ignored. itemLevel must parse as an integer.
                for (int i = 0; i < MyItem.Count; ++i)
                {
                    JsonReader.Item thisItem = MyItem[i];
                    switch (thisItem.itemId)
                    {
                        case "1001":
                            PlayerPrefsWrapper.SetInt("heart_level", int.Parse(thisItem.itemLevel));
                            FM2_PowerUpBase.GetPowerUp<FM2_BonusLife>().SetUpgrade(int.Parse(thisItem.itemLevel));
                            break;
                        case "1002":
                            PlayerPrefsWrapper.SetInt("quickstart_level", int.Parse(thisItem.itemLevel));
                            FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().SetUpgrade(int.Parse(thisItem.itemLevel));
                            break;
                        case "1003":
                            PlayerPrefsWrapper.SetInt("cape_level", int.Parse(thisItem.itemLevel));
                            FM2_PowerUpBase.GetPowerUp<FM2_Cloak>().SetUpgrade(int.Parse(thisItem.itemLevel));
                            break;
                        case "1004":
                            PlayerPrefsWrapper.SetInt("gliding_level", int.Parse(thisItem.itemLevel));
                            FM2_PowerUpBase.GetPowerUp<FM2_Gliding>().SetUpgrade(int.Parse(thisItem.itemLevel));
                            break;
                        case "1005":
                            PlayerPrefsWrapper.SetInt("hermes_attack_level", int.Parse(thisItem.itemLevel));
                            FM2_PowerUpBase.GetPowerUp<FM2_Hermes>().SetUpgrade(int.Parse(thisItem.itemLevel));
                            break;
                        case "1006":
                            PlayerPrefsWrapper.SetInt("hermes_defense_level", int.Parse(thisItem.itemLevel));
                            FM2_PowerUpBase.GetPowerUp<FM2_HeroDefense>().SetUpgrade(int.Parse(thisItem.itemLevel));
                            break;
                        case "1007":
                            PlayerPrefsWrapper.SetInt("magnet_level", int.Parse(thisItem.itemLevel));
                            FM2_PowerUpBase.GetPowerUp<FM2_Magnet>().SetUpgrade(int.Parse(thisItem.itemLevel));
                            break;
                        case "1008":
                            PlayerPrefsWrapper.SetInt("shield_level", int.Parse(thisItem.itemLevel));
                            FM2_PowerUpBase.GetPowerUp<FM2_Shield>().SetUpgrade(int.Parse(thisItem.itemLevel));
                            break;
                        case "1009":
                            PlayerPrefsWrapper.SetInt("bull_level", int.Parse(thisItem.itemLevel));
                            FM2_PowerUpBase.GetPowerUp<FM2_FastBull>().SetUpgrade(int.Parse(thisItem.itemLevel));
                            break;
                        // Every owned helmet is added to the owned list, and an equipped one
                        // becomes ShouldWear. If several are flagged as equipped, the last one in
                        // the reply wins; if none is, an empty path is passed on.
                        case "2001":
                            Helmet.Add("_outfit/HELMET/!default");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/!default";
                            }
                            break;
                        case "2002":
                            Helmet.Add("_outfit/HELMET/GoldenWing");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/GoldenWing";
                            }
                            break;
                        case "2003":
                            Helmet.Add("_outfit/HELMET/Magnet");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Magnet";
                            }
                            break;
                        case "2004":
                            Helmet.Add("_outfit/HELMET/Minotaur");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Minotaur";
                            }
                            break;
                        case "2005":
                            Helmet.Add("_outfit/HELMET/Xhelmet");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Xhelmet";
                            }
                            break;
                        case "2006":
                            Helmet.Add("_outfit/HELMET/Antique");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Antique";
                            }
                            break;
                        case "2007":
                            Helmet.Add("_outfit/HELMET/Tournament");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Tournament";
                            }
                            break;
                        case "2008":
                            Helmet.Add("_outfit/HELMET/Viking");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Viking";
                            }
                            break;
                        case "2009":
                            Helmet.Add("_outfit/HELMET/Pirate");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Pirate";
                            }
                            break;
                        case "2010":
                            Helmet.Add("_outfit/HELMET/Sheephat");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Sheephat";
                            }
                            break;
                        case "2011":
                            Helmet.Add("_outfit/HELMET/Piggy_cap");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Piggy_cap";
                            }
                            break;
                        case "2012":
                            Helmet.Add("_outfit/HELMET/Irish");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Irish";
                            }
                            break;
                        case "2013":
                            Helmet.Add("_outfit/HELMET/Propeller");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Propeller";
                            }
                            break;
                        case "2014":
                            Helmet.Add("_outfit/HELMET/WarBonnet");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/WarBonnet";
                            }
                            break;
                        case "2015":
                            Helmet.Add("_outfit/HELMET/Footbull");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Footbull";
                            }
                            break;
                        case "2016":
                            Helmet.Add("_outfit/HELMET/Uncle");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Uncle";
                            }
                            break;
                        case "2017":
                            Helmet.Add("_outfit/HELMET/Mammoth");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Mammoth";
                            }
                            break;
                        case "2018":
                            Helmet.Add("_outfit/HELMET/Brain");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Brain";
                            }
                            break;
                        case "2019":
                            Helmet.Add("_outfit/HELMET/NerdProfessor");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/NerdProfessor";
                            }
                            break;
                        case "2020":
                            Helmet.Add("_outfit/HELMET/Disco");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Disco";
                            }
                            break;
                        case "2021":
                            Helmet.Add("_outfit/HELMET/Elvis");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Elvis";
                            }
                            break;
                        case "2022":
                            Helmet.Add("_outfit/HELMET/Stylish");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Stylish";
                            }
                            break;
                        case "2023":
                            Helmet.Add("_outfit/HELMET/Robin");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Robin";
                            }
                            break;
                        case "2024":
                            Helmet.Add("_outfit/HELMET/Graduation");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Graduation";
                            }
                            break;
                        case "2025":
                            Helmet.Add("_outfit/HELMET/Joker");
                            if (thisItem.isEquiped == "1")
                            {
                                ShouldWear = "_outfit/HELMET/Joker";
                            }
                            break;
                    }
                }
                // The owned helmets are set first, then the equipped helmet, and the inventory
                // dictionary is rebuilt from both.
                OutfitManager.SetOutfitFromServer(Helmet);              
                OutfitManager.EquipOutfitFromServer(OutfitType.HELMET, ShouldWear);
                OutfitManager.BuidInventoryDictionary();
            }
        }
    }

    /// <summary>
    /// Opens a server round for the signed-in uid; GameEnd later reports against it.
    /// </summary>
    public void StartGame()
    {
        StartCoroutine(GameStart(JsonReader.uid));
    }

    private IEnumerator GameStart(string uid)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        WWW getData = new WWW(LinksofGame[1], form);
        yield return getData;
        // A failed start shows the start-connection dialog. No request is restarted from here.
        if (getData.error != null)
        {
            EtceteraAndroid.showToast("网络连接失败", true);


            Errorplace = ErrorPlace.ErrorGameStart;

            //弹窗报网络错误
            NoConnectMenu.instance.showNoStartConnect();

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            Debug.Log(getData.error);
        }
        else
        {
            string[] Gets = new string[3];
            // A reply resets time scale to 1 and closes the start dialog, even when its status is
            // not success.
            Time.timeScale = 1;
            NoConnectMenu.instance.CloseConnectStartConnected();

            Gets = JsonReader.ReadGameStartJson(getData.text);
            if (Gets[0] == "10000")
            {
                // GameId changes only on "10000". GameEnd later sends it as roundId.
                GameId = Gets[2];
            }
            //成功则GET一个游戏ID下来，供后续提交使用
            Debug.Log(getData.text);
        }
    }

    /// <summary>
    /// Forwards round statistics, all as strings, together with the session and the current GameId.
    /// </summary>
    public void EndGame(string useCoins, string score, string getCoins, string sheepDis, string oxDis, string taskCoins, string comboCoins, string attCoins, string bigCoins, string smallCoins, string maxCombo, string peopleMaxCombo, string sheepMaxCombo, string jumpTimes, string cloakNumber, string attTimes, string flyTime, string cloakTime, string noCloakTime)
    {
        StartCoroutine(GameEnd(JsonReader.uid, JsonReader.token, GameId, useCoins, score, getCoins, sheepDis, oxDis, taskCoins, comboCoins, attCoins, bigCoins, smallCoins, maxCombo, peopleMaxCombo, sheepMaxCombo, jumpTimes, cloakNumber, attTimes, flyTime, cloakTime, noCloakTime));
    }

    /// <summary>
    /// Posts a finished round's statistics with the mission data and a signature over the key
    /// fields.
    /// </summary>
    private IEnumerator GameEnd(string uid, string token, string roundId, string useCoins, string score, string getCoins, string sheepDis, string oxDis, string taskCoins, string comboCoins, string attCoins, string bigCoins, string smallCoins, string maxCombo, string peopleMaxCombo, string sheepMaxCombo, string jumpTimes, string cloakNumber, string attTimes, string flyTime, string cloakTime, string noCloakTime)
    {
        WWWForm form = new WWWForm();
        Debug.Log("MyScore:" + score);
        form.AddField("uid", uid);
        form.AddField("token", token);
        form.AddField("roundId", roundId);
        form.AddField("useCoins", useCoins);
        form.AddField("score", score);
        form.AddField("getCoins", getCoins);
        form.AddField("sheepDis", sheepDis);
        form.AddField("oxDis", oxDis);
        form.AddField("taskCoins", taskCoins);
        form.AddField("comboCoins", comboCoins);
        form.AddField("attCoins", attCoins);
        form.AddField("bigCoins", bigCoins);
        form.AddField("smallCoins", smallCoins);
        form.AddField("maxCombo", maxCombo);
        form.AddField("peopleMaxCombo", peopleMaxCombo);
        form.AddField("sheepMaxCombo", sheepMaxCombo);
        form.AddField("jumpTimes", jumpTimes);
        form.AddField("cloakNumber", cloakNumber);
        form.AddField("attTimes", attTimes);
        form.AddField("flyTime", flyTime);
        form.AddField("cloakTime", cloakTime);
        form.AddField("noCloakTime", noCloakTime);
        // Mission JSON is stored with its punctuation replaced by letter tokens, the reverse of
        // the decoding in GetGameInfo. For example, {"a":1} becomes SKHYHaYHMH1XKH.
        string MyMissonEncoding = PlayerPrefsWrapper.GetString("Missions", string.Empty);
        MyMissonEncoding = MyMissonEncoding.Replace("{", "SKH");
        MyMissonEncoding = MyMissonEncoding.Replace("}", "XKH");
        MyMissonEncoding = MyMissonEncoding.Replace("[", "SZH");
        MyMissonEncoding = MyMissonEncoding.Replace("]", "XZH");
        MyMissonEncoding = MyMissonEncoding.Replace(":", "MH");
        MyMissonEncoding = MyMissonEncoding.Replace("\"", "YH");
        MyMissonEncoding = MyMissonEncoding.Replace(",", "DH");
        form.AddField("taskData", MyMissonEncoding);
        // The signed text is the fixed key followed by uid, roundId, useCoins, score and getCoins
        // in that order, so the receiver must join the same fields the same way.
        string Source = "key=SIGN_KEY_PLACEHOLDER&uid=" + uid + "&roundId=" + roundId + "&useCoins=" + useCoins + "&score=" + score + "&getCoins=" + getCoins;
        UTF8Encoding ue = new UTF8Encoding();
        byte[] SouceByte = ue.GetBytes(Source);
        MD5 Sign = new MD5CryptoServiceProvider();
        byte[] outputSign = Sign.ComputeHash(SouceByte);
        string MySign = string.Empty;
        // Each of the 16 MD5 bytes becomes two lowercase hex digits; for example, byte 10 gives
        // "a", padded to "0a". The result is always 32 characters, so the PadLeft(32) below
        // changes nothing.
        for (int i = 0; i < outputSign.Length; ++i)
        {
            MySign += Convert.ToString(outputSign[i], 16).PadLeft(2, '0');
        }
        form.AddField("sign", MySign.PadLeft(32, '0'));

        WWW getData = new WWW(LinksofGame[2], form);
        Debug.Log(LinksofGame[2]);
        yield return getData;
        // On failure, all statistics are handed to NoConnectMenu.SetEndWord. This path does not
        // use the retry alert.
        if (getData.error != null)
        {
            Debug.Log(getData.error);

            Errorplace = ErrorPlace.ErrorGameEnd;

            //弹窗报网络错误
            NoConnectMenu.instance.SetEndWord(useCoins, score, getCoins, sheepDis, oxDis, taskCoins, comboCoins, attCoins, bigCoins, smallCoins, maxCombo, peopleMaxCombo, sheepMaxCombo, jumpTimes, cloakNumber, attTimes, flyTime, cloakTime, noCloakTime);
        }
        else
        {
            NoConnectMenu.instance.CloseEndAndCloseWindow();
            Debug.Log(getData.text);
            // On any reply, the end dialog closes and the stored high-score record is refreshed.
            HighscoresStorage.RefresSelfRecord();
       
        }
    }

    /// <summary>
    /// Starts a rank load for an explicit page. GetRank with page "1" rebuilds a list; type "1" is
    /// the friend list and "2" the world list.
    /// </summary>
    public void GetRank(string type, string page)
    {
        StartCoroutine(GetGameRank(JsonReader.uid, type, page));
    }

    /// <summary>
    /// Lets only one paged rank request run at a time. A type other than "1" or "2" starts nothing
    /// but still closes the gate.
    /// </summary>
    public void GetNextPage(string type)
    {
        if (CanAskForRank)
        {
            switch (type)
            {
                case "1":
                    StartCoroutine(GetGameRank(JsonReader.uid, type, NextFriendRank.ToString()));
                    break;
                case "2":
                    StartCoroutine(GetGameRank(JsonReader.uid, type, NextWorldRank.ToString()));
                    break;

            }
            CanAskForRank = false;
            return;
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Loads one page of a ranking and hands each player to the ranking panel.
    /// </summary>
    private IEnumerator GetGameRank(string uid, string type, string page)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("type", type);
        form.AddField("page", page);
        WWW getData = new WWW(LinksofGame[3], form);
        yield return getData;
        if (getData.error != null)
        {
            // A network error reopens the gate so paging can be asked for again. No alert is
            // raised here, so the wait usually passes at once.
            CanAskForRank = true;
            Errorplace = ErrorPlace.ErrorGameRank;
            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }


            Debug.Log(getData.error);
        }
        else
        {
            bool isEnd = false;
            // Slot [2] is the last-page flag and must parse as a bool.
            isEnd = bool.Parse(JsonReader.ReadGameRankJson(getData.text)[2]);

            if (type == "2")
            {

                // Page 1 replaces the world ranking; later pages append to it.
                if (page == "1")
                {
                    RankingSets.instance.DestroyWorldRank();
                    PlayerWorldList.Clear();
                    RankingSets.instance.WorldListInfo.Clear();
                }

                List<JsonReader.Player> MyPlayers = JsonReader.ReadGameRankPlayerJson(getData.text);
                // One row is added per frame (WaitForEndOfFrame) to spread the panel work. An
                // empty page runs none of the loop, so the page number stays and the gate stays as
                // it was.
                for (int i = 0; i < MyPlayers.Count; ++i)
                {
                    RankingSets.instance.AddToWorldRank(MyPlayers[i].userid, MyPlayers[i].score, MyPlayers[i].username, MyPlayers[i].rank, MyPlayers[i].avatar, bool.Parse(MyPlayers[i].isFriend));
                    PlayerWorldList.Add(MyPlayers[i]);
                    yield return new WaitForEndOfFrame ();
                    // After the last row of a batch, the scroll list is shown only if an earlier
                    // batch already finished and the empty screen is showing.
                    if (i == MyPlayers.Count - 1)
                    {
                        if (LBEmptyScreen.Instance && LBEmptyScreen.Instance.Showed && LBScrollManager.Instance && RefreshLeaderBoard)
                        {
                            LBScrollManager.Instance.Show();
                        }
                        RefreshLeaderBoard = true;
                    }
                    // On the last world page, the high score storage is marked updated, the
                    // progress dialog is hidden and NoMoreWorldRanks is set. The gate stays
                    // closed.
                    if (isEnd && i == (MyPlayers.Count - 1))
                    {
                        if (HighscoresStorage.isUnload)
                        {
                            HighscoresStorage.isUnload = false;
                        }
                        HighscoresStorage.isUpdated = true;

                        EtceteraAndroid.hideProgressDialog();
                        NoMoreWorldRanks = true;
                        //世界已经没玩家
                    }
                    // For a non-final world page, the page number advances and the gate reopens.
                    if (!isEnd && i == (MyPlayers.Count - 1))
                    {
                        NextWorldRank++;
                        CanAskForRank = true;
                    }
                }
            }

            // Page 1 replaces the friend ranking; later pages append to it.
            if (type == "1")
            {
                if (page == "1")
                {
                    PlayerFriendList.Clear();
                    RankingSets.instance.FriendList.Clear();
                    RankingSets.instance.DestroyFriendRank();
                }
                        
                List<JsonReader.Player> MyPlayers = JsonReader.ReadGameRankPlayerJson(getData.text);
                for (int i = 0; i < MyPlayers.Count; ++i)
                {
                    PlayerFriendList.Add(MyPlayers[i]);
                    RankingSets.instance.AddToFriendRank(MyPlayers[i].userid, MyPlayers[i].score, MyPlayers[i].username, MyPlayers[i].rank, MyPlayers[i].avatar, bool.Parse(MyPlayers[i].isFriend));
                    yield return new WaitForEndOfFrame();
                    if (i == MyPlayers.Count - 1)
                    {
                        if (LBEmptyScreen.Instance && LBEmptyScreen.Instance.Showed && LBScrollManager.Instance && RefreshLeaderBoard)
                        {
                            LBScrollManager.Instance.Show();
                        }
                        RefreshLeaderBoard = true;
                    }
                    if (isEnd && i == (MyPlayers.Count - 1))
                    {
                        NoMoreFriendRanks = true;
                       
                    }
                    // The friend branch advances the page, reopens the gate and repositions the
                    // panel after every non-empty page, including the last one.
                    if (i == (MyPlayers.Count - 1))
                    {
                        NextFriendRank++;
                        CanAskForRank = true;               
                        RankingSets.instance.FriendRankPanel.Reposition();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loading page "1" rebuilds the whole message list, because each non-final page requests the
    /// next one.
    /// </summary>
    public void GetMsgList(string page)
    {
        StartCoroutine(GetGameMsg(JsonReader.uid, page));
    }

    /// <summary>
    /// Loads one page of messages, removes duplicates, updates the badge after the last page, and
    /// requests the next page itself.
    /// </summary>
    private IEnumerator GetGameMsg(string uid, string page)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("page", page);
        WWW getData = new WWW(LinksofGame[4], form);
        yield return getData;
        if (getData.error != null)
        {
            InternetError();

            Errorplace = ErrorPlace.ErrorGetGameMsg;

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }

            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log("MSGS:" + getData.text);

            if (JsonReader.ReadGameMsgJson(getData.text)[0] == "10000")
            {
                bool isEnd = false;
                // Slot [4] of the same reply is the last-page flag and must parse as a bool.
                isEnd = bool.Parse(JsonReader.ReadGameMsgJson(getData.text)[4]);

                // Page 1 resets the counters, the duplicate keys, the list and the panel, so a
                // fresh load starts from zero.
                if (page == "1")
                {
                    HasAccept = 0;
                    RealCounts = 0;
                    MsgMan = new List<string>();
                    PlayerMsgList.Clear();
                    MethodsOfMsgPanel.instance.DestroyAllMsg();
                }
                List<JsonReader.Message> MyMessages = JsonReader.ReadGameMsgMessageJson(getData.text);
                for (int i = 0; i < MyMessages.Count; ++i)
                {

                    /******判断列表消息***********/

                    if (!MsgMan.Contains(MyMessages[i].username + MyMessages[i].content))
                    {
                        // Only a message whose username-plus-content key is new is shown and
                        // counted. The same user sending the same text twice, even on different
                        // pages, appears once.
                        RealCounts++;
                        MsgMan.Add(MyMessages[i].username + MyMessages[i].content);
                        PlayerMsgList.Add(MyMessages[i]);
                        MethodsOfMsgPanel.instance.AddNewMsg(MyMessages[i].userid, MyMessages[i].username, MyMessages[i].avatar, MyMessages[i].type, MyMessages[i].content, MyMessages[i].status, MyMessages[i].datetime);
                        yield return new WaitForEndOfFrame();
                        if (MyMessages[i].status == "1")
                        {
                            // Messages with status "1" are counted separately and subtracted from
                            // the badge.
                            HasAccept++;
                        }
                    }
                    if (isEnd){
						// On the last message of the last page, the ranking view is forced when
						// toggle 1 is active.
						if(MainmenuMethods.instance.TweenMethods.NowToggle == 1 && i == MyMessages.Count - 1)
						{
                        	MainmenuMethods.instance.TweenMethods.ForceToggleShowRanking();
                        	
						}
						if(i == MyMessages.Count - 1 && NoConnectMenu.instance.NowMKBTN != null){
							// Badge = unique messages − LastMsgs − status-"1" messages. For
							// example, 10 unique, LastMsgs 2 and 3 with status "1" give 5. It is
							// written only when the last page has at least one message.
							NoConnectMenu.MessageCount = RealCounts - PlayerPrefsWrapper.GetInt("LastMsgs",0) - HasAccept;
							
							NoConnectMenu.instance.NowMKBTN.setBadgeText(NoConnectMenu.MessageCount);
						}
                    }
                    
                    
                }
                // A non-final page requests page + 1, for example "2" leads to "3", so pages load
                // one after another.
                if (!isEnd)
                {
                    GetMsgList((int.Parse(page) + 1).ToString());
                }
            }
        }
    }

    /// <summary>
    /// Requests the gift details of one activity message.
    /// </summary>
    public void GetGameMsgContent(string actId)
    {
        StartCoroutine(GetGameMsgContent(JsonReader.uid, JsonReader.token, actId));
    }

    private IEnumerator GetGameMsgContent(string uid, string token, string actId)
    {
        // The panel reset below runs before the reply arrives, because the coroutine runs
        // synchronously until its first yield.
        WWWForm form = new WWWForm();
        MethodsOfMsgPanel.instance.BackToOri();
        form.AddField("uid", uid);
        form.AddField("token", token);
        form.AddField("actId", actId);
        WWW getData = new WWW(LinksofGame[5], form);
        yield return getData;
        if (getData.error != null)
        {
            InternetError();

            Errorplace = ErrorPlace.ErrorGetGameMsgContent;

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
            string[] Gets = new string[5];
            Gets = JsonReader.ReadMsgContentJson(getData.text);
            // Reply slots [2], [3] and [4] are passed to SetGift.
            if (Gets[0] == "10000")
            {
                MethodsOfMsgPanel.instance.SetGift(Gets[2], Gets[3], Gets[4]);
            }
        }
    }

    /// <summary>
    /// Claims an activity reward for the current session. A success reply triggers no further
    /// client action here.
    /// </summary>
    public void GetAward(string actId, string Type)
    {
        StartCoroutine(GetAward(JsonReader.uid, JsonReader.token, actId, Type));
    }

    private IEnumerator GetAward(string uid, string token, string actId, string Type)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("token", token);
        form.AddField("actId", actId);
        form.AddField("Type", Type);
        WWW getData = new WWW(LinksofGame[6], form);
        yield return getData;
        if (getData.error != null)
        {
            InternetError();

            Errorplace = ErrorPlace.ErrorGetAward;

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
            if (JsonReader.ReadGameMsgJson(getData.text)[0] == "10000")
            {
            }
        }
    }

    /// <summary>
    /// Type "1" is the friend-verification setting and any other type the record-feed setting;
    /// status "1" turns the chosen one on, going by the toast texts.
    /// </summary>
    public void SetMsgSwitch(string type, string status)
    {
        StartCoroutine(MsgSwitch(JsonReader.uid, JsonReader.token, type, status));
    }

    private IEnumerator MsgSwitch(string uid, string token, string type, string status)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("token", token);
        form.AddField("type", type);
        form.AddField("status", status);
        WWW getData = new WWW(LinksofGame[7], form);
        yield return getData;
        if (getData.error != null)
        {
            // A network error shows both the retry alert and a failure toast. A yes answer resends
            // the same setting.
            InternetError();

            Errorplace = ErrorPlace.ErrorSetMsgSwitch;

            EtceteraAndroid.showToast("消息口设置失败！", true);
            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }

            if (SayYes)
            {
                SayYes = false;
                StartCoroutine(MsgSwitch(JsonReader.uid, JsonReader.token, type, status));
            }
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
            if (JsonReader.ReadGameMsgJson(getData.text)[0] == "10000")
            {
                if (type == "1")
                {
                    if (status == "1")
                    {
                        EtceteraAndroid.showToast("已设置为接收好友验证！", true);
                    }
                    else
                    {
                        EtceteraAndroid.showToast("已设置为拒绝好友验证！", true);
                    }
                }
                else
                {
                    if (status == "1")
                    {
                        EtceteraAndroid.showToast("已设置为接收战绩动态！", true);
                    }
                    else
                    {
                        EtceteraAndroid.showToast("已设置为拒绝战绩动态！", true);
                    }
                }
            }
            else
            {
                EtceteraAndroid.showToast("消息口设置失败！", true);
            }
        }
    }

    /// <summary>
    /// Uses the same buy endpoint as BuyItem but without the progress dialog, shop updates or coin
    /// deduction.
    /// </summary>
    public void BuyBull(string itemId, string coins, string level, string number)
    {
        StartCoroutine(BuyBullIe(JsonReader.uid, JsonReader.token, itemId, coins, level, number));
    }

    private IEnumerator BuyBullIe(string uid, string token, string itemId, string coins, string level, string number)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("token", token);
        form.AddField("itemId", itemId);
        form.AddField("coins", coins);
        // An empty level is left out of the form.
        if (level != string.Empty)
        {
            form.AddField("level", level);
        }
        form.AddField("number", number);
        WWW getData = new WWW(LinksofGame[8], form);
        yield return getData;
        if (getData.error != null)
        {
            Debug.Log("Read Here1");
            // This path never calls InternetError, so SayYes can only have been set by another
            // request's alert.
            Errorplace = ErrorPlace.ErrorBuyItem;
            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            if (SayYes)
            {
                SayYes = false;
                StartCoroutine(BuyBullIe(JsonReader.uid, JsonReader.token, itemId, coins, level, number));
            }
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log("Read Here2");
            Debug.Log(getData.text);
            string[] ReturnWord = new string[2];
            ReturnWord = JsonReader.ReadAcceptJson(getData.text);
            if (ReturnWord[0] == "10000")
            {
                int Shopcoins = GameInfo.GetTotalCoin();
                Debug.Log("购买成功");
                // A "10000" reply saves game state.
                Game_iCloudManager.GetInstance().SaveState();
            }
            else
            {
                Debug.Log("购买失败，原因:" + ReturnWord[1]);
            }
        }
    }

    /// <summary>
    /// Carries the shop objects needed to update the UI after the reply. chunksMF and PrgMesh are
    /// used only for upgrades, and chunksMF must hold at least UpgradesCount − 1 filters.
    /// </summary>
    public void BuyItem(string itemId, string coins, string level, string number, OutfitItem outfit, FM2_Icon Upgrade, bool isHelmet, int chunksEnabled = 0, List<MeshFilter> chunksMF = null, Mesh PrgMesh = null)
    {
        StartCoroutine(BuyItem(JsonReader.uid, JsonReader.token, itemId, coins, level, number, outfit, Upgrade, isHelmet, chunksEnabled, chunksMF, PrgMesh));
    }

    /// <summary>
    /// Buys a helmet or an upgrade on the server, then applies the same change locally.
    /// </summary>
    private IEnumerator BuyItem(string uid, string token, string itemId, string coins, string level, string number, OutfitItem outfit, FM2_Icon Upgrade, bool isHelmet, int chunksEnabled, List<MeshFilter> chunksMF, Mesh PrgMesh)
    {
        EtceteraAndroid.showProgressDialog("订购发起","正在向服务器发起订购...");
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("token", token);
        form.AddField("itemId", itemId);
        form.AddField("coins", coins);
        if (level != string.Empty)
        {
            form.AddField("level", level);
        }
        form.AddField("number", number);
        WWW getData = new WWW(LinksofGame[8], form);
        yield return getData;
        
        if (getData.error != null)
        {
            // On network error, IsBuying is cleared and the shop connection dialog shows. A yes
            // answer restarts the purchase with all of the original objects.
            IsBuying = false;
            Debug.Log("Read Here1");
            NoConnectMenu.instance.showNoShopConnect();
            Errorplace = ErrorPlace.ErrorBuyItem;
            EtceteraAndroid.hideProgressDialog();

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            if (SayYes)
            {
                SayYes = false;
                StartCoroutine(BuyItem(JsonReader.uid, JsonReader.token, itemId, coins, level, number, outfit, Upgrade, isHelmet, chunksEnabled, chunksMF, PrgMesh));
            }
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log("Read Here2");
            EtceteraAndroid.hideProgressDialog();
            Debug.Log(getData.text);
            string[] ReturnWord = new string[2];
            ReturnWord = JsonReader.ReadAcceptJson(getData.text);
            if (ReturnWord[0] == "10000")
            {
                int Shopcoins = GameInfo.GetTotalCoin();
                EtceteraAndroid.showToast("购买成功", true);
                Debug.Log("购买成功");
                if (isHelmet)
                {
                    // The helmet price comes from the outfit's gold data as an absolute rounded
                    // value; for example, −149.6 gives 150. That amount is deducted locally and
                    // the outfit is granted.
                    float price;
                    outfit.GetAchiveTypeData(OutfitItemAchieveType.GOLD, out price);
                    int iPrice = Mathf.Abs(Mathf.RoundToInt(price));
                    MarketStat.Start();
                    MarketStat.Add("upgrade_name", outfit.outfitName);
                    MarketStat.Add("upgrade_level", 0);
                    MarketStat.Add("cost_in_coins", iPrice);
                    GameInfo.SetTotalCoin(Shopcoins - iPrice);
                    MarketPlace.Instance.SetCoin(-iPrice, true, false, 0f);
                    OutfitManager.EarnOutfit(outfit, OutfitItemAchieveType.GOLD);
                    MarketGUI_Sounds.Instance.BuyButtonPressed(MarketGUI_Sounds.BuyButtonAction.Buy);
                    MarketStat.Add("was_cancelled", false);
                    MarketStat.Add("offered_coin_purchase", false);
                    MarketStat.End("upgrade_purchase_attempt");
                    Game_iCloudManager.GetInstance().SaveState();
                    MarketVisualModel.Instance.UpdateBadges();
                }
                else
                {
                    MarketStat.Start();
                    MarketStat.Add("upgrade_name", Upgrade.PowerUp.DisplayName);
                    MarketStat.Add("upgrade_level", Upgrade.PowerUp.CurrentUpgradeIndex + 1);
                    MarketStat.Add("cost_in_coins", Upgrade.PowerUp.Cost);
                    // The cost must be read before DoTheUpgrade, because afterwards GetNextUpgrade
                    // refers to the following level.
                    int cost = Upgrade.PowerUp.GetNextUpgrade<FM2_UpgradeBase>().Cost;
                    int total = GameInfo.TotalCoin;
                    GameInfo.TotalCoin = total - cost;
                    MarketPlace.Instance.SetCoin(-cost, true, false, 0f);
                    Upgrade.PowerUp.DoTheUpgrade();
                    MarketGUI_Sounds.Instance.BuyButtonPressed(MarketGUI_Sounds.BuyButtonAction.Upgrade);
                    // The progress bar gets one chunk per upgrade step, and chunks below the new
                    // index use the enabled mesh. For example, 6 upgrades give 5 chunks; after
                    // reaching index 2, chunks 0–1 are enabled and 2–4 are disabled.
                    int chunksCount = Upgrade.PowerUp.UpgradesCount - 1;
                    chunksEnabled = Upgrade.PowerUp.CurrentUpgradeIndex;
                    Mesh chunkMesh = null;
                    Mesh chunkDisabledMesh = null;
                    chunkMesh = MarketGUI_UpgradeChunk.MakeMesh(MarketVisualModel.Instance.ProgressBarChunkMesh, PrgMesh, 0.17f, 0.05f, chunksCount);
                    chunkDisabledMesh = MarketGUI_UpgradeChunk.MakeMesh(MarketVisualModel.Instance.ProgressBarChunkDisabledMesh, PrgMesh, 0.17f, 0.05f, chunksCount);
                    for (int i = 0; i < chunksCount; ++i)
                    {
                        chunksMF[i].sharedMesh = i < chunksEnabled ? chunkMesh : chunkDisabledMesh;
                    }
                    FM2_UpgradeBase up = Upgrade.PowerUp.GetCurrentUpgrade<FM2_UpgradeBase>();
                    MarketVisualModel.Instance.ItemInfo.SetInfoLines(Upgrade.PowerUp.DisplayName, up.DescriptionLines, true, false);
                    MarketStat.Add("was_cancelled", false);
                    MarketStat.Add("offered_coin_purchase", false);
                    MarketStat.End("upgrade_purchase_attempt");
                    MarketVisualModel.Instance.UpdateBadges();
                }
                // Every server reply clears IsBuying, and AfterBuy runs after both success and
                // failure replies, but not after a network error.
                IsBuying = false;
                Game_iCloudManager.GetInstance().SaveState();
            }
            else
            {
                EtceteraAndroid.showToast("购买失败，原因:" + ReturnWord[1], true);
                Debug.Log("购买失败，原因:" + ReturnWord[1]);
                IsBuying = false;
            }
            MarketGUI_Scroll.Instance.AfterBuy();
        }
    }

    /// <summary>
    /// Sends the uid and item id to the equipment endpoint, without a token.
    /// </summary>
    public void changeEquipment(string itemId)
    {
        StartCoroutine(changeEquipment(JsonReader.uid, itemId));
    }

    private IEnumerator changeEquipment(string uid, string itemId)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("itemId", itemId);
        WWW getData = new WWW(LinksofGame[9], form);
        yield return getData;
        if (getData.error != null)
        {
            InternetError();

            Errorplace = ErrorPlace.ErrorchangeEquipment;

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
            JsonReader.ReadGameMsgJson(getData.text);
        }
    }

    /// <summary>
    /// Loads per-stage stars and progress. A network error is ignored silently.
    /// </summary>
    public void GetStageInfo()
    {
        StartCoroutine(GetStageInfo(JsonReader.uid));
    }

    private IEnumerator GetStageInfo(string uid)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        WWW getData = new WWW(LinksofGame[10], form);
        yield return getData;
        if (getData.error != null)
        {
        }
        else
        {
            Debug.Log("StageInfo:" + getData.text);
            string[] AllReturns = new string[2];
            AllReturns = JsonReader.ReadAcceptJson(getData.text);

            int MaxLevel = -1;

            if (AllReturns[0] == "10000")
            {
                List<JsonReader.Stage> MyStageInfo = JsonReader.ReadStageInfoJson(getData.text);

                // Stars for stages 1–5 are zeroed and playinglevel is set to −1 before the reply
                // is applied, so stages missing from the reply end at zero.
                for (int i = 1; i <= 5; ++i)
                {
                    PlayerPrefsWrapper.SetInt("levelstars" + i, 0);
                }

                PlayerPrefsWrapper.SetInt("playinglevel", MaxLevel);
                // The i-th entry's stars go to levelstars i, and playinglevel becomes the highest
                // cleared stageId. Reaching 5 resets it to 0: cleared stages 1–3 give 3, while all
                // five give 0.
                for (int i = 1; i <= MyStageInfo.Count; ++i)
                {
                    PlayerPrefsWrapper.SetInt("levelstars" + i, int.Parse(MyStageInfo[i - 1].stageStar));
                    if (MyStageInfo[i - 1].isClear == "1")
                    {
                        if (int.Parse(MyStageInfo[i - 1].stageId) > MaxLevel)
                        {
                            MaxLevel = int.Parse(MyStageInfo[i - 1].stageId);
                            PlayerPrefsWrapper.SetInt("playinglevel", MaxLevel);
                        }
                    }

                    if (MaxLevel == 5)
                    {
                        PlayerPrefsWrapper.SetInt("playinglevel", 0);
                    }

                }
            }
            else
            {
                EtceteraAndroid.showToast("数据传输错误，原因：" + AllReturns[1], true);
            }



        }
    }

    /// <summary>
    /// Each submission sets NeedUpload to 1 on failure and to 0 on success. When several are in
    /// flight, the last reply to arrive decides the flag that GetGameInfo checks.
    /// </summary>
    public void SubbmitStageScore(string StageId, string isClear, string stageStar)
    {
        StartCoroutine(SubbmitStageScore(JsonReader.uid, JsonReader.token, StageId, isClear, stageStar));
    }

    private IEnumerator SubbmitStageScore(string uid, string token, string StageId, string isClear, string stageStar)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("token", token);
        form.AddField("stageId", StageId);
        form.AddField("isClear", isClear);
        form.AddField("stageStar", stageStar);
        WWW getData = new WWW(LinksofGame[11], form);
        yield return getData;
        
        if (getData.error != null)
        {
            Debug.Log(getData.error);
            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
            PlayerPrefsWrapper.SetInt("NeedUpload", 1);
        }
        else if (JsonReader.ReadGameMsgJson(getData.text)[0] == "10000")
        {
            PlayerPrefsWrapper.SetInt("NeedUpload", 0);
        }
        else
        {
            Debug.Log(getData.text);
            PlayerPrefsWrapper.SetInt("NeedUpload", 1);
        }
    }

    /// <summary>
    /// Fetches the players shown as flags in the level.
    /// </summary>
    public void GetBeyondPlayers()
    {
        StartCoroutine(GetBeyondPlayers(JsonReader.uid, JsonReader.token));
    }

    private IEnumerator GetBeyondPlayers(string uid, string token)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("token", token);
        WWW getData = new WWW(LinksofGame[12], form);
        yield return getData;
        // On a network error, the flag list is emptied and flags are rebuilt from it. The
        // no-connection menu shows and HasInternet becomes false.
        if (getData.error != null)
        {
            Errorplace = ErrorPlace.ErrorBeyondPlayers;

            HasInternet = false;
            FlagStatics.FlagPlayers.Clear();

            NoConnectMenu.instance.SetButtonNoConnect(false);
            NoConnectMenu.instance.showNoFirstConnect();
            FlagStatics.instance.InitFlags();
            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            if (JsonReader.ReadGameMsgJson(getData.text)[0] == "10000")
            {
                FlagStatics.FlagPlayers.Clear();
                // A "10000" reply replaces the flag player list and rebuilds the flags if the flag
                // manager exists.
                FlagStatics.FlagPlayers = JsonReader.ReadBeyondPlayerJson(getData.text);
                if (FlagStatics.instance != null)
                {
                    FlagStatics.instance.InitFlags();
                }
            }
            else
            {
                EtceteraAndroid.showToast("错误，原因：" + JsonReader.ReadGameMsgJson(getData.text)[1], true);
            }
        }
    }

    /// <summary>
    /// Reports a payment with device type "1", order type "2" and the local time as the order date.
    /// </summary>
    public void PayMentSend(string orderid, string amount, string itemid, string success)
    {
        StartCoroutine(PaymentMsg(JsonReader.uid, "1", "2", orderid, amount, itemid, success, Userchannel, DateTime.Now.ToString()));
    }

    private IEnumerator PaymentMsg(string uid, string devicetype, string ordertype, string orderid, string amount, string itemid, string success, string channel, string orderdate)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("devicetype", devicetype);
        form.AddField("ordertype", ordertype);
        form.AddField("orderid", orderid);
        form.AddField("amount", amount);
        form.AddField("itemid", itemid);
        form.AddField("success", success);
        form.AddField("channel", channel);
        form.AddField("orderdate", orderdate);
        // The same order date string is both signed and sent, so its culture-dependent format
        // still matches. The field order in the signed text is fixed as written.
        string Source = "key=SIGN_KEY_PLACEHOLDER&uid=" + uid + "&devicetype=" + devicetype + "&orderid=" + orderid + "&amount=" + amount + "&itemid=" + itemid + "&success=" + success + "&channel=" + channel + "&orderdate=" + orderdate;
        UTF8Encoding ue = new UTF8Encoding();
        byte[] SouceByte = ue.GetBytes(Source);
        MD5 Sign = new MD5CryptoServiceProvider();
        byte[] outputSign = Sign.ComputeHash(SouceByte);
        string MySign = string.Empty;
        for (int i = 0; i < outputSign.Length; ++i)
        {
            MySign += Convert.ToString(outputSign[i], 16).PadLeft(2, '0');
        }
        form.AddField("sign", MySign.PadLeft(32, '0'));
        form.AddField("sign", MySign);
        WWW getData = new WWW(LinksofGame[13], form);
        yield return getData;
        if (getData.error != null)
        {
            InternetError();

            Errorplace = ErrorPlace.ErrorPaymentMsg;

            while (NeedStuck)
            {
                yield return new WaitForSeconds(0.1f);
            }

            Debug.Log(getData.error);
        }
        else
        {
            if (JsonReader.ReadMsgSwitchJson(getData.text)[0] == "10000")
            {
            }
        }
    }

    /// <summary>
    /// BreakLoad is cleared before starting, so a cancellation left over from an earlier load does
    /// not apply.
    /// </summary>
    public void StartConnectGameFun()
    {
        BreakLoad = false;
        StartCoroutine(StartConnectGame());
    }

    /// <summary>
    /// Set when scene 4 finishes loading; it cancels a StartConnectGame that is still waiting.
    /// </summary>
    public bool BreakLoad = false;

    /// <summary>
    /// Unity calls this after a scene loads, passing its build index.
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        if (level == 4)
        {
            BreakLoad = true;
        }
    }

    /// <summary>
    /// True when the level was opened before the flags were ready.
    /// </summary>
    public bool NotLoadPeople = false;

    /// <summary>
    /// Waits up to 5 s, checking every 0.1 s, for the flags to be built, then opens the survival
    /// level.
    /// </summary>
    private IEnumerator StartConnectGame()
    {
        float MyTime = Time.time;
        NotLoadPeople = false;
        while (!FlagStatics.instance.FlagsAreDone && Time.time < MyTime + 5)
        {
            yield return new WaitForSeconds(0.1f);
            if (BreakLoad)
            {
                yield break;
            }
        }
        // Both branches clear fromConnect and FlagsAreDone; they differ only in which level they
        // open (0 or the current one).
        if (LevelControl.Instance.currentLevel == 0)
        {
            Debug.Log ("ym1");
            LevelControl.fromConnect = false;
            FlagStatics.instance.FlagsAreDone = false;
            // Only true when the wait ended by timeout. For example, starting at 12.0 s with flags
            // never ready ends the wait once the time reaches 17.0 s.
            if (Time.time > MyTime + 5)
            {
                NotLoadPeople = true;
            }
            LevelLoader.Instance.OpenLevel(Constants.LevelPack.SURVIVAL, 0);
        }
        else
        {
            Debug.Log ("ym2");
            LevelControl.fromConnect = false;
            FlagStatics.instance.FlagsAreDone = false;
            if (Time.time > MyTime + 5)
            {
                NotLoadPeople = true;
            }
            LevelLoader.Instance.OpenLevel(Constants.LevelPack.SURVIVAL, LevelControl.Instance.currentLevel);
        }
    }

    /// <summary>
    /// Raises NeedStuck and shows the yes/no alert. Callers then wait on NeedStuck and check
    /// SayYes.
    /// </summary>
    public void InternetError()
    {
        NeedStuck = true;
        EtceteraAndroid.showAlert("网络异常", "是否重试请求?", "是", "否");
    }

    #region APAY

    public string UniqueUid;
    /// <summary>
    /// Both flags are cleared by their request coroutines once a reply or network error comes back.
    /// </summary>
    public bool IsAddFriend = false;
    public bool IsBuying = false;

    /// <summary>
    /// Marks that the app was paused, so the next regain of focus can check a pending order.
    /// </summary>
    private void OnApplicationPause()
    {
        isPause = true;
    }

    /// <summary>
    /// Pending payment order from UgcPay, also kept in prefs under "orderid". It is cleared only
    /// after a successful check.
    /// </summary>
    protected string orderid = string.Empty;
    /// <summary>
    /// Starts true, so the first regain of focus also counts.
    /// </summary>
    private bool isPause = true;
    /// <summary>
    /// Set once UgcPay obtains an order in this session. The check in Awake does not depend on it.
    /// </summary>
    private bool shouldCheck = false;

    /// <summary>
    /// Returning to the app, for example from the payment web view, checks the pending order's
    /// status once per pause.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (isPause && focus)
        {
            isPause = false;

            if (orderid != string.Empty && shouldCheck)
            {
                isPause = false;
                StartCoroutine(GetResultByHttpGet(ApayStatics.url_CheckOrder + "&orderid=" + orderid, 20f));
            }
        }
    }

    #endregion


    /// <summary>
    /// Polls every frame until the request is done or the timeout passes. The timeout uses unscaled
    /// real time, so time scale 0 does not stall it. Only an error-free reply reaches
    /// httpCheckOrder; on a timeout the order id stays pending for a later check.
    /// </summary>
    public IEnumerator GetResultByHttpGet(string url, float timeout)
    {
        WWW www = new WWW(url);
        float endTime = Time.realtimeSinceStartup + timeout;
        while (Time.realtimeSinceStartup < endTime)
        {
            if (www.isDone)
            {
                if (www.error == null)
                {
                   httpCheckOrder(www.text);
                }

                www.Dispose();
                yield break;
            }
            yield return null;
        }

        www.Dispose();
    }

    /// <summary>
    /// Any reply without "faild" counts as paid. The item id is the three characters starting at
    /// index 28, so a shorter reply makes Substring throw ArgumentOutOfRangeException. The pending
    /// order is cleared in memory and prefs before the item id is handed on.
    /// </summary>
    public void httpCheckOrder(string result)
    {
        if (result.Contains("faild"))
        {
           Debug.Log("PayFailed");
        }
        else
        {
            Debug.Log("PaySuccess + itemid:" + result.Substring(28, 3));
            String itemid = result.Substring(28, 3);
            orderid = string.Empty;
            PlayerPrefsWrapper.SetString("orderid", string.Empty);
            MainmenuMethods.instance.OnAPayResult(itemid);
        }
    }

    /// <summary>
    /// Starts a purchase keyed by the device identifier rather than the session uid.
    /// </summary>
    public void ApayForGold(string itemid)
    {
        StartCoroutine(UgcPay(UniqueUid, ApayStatics.productid, itemid, ApayStatics.url_AlipayOrder));
    }

    /// <summary>
    /// Asks the payment service for an order id, stores it, and opens the pay page in a web view.
    /// </summary>
    private IEnumerator UgcPay(string uid, string productid, string itemid, string finalurl)
    {
        string url = ApayStatics.url_GetOrderid + "?" + "uid=" + uid + "&itemid=" + itemid;
        Debug.Log(url);
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && www.text != string.Empty)
        {

            orderid = www.text;

            // Newlines and spaces are stripped so the id can be put straight into the URLs.
            orderid = orderid.Replace("\n", string.Empty);
            orderid = orderid.Replace(" ", string.Empty);

            shouldCheck = true;
            // Saved before the web view opens, so a restart can still check the order from Awake.
            PlayerPrefsWrapper.SetString("orderid", orderid);
            // The pay URL carries the order, product, item, channel and session uid, with fixed
            // device, content and order type values.
            string payurl = finalurl + "?orderid=" + orderid + "&productid=" + productid + "&itemid=" + itemid + "&devicetype=1&servercontent=1&channel=" + Userchannel
                + "&userid=" + JsonReader.uid + "&ordertype=1";
            EtceteraAndroid.showWebView(payurl);
        }

        www.Dispose();
    }




}
