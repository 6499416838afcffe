/*
 * Runs the message panel, which has a scrolling grid of message rows, a gift view that replaces
 * the message view, and two switches for accepting friend and score messages. The first instance
 * to Start becomes the shared instance, opens the message view and sets each switch from
 * PlayerPrefs. AddNewMsg builds one row from the prefab that matches the message type and re-lays
 * the grid, and DestroyAllMsg clears the grid. Each switch stores its state in PlayerPrefs, moves
 * its toggle sideways and reports the new setting through Connect.instance.SetMsgSwitch.
 */
using UnityEngine;
using System.Collections.Generic;

public class MethodsOfMsgPanel : MonoBehaviour {
    public GameObject RealMsgObject;
    public GameObject GiftCheckObject;

    public UILabel GiftTitle;
    public UILabel GIftInfo;
    public UIButton GiftBtn;
    public UILabel BtnInfo;

    /// <summary>
    /// Set by OpenGiftCheck and cleared by OpenRealMsg and CloseGiftPanel.
    /// </summary>
    public bool GiftPanelIsOn;

    public UIGrid MsgDad;//存放消息的分类
    public UIDraggablePanel DragableMsgP;
    public GameObject AwardMsgPre;
    public GameObject FriendMsgPre;
    public GameObject CommonMsgPre;

    public UIToggle AcceptFriendMsgT;
    public UIToggle AcceptScoreMsgT;

    public static MethodsOfMsgPanel instance;

    public int MsgNotRead;

    [SerializeField]
    public Dictionary<string, Texture2D> MsgFace=new Dictionary<string,Texture2D>();

	void Start () 
    {
        if (instance == null)
        {
            instance = this;
            OpenRealMsg();
            // A stored 0, which is also the default when the key is missing, means accepting: the
            // toggle is turned on and placed at x -206. A stored 1 turns it off at x -220. The
            // score switch follows the same rule, using x 17 and x 3.
            if (PlayerPrefsWrapper.GetInt("AcceptFriendMsg", 0) == 0)
            {
                AcceptFriendMsgT.value = true;
                AcceptFriendMsgT.transform.localPosition = new Vector3(-206, 64, 0);
            }
            else
            {
                AcceptFriendMsgT.value = false;
                AcceptFriendMsgT.transform.localPosition = new Vector3(-220, 64, 0);
            }
            if (PlayerPrefsWrapper.GetInt("AcceptScoreMsg", 0) == 0)
            {
                AcceptScoreMsgT.value = true;
                AcceptScoreMsgT.transform.localPosition = new Vector3(17, 64, 0);
            }
            else
            {
                AcceptScoreMsgT.value = false;
                AcceptScoreMsgT.transform.localPosition = new Vector3(3, 64, 0);
            }
        }
	}

    /// <summary>
    /// 备份初始界面
    /// </summary>
    public void BackToOri()
    {
        // Shows placeholder text while gift data loads. The gift button disabled here is not
        // re-enabled by SetGift.
        GiftTitle.text = "同步中...";
        GIftInfo.text = "同步中...";
        GiftBtn.enabled = false;
    }
    /// <summary>
    /// 设置奖品
    /// </summary>
    /// <param name="Title">头衔</param>
    /// <param name="Info">描述</param>
    /// <param name="ButtonType">按钮类型（未达成条件、已达成条件、已领取、关闭）</param>
    public void SetGift(string Title,string Info,string ButtonType)
    {
        GiftTitle.text = Title;
        GIftInfo.text = Info;
        // Button type codes "0" to "3" pick the caption; any other value leaves the previous
        // caption in place.
        switch(ButtonType)
        {
            case "0": BtnInfo.text = "未达成条件"; break;
            case "1": BtnInfo.text = "可领取奖励"; break;
            case "2": BtnInfo.text = "已领取奖励"; break;
            case "3": BtnInfo.text = "关闭"; break;
        }
    }
    /// <summary>
    /// 打开奖品查看面板
    /// </summary>
    public void OpenGiftCheck()
    {
        RealMsgObject.SetActiveRecursively(false);
        GiftCheckObject.SetActiveRecursively(true);
        GiftPanelIsOn = true;
    }
    /// <summary>
    /// 打开真实消息界面
    /// </summary>
    public void OpenRealMsg()
    {
        GiftPanelIsOn = false;
        RealMsgObject.SetActiveRecursively(true);
        GiftCheckObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// 关闭奖品面板
    /// </summary>
    public void CloseGiftPanel()
    {
        // Unlike OpenRealMsg, this hides the gift view without turning the message view back on.
        GiftPanelIsOn = false;
        GiftCheckObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// 增加消息栏
    /// </summary>
    /// <param name="userid">ID</param>
    /// <param name="username">名字</param>
    /// <param name="avatar">头像链接</param>
    /// <param name="type">消息类型（1，2，3，分别对应好友消息、普通消息、奖励消息）</param>
    /// <param name="content">消息内容</param>
    /// <param name="status">消息状态</param>
    /// <param name="datetime">消息时间</param>

    public void AddNewMsg(string userid, string username, string avatar, string type, string content, string status, string datetime)
    {
        // Type "1" uses the friend prefab, "2" the common prefab and "3" the award prefab. Every
        // row is placed under the grid at scale 0.37 and filled through its AwardMsg component,
        // with the type parsed to an int. Any other type adds no row.
        switch(type)
        {
            case "1":
                {
                    GameObject MIns = Instantiate(FriendMsgPre) as GameObject;
                    MIns.transform.parent = MsgDad.transform;
                    MIns.transform.localScale = new Vector3(0.37f, 0.37f, 0.37f);
                    MIns.transform.localPosition = new Vector3(1, 10, 1);
                    AwardMsg UserInfo = MIns.GetComponent<AwardMsg>();
                    UserInfo.InitAwardMsg(userid, username, content, avatar, int.Parse(type), status, datetime);
                    break;
                }
            case "2":
                {
                    GameObject MIns = Instantiate(CommonMsgPre) as GameObject;
                    MIns.transform.parent = MsgDad.transform;
                    MIns.transform.localScale = new Vector3(0.37f, 0.37f, 0.37f);
                    MIns.transform.localPosition = new Vector3(1, 1, 1);
                    AwardMsg UserInfo = MIns.GetComponent<AwardMsg>();
                    UserInfo.InitAwardMsg(userid, username, content, avatar, int.Parse(type), status, datetime);
                    break;
                }
            case "3":
                {
                    GameObject MIns = Instantiate(AwardMsgPre) as GameObject;
                    MIns.transform.parent = MsgDad.transform;
                    MIns.transform.localScale = new Vector3(0.37f, 0.37f, 0.37f);
                    MIns.transform.localPosition = new Vector3(1, 1, 1);
                    AwardMsg UserInfo = MIns.GetComponent<AwardMsg>();
                    UserInfo.InitAwardMsg(userid, username, content, avatar, int.Parse(type), status, datetime);
                    break;
                }
        }
       
        // Called after every add, even when no row was created, so the grid re-lays all of its
        // children.
        MsgDad.Reposition();
    }
    /// <summary>
    /// 销毁消息
    /// </summary>
    public void DestroyAllMsg()
    {
        // The drag panel is reset before the rows are removed. Because Destroy takes effect at the
        // end of the frame, removing children while enumerating the grid's transform does not
        // disturb the loop.
        DragableMsgP.ResetPosition();
        foreach (Transform child in MsgDad.transform)
        {
            Destroy(child.gameObject);
        }
    }
    /// <summary>
    /// 拒收陌生人消息
    /// </summary>
    public void AcceptFriendMsg()
    {
        Debug.Log(AcceptFriendMsgT.value);
        // The switch flips the stored value rather than reading the toggle, whose value is only
        // logged. For example, a stored 1 becomes 0, the toggle moves to x -206 and
        // SetMsgSwitch("1", "1") is sent; a stored 0 becomes 1 with x -220 and ("1", "0"). The
        // flag sent to the server is therefore the inverse of the stored value.
        int temp=PlayerPrefsWrapper.GetInt("AcceptFriendMsg", 0);
        if (temp == 1)
        {
            PlayerPrefsWrapper.SetInt("AcceptFriendMsg", 0);
            AcceptFriendMsgT.transform.localPosition = new Vector3(-206, 64, 0);
            Connect.instance.SetMsgSwitch("1", "1");
        }
        else
        {
            PlayerPrefsWrapper.SetInt("AcceptFriendMsg", 1);
            AcceptFriendMsgT.transform.localPosition = new Vector3(-220, 64, 0);
            Connect.instance.SetMsgSwitch("1", "0");
        }
    }

    /// <summary>
    /// 拒收分享成绩
    /// </summary>
    public void AcceptScoreMsg()
    {
        Debug.Log(AcceptScoreMsgT.value);
        // Uses the same flip as AcceptFriendMsg, with switch id "2" and x positions 17 for
        // accepting and 3 for refusing.
        int temp = PlayerPrefsWrapper.GetInt("AcceptScoreMsg", 0);
        if (temp == 1)
        {
            PlayerPrefsWrapper.SetInt("AcceptScoreMsg", 0);
            AcceptScoreMsgT.transform.localPosition = new Vector3(17, 64, 0);
            Connect.instance.SetMsgSwitch("2", "1");
        }
        else
        {
            PlayerPrefsWrapper.SetInt("AcceptScoreMsg", 1);
            AcceptScoreMsgT.transform.localPosition = new Vector3(3, 64, 0);
            Connect.instance.SetMsgSwitch("2", "0");
        }
    }
}
