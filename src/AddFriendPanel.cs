/*
 * Unity panel for choosing whether a friend is found by user name, email or phone number; it swaps
 * the prompt and button sprite to match and sends the typed text with the mode code to
 * Connect.instance.AddFriend.
 */
using UnityEngine;
using ProtoBuf;

public class AddFriendPanel : MonoBehaviour
{
    public UISprite BackGroundOfBtn;
    public UILabel ChangeType;
    public UIInput UpperInputs;
    /// <summary>
    /// Mode code sent with the request: 1 user name, 2 email, 3 phone.
    /// </summary>
    public int AddType = 1;
    public void Clean()
    {
        UpperInputs.label.text = string.Empty;
    }
    public void UseUserName()
    {
        // Only switches when the mode changes, so clicking the current mode keeps the typed text.
        if (AddType != 1)
        {
            this.UpperInputs.label.text = string.Empty;
            AddType = 1;
            ChangeType.text = "用户名：";
            BackGroundOfBtn.spriteName = "Addfreind1";
            BackGroundOfBtn.transform.localScale = new Vector3(1,1,1);
        }
    }
    public void UseEmail()
    {
        if (AddType != 2)
        {
            UpperInputs.label.text = string.Empty;
            AddType = 2;
            ChangeType.text = "邮箱：";
            BackGroundOfBtn.spriteName = "addfriend2";
        }
    }
    public void UsePhoneNum()
    {
        if (AddType != 3)
        {
            UpperInputs.label.text = string.Empty;
            AddType = 3;
            ChangeType.text = "手机号：";
            BackGroundOfBtn.spriteName = "Addfreind1";
            // Flips the user-name sprite horizontally by setting the x scale to -1.
            BackGroundOfBtn.transform.localScale = new Vector3(-1, 1, 1);
        }
    }
    public void ConfirmLogin()
    {
        // Sends the label's displayed text together with the current mode code.
        Connect.instance.AddFriend(UpperInputs.label.text, AddType);
    }
}
