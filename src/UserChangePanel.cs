/*
 * Switches a login form between three login types. Each switch clears both inputs and updates the
 * field label and button sprite, but only when the type actually changes. ConfirmLogin sends the
 * typed text, password and current type to Connect.
 */
using UnityEngine;

public class UserChangePanel : MonoBehaviour
{
    /// <summary>
    /// 1 means user name, 2 email, 3 phone number.
    /// </summary>
    public int LoginType = 1;//1:userName 2:email 3:phone

    public UISprite BackGroundOfBtn;
    public UILabel ChangeType;
    public UIInput UpperInputs;
    public UIInput PassWord;

    public void Clean()
    {
        UpperInputs.label.text = string.Empty;
        PassWord.label.text = string.Empty;
    }

    public void UseUserName()
    {
        if (LoginType != 1)
        {
            Clean();
            LoginType = 1;
            ChangeType.text = "用户名：";
            BackGroundOfBtn.spriteName = "Addfreind1";
            // A positive x scale shows the sprite normally. UsePhoneNum uses -1 to mirror it
            // horizontally.
            BackGroundOfBtn.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    public void UseEmail()
    {
        if (LoginType != 2)
        {
            Clean();
            LoginType = 2;
            ChangeType.text = "邮箱：";
            BackGroundOfBtn.spriteName = "addfriend2";
        }
    }
    public void UsePhoneNum()
    {
        if (LoginType != 3)
        {
            Clean();
            LoginType = 3;
            ChangeType.text = "手机号：";
            BackGroundOfBtn.spriteName = "Addfreind1";
            BackGroundOfBtn.transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    public void ConfirmLogin()
    {
        // The raw label text is sent unchecked, together with the LoginType number.
        Connect.instance.LoginWithUserName(UpperInputs.label.text, PassWord.label.text, LoginType);
    }
}
