/*
 * Drives the account panel, which has a read mode of labels and an edit mode of inputs.
 * EidtAccount switches to edit mode, and ConfirmAndSubmit, ResetUserAccount and
 * InstantiateUserAccount put the read mode back. The first instance to Start becomes the static
 * instance that ConstellationList and other classes reach. BackToOri fills in placeholder text and
 * the default head until SetDefaultInputs and InitUserGameInfo write the fetched values into the
 * labels and inputs. ConfirmAndSubmit compares each input with its label to detect changes,
 * validates the entries, turns sex and sign into numeric codes and passes everything to
 * Connect.instance.ChangeUserInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class EditsAndSubmitofUserAccount : MonoBehaviour {
    /// <summary>
    /// OriLabels are shown in read mode and hidden in edit mode, and EditInputs do the reverse.
    /// Index 0 of each is treated as the name widget, which stays in read form when
    /// JsonReader.isCanSetUserName is false.
    /// </summary>
    public GameObject[] OriLabels;
    public GameObject[] EditInputs;
    public GameObject EditBtn;
    public GameObject ConfirmBtn;
    //初始化时管理的label
    public UILabel UserNameLabel;
    public UILabel UserSexLabel;
    public UILabel UserAgeLabel;
    public UILabel UserConstellationLabel;
    public UILabel UserSignitureLabel;

    public UIInput UserNameInput;
    public UIPopupList UserSexList;
    public UIInput UserAgeInput;
    /// <summary>
    /// This is a plain label, not an input; its text is filled by the ConstellationList buttons and
    /// by SetDefaultInputs.
    /// </summary>
    public UILabel UserConstellationInput;
    public UIInput UserSignitureInput;

    public GameObject ConstellationListObject;//星座列表对象
    public GameObject ConstellationPrefab;//星座列表

    public BoxCollider ConsteCollider;//选择星座后不可点击，关闭后重新开启可点击

    public static EditsAndSubmitofUserAccount instance;

    public UILabel UserBestLabel;
    public UILabel WorldRankLabel;
    public UILabel FriendRankLabel;

    public UITexture Head1;//用户头像1,2（第二张图片在头部邮件栏的“账户”按钮上）
    public UITexture Head2;

    public Texture2D AutoFace;//这是默认头像
    /// <summary>
    /// Set in GetFace to the downloaded texture; ChangeFace compares the head against it before
    /// uploading.
    /// </summary>
    public Texture2D OriFace;//这是用作对比修改后头像的一个变量

    public string[] SensiveWords;//敏感词汇集

    public UILabel NameText;//用户名，非输入框

    /// <summary>
    /// 清空输入栏
    /// </summary>
    public void Clean()
    {
        UserNameInput.label.text = string.Empty;
        NameText.text = string.Empty;
    }

    public void Start()
    {
        // Only the first instance sets itself as the shared instance and initialises; a later copy
        // skips all setup. AutoFace is loaded last, so BackToOri can show the default head only
        // once Start has run.
        if (instance == null)//进游戏先开账户
        {
            instance = this;
            EditBtn.SetActiveRecursively(false);        
            InstantiateUserAccount();


            AutoFace = Resources.Load("AutoFace") as Texture2D;                      
        }
    }
    /// <summary>
    /// 初始化账户界面，用做从其他界面返回的初始化。
    /// </summary>
    public void ResetUserAccount()//初始化用户账户界面的界面信息
    {
        foreach (GameObject OriLabels in OriLabels)
        {
            OriLabels.active = true;
        }
        foreach (GameObject EditInput in EditInputs)
        {
            EditInput.SetActiveRecursively(false);
        }
        // The compared text is exactly the name placeholder that BackToOri writes, so the edit
        // button stays hidden until SetDefaultInputs replaces it.
        if (UserNameLabel.text != "同步中...")//防止界面未读入数据造成空白按钮
        {
            EditBtn.SetActiveRecursively(true);
        }
        ConfirmBtn.SetActiveRecursively(false);
    }

    /// <summary>
    /// 打开添加好友界面
    /// </summary>
    public void OpenAddFriendPanel()
    {
        MainmenuMethods.instance.RemoveMainMenu();
        SecondMenuMehods.instance.OpenAddFriend();
    }

    public void InstantiateUserAccount()//不变的那些先存着，然后用数据中的信息替代显示
    {
        ConfirmBtn.SetActiveRecursively(false);

        foreach (GameObject OriLabels in OriLabels)
        {
            OriLabels.active = true;
        }
        foreach (GameObject EditInput in EditInputs)
        {
            EditInput.SetActiveRecursively(false);
        }
        if (!JsonReader.isCanSetUserName)
        {
            EditInputs[0].SetActiveRecursively(false);
            OriLabels[0].active = true;
        }
    }
    /// <summary>
    /// 登录时默认显示界面
    /// </summary>
    public void BackToOri()
    {
        string txt = "同步中";
        UserNameLabel.text = txt + "...";//有字放前面，没字放后面是为了防止label无字的时候就不显示了
        UserSexLabel.text = txt;
        UserAgeLabel.text = "?";
        UserSignitureLabel.text = "[FF6333]“[-]" + txt+"..." + "[FF6333]“[-]";

        UserBestLabel.text = txt+"...";
        WorldRankLabel.text = txt+"...";
        FriendRankLabel.text = txt+"...";

        Head1.mainTexture = AutoFace;
        Head2.mainTexture = AutoFace;
    }

    public void InitUserGameInfo(string UserBest, string WorldRank, string FriendRank)
    {
        // A null best score means there is no game data, so all three labels show the no-data text
        // and both rank arguments are ignored. Otherwise every label takes its argument as given.
        if (UserBest!=null)
        {
            UserBestLabel.text = UserBest;
        }
        else
        {
            UserBestLabel.text = "暂无";
            WorldRankLabel.text = "暂无";
            FriendRankLabel.text = "暂无";
            return;
        }
        WorldRankLabel.text = WorldRank;
        FriendRankLabel.text = FriendRank;
    }
    /// <summary>
    /// 获取信息后的显示
    /// </summary>
    public void SetDefaultInputs(string userName, string userSex, string userAge, string userConstellation, string userSigniture)
    {
        UserNameLabel.text = userName;
        UserNameInput.label.text = userName;

        UserSexLabel.text = userSex;

        // An age of "0" means unset: the input is cleared, but the age label keeps what it showed
        // before, such as the "?" from BackToOri.
        if (userAge!="0")
        {
            UserAgeInput.value = userAge;
            UserAgeLabel.text = userAge;
        }
        else
        {
            UserAgeInput.value = string.Empty;
        }
        EditBtn.SetActiveRecursively(true);//保证有用户数据
        if (userSex != "无性别")
        {
            UserSexList.value = userSex;
        }

        UserConstellationLabel.text = userConstellation;
        if (userSex != "无星座")
        {
            UserConstellationInput.text = userConstellation;
        }

        UserSignitureLabel.text = "[FF6333]“[-]" + userSigniture + "[FF6333]“[-]";
        UserSignitureInput.label.text = userSigniture;
    }
    
    /// <summary>
    /// 获取玩家头像
    /// </summary>
    /// <param name="url">URL</param>
    public void GetPlayerFace(string url)
    {
        StartCoroutine(GetFace(UserInfoPanel.UserFaceUrl));
    }

    /// <summary>
    /// 获取头像协程
    /// </summary>
    private IEnumerator GetFace(string Url)
    {
        WWW newFace = new WWW(Url);
        Debug.Log("FaceUrl:" + Url);
        // Yielding the WWW suspends the coroutine until the request finishes. The same texture is
        // then put on both heads and kept in OriFace for ChangeFace to compare against.
        yield return newFace;

        if (newFace.isDone)
        {
            Texture2D newTexture=newFace.texture;
            newTexture = newFace.texture;
            Head1.mainTexture = newTexture;
            Head2.mainTexture = newTexture;
            OriFace = newTexture;
        }
    }

    /// <summary>
    /// 编辑账户
    /// </summary>
    public void EidtAccount()//编辑账户，界面随之改变界面，（从上次注销失败关闭游戏开始的）这部分数据就不用做了。
    {
        // Clean empties the name input, so, while the name can be set, submitting without typing a
        // name makes it differ from the label and counts as a change.
        Clean();
        foreach (GameObject OriLabels in OriLabels)
        {
            OriLabels.active = false;
        }
        foreach (GameObject EditInput in EditInputs)
        {
            EditInput.SetActiveRecursively(true);
        }
        EditBtn.SetActiveRecursively(false);
        ConfirmBtn.SetActiveRecursively(true);

        // When the name is fixed, the name widget returns to read form and the input is refilled
        // with the current name. This makes the name check in ConfirmAndSubmit see no change, so
        // it does not block the submit.
        if (!JsonReader.isCanSetUserName)
        {
            EditInputs[0].SetActiveRecursively(false);
            OriLabels[0].active = true;
            UserNameInput.label.text = UserNameLabel.text;
        }
    }
    /// <summary>
    /// 头像更换
    /// </summary>
    /// <param name="FaceBitmapByte">Face bitmap byte.</param>
    public void ChangeFace(string FaceBitmapByte)//render的texture改变
    {
        // Texture2D.LoadImage resizes the texture to the image, so 160 by 160 is only the starting
        // size. If the file is missing, the heads are left untouched and nothing is sent.
        Texture2D faceTexture = new Texture2D(160, 160);
        if (File.Exists(Application.persistentDataPath + "//UserFace.png"))
        {


            byte[] bmBtye = File.ReadAllBytes(Application.persistentDataPath + "//UserFace.png");
            faceTexture.LoadImage(bmBtye);
            Head1.mainTexture = faceTexture;
            Head2.mainTexture = faceTexture;

            if (Head1.mainTexture != OriFace)
            {
                byte[] bytes = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/UserFace.png");
                Connect.instance.ChangeFace(bmBtye);
            }
        }
    }

    public void SetFace()
    {
        // Reaches the current Android activity through JNI and calls its ShowPhotoAsk method, so
        // this works only on an Android build.
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("ShowPhotoAsk", string.Empty);
    }

    /// <summary>
    /// 提交数据
    /// </summary>
    public void ConfirmAndSubmit()//提交用户账户修改后的信息
    {
        // While the name may still be set, an unchanged name blocks submission with a toast and
        // returns before the restore, leaving the panel in edit mode.
        if (JsonReader.isCanSetUserName&&UserNameInput.label.text==UserNameLabel.text)
        {
            EtceteraAndroid.showToast("对不起，请在首次修改信息时填写用户名。", true);
            return;
        }
        // If every input matches its label, only a toast is shown, but the code still falls
        // through to the restore below and leaves edit mode. The validation returns inside the
        // else branch skip that restore and keep edit mode open so the entry can be corrected.
        if (UserNameInput.label.text == UserNameLabel.text && UserSexList.textLabel.text == UserSexLabel.text && UserAgeInput.label.text == UserAgeLabel.text && UserConstellationInput.text == UserConstellationLabel.text
            && UserSignitureInput.label.text == UserSignitureLabel.text)//如果与提交前一样则不允许提交
        {
            EtceteraAndroid.showToast("您未做任何修改，编辑请重新点击编辑按钮。", true);
        }
        else
        {
            string userName = UserNameInput.label.text;
            string userSigniture = UserSignitureInput.label.text;
            // For each word the name is tested before the signature, and the first hit returns, so
            // at most one toast is shown.
            for (int i = 0; i < SensiveWords.Length; i++)
            {
                if (userName.Contains(SensiveWords[i]))
                {
                    EtceteraAndroid.showToast("对不起，姓名包含敏感词汇，请重新命名。", true);
                    return;
                }
                else if (userSigniture.Contains(SensiveWords[i]))
                {
                    EtceteraAndroid.showToast("对不起，个性签名包含敏感词汇，请重新输入。", true);
                    return;
                }
            }

            string newUserSex = string.Empty;//性别
            string newUserConstellation = string.Empty;//星座
            int newUserAge = 0;//年龄
            if (UserAgeInput.value!=string.Empty)
            {
                // A non-numeric age is caught and left at 0, which then fails the range test, so
                // both toasts appear and edit mode stays open. For example, "abc" becomes 0 and is
                // rejected, "8" and "100" pass, and "7" fails. An empty age skips the check
                // entirely.
                try
                {
                    newUserAge = int.Parse(UserAgeInput.value);
                }
                catch(Exception e)
                {
                    Debug.Log(e.StackTrace);
                    EtceteraAndroid.showToast("请您将年龄以数字形式输入", true);
                }
                if (newUserAge<8||newUserAge>100)
                {
                    EtceteraAndroid.showToast("年龄不在正常范围内（正常为8-100）", true);
                    return;
                }
            }
            // Text outside these cases leaves the code as an empty string, and that empty string
            // is what gets sent.
            switch (UserSexList.textLabel.text)
            {
                case "无性别": newUserSex = "0"; break;
                case "男": newUserSex = "1"; break;
                case "女": newUserSex = "2"; break;
            }
            // The codes follow the order of the ConstellationList buttons, with 0 for no sign.
            switch (UserConstellationInput.text)
            {
                case "无星座":newUserConstellation="0";break;
                case "白羊座":newUserConstellation="1";break;
                case "金牛座":newUserConstellation="2";break;
                case "双子座": newUserConstellation = "3"; break;
                case "巨蟹座":newUserConstellation="4";break;
                case "狮子座":newUserConstellation="5";break;
                case "处女座":newUserConstellation="6";break;
                case "天秤座": newUserConstellation = "7"; break;
                case "天蝎座":newUserConstellation="8";break;
                case "射手座":newUserConstellation="9";break;
                case "摩羯座":newUserConstellation="10";break;
                case "水瓶座": newUserConstellation = "11"; break;
                case "双鱼座":newUserConstellation="12";break;
            }

            // The age goes out as the raw input string, not the parsed number, so an empty age is
            // sent as an empty string.
            Connect.instance.ChangeUserInfo(UserNameInput.label.text, newUserSex, UserAgeInput.value, newUserConstellation, UserSignitureInput.label.text);
        }
        //恢复原界面
        foreach (GameObject OriLabels in OriLabels)
        {
            OriLabels.active = true;
        }
        foreach (GameObject EditInput in EditInputs)
        {
            EditInput.SetActiveRecursively(false);
        }
        EditBtn.SetActiveRecursively(true);
        ConfirmBtn.SetActiveRecursively(false);
    }

    /// <summary>
    /// 星座选择
    /// </summary>
    public void InitConstellationChoose()
    {
        // The list is parented under the sign label with its scale reset to 1. The opening
        // collider stays disabled until ConstellationList.Close destroys the list and turns the
        // collider back on.
        ConstellationListObject = Instantiate(ConstellationPrefab) as GameObject;
        ConstellationListObject.transform.parent = UserConstellationLabel.transform;
        ConstellationListObject.transform.localScale=new Vector3(1,1,1);
        ConstellationListObject.transform.localPosition = new Vector3(187.0436f, -281.3205f, -200f);//放这里为了效果
        ConsteCollider.enabled = false;
    }
}
