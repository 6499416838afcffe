/*
 * Fills one entry in the message list. InitAwardMsg writes the title and text, sets the button
 * label by status and counts unread entries on MethodsOfMsgPanel. It then loads the avatar, whose
 * textures are cached by URL in the panel's MsgFace dictionary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AwardMsg : MonoBehaviour {

    public string Uid;
    public string AvatarUrl;
    public string Title = string.Empty;
    public string Info = string.Empty;
    public string BtnText = string.Empty;
    public UILabel TitleLabel;
    public UILabel InfoLabel;
    public UILabel BtnLabel;
    public UIToggle ToggleBtn;
    public int BtnType;
    public UITexture FaceTexture;

    /// <summary>
    /// 用 BT 表示按钮类型。<para></para>
    /// status 表示相应接受与否，0 表示未接受, 1 表示已接受, 2 表示查看
    /// </summary>
    /// <param name="T">标题</param>
    /// <param name="I">信息</param>
    /// <param name="BT">按钮类型</param>
    /// <param name="status">接受状态</param>
    /// <param name="datetime">接受时间</param>
    public void InitAwardMsg(string id, string T, string I, string Avatar, int BT, string status, string datetime)
    {
        Uid = id;

        Title = T;
        Info = I;
        BtnType = BT;
        TitleLabel.text = Title;
        InfoLabel.text = Info;

        // Status 0 and 2 count as unread. Status 1 locks the toggle on and disables its collider
        // so it cannot be clicked again. Any other value leaves the button label unchanged.
        switch (status)
        {
            case "0":
                BtnLabel.text = " 接  受";
                MethodsOfMsgPanel.instance.MsgNotRead++;
                break;
            case "1":
                BtnLabel.text = " 已接受";
                ToggleBtn.enabled = false; ToggleBtn.value = true; ToggleBtn.collider.enabled = false;
                break;
            case "2":
                BtnLabel.text = " 查  看";
                MethodsOfMsgPanel.instance.MsgNotRead++;
                break;
        }

        StartCoroutine(GetHead(Avatar));
    }

    /// <summary>
    /// 打开具体消息
    /// </summary>
    public void OpenMsg()
    {
        MethodsOfMsgPanel.instance.OpenGiftCheck();
        // Opens the gift view first, then asks Connect for the content of the message with this
        // Uid.
        Connect.instance.GetGameMsgContent(Uid);
    }

    /// <summary>
    /// 接受好友请求
    /// </summary>
    public void AcceptFriend()
    {
        Connect.instance.AcceptFriend("1", Uid);
    }

    IEnumerator GetHead(string Url)
    {
        if (!MethodsOfMsgPanel.instance.MsgFace.ContainsKey(Url))
        {
            WWW www = new WWW(Url);
            yield return www;
            if (www.isDone)
            {
                // Checked again after the download because another entry with the same avatar may
                // have added it while this one waited; Dictionary.Add throws on a duplicate key.
                if (!MethodsOfMsgPanel.instance.MsgFace.ContainsKey(Url))
                {
                    MethodsOfMsgPanel.instance.MsgFace.Add(Url, www.texture);
                }
                FaceTexture.mainTexture = www.texture;
            }
        }
        else
        {
            FaceTexture.mainTexture = MethodsOfMsgPanel.instance.MsgFace[Url];
        }
    }
}
