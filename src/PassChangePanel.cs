/*
 * Validates a password change in a fixed order: old password present, new differs from old, at
 * least six characters, then confirmation matches. Each failure shows a toast and clears the new
 * fields, and only a full pass calls Connect.ChangePassword.
 */
using UnityEngine;

public class PassChangePanel : MonoBehaviour
{
    public UILabel TitleLabel;
    public UIInput OriPass;
    public UIInput NewPass;
    public UIInput ConfirmNewpass;

    public void Clean()
    {
        OriPass.label.text = string.Empty;
        NewPass.label.text = string.Empty;
        ConfirmNewpass.label.text = string.Empty;
    }

	public void ConfirmChange () {
	    // The old-password check applies only while that field is active. With it hidden, an empty
	    // old password passes through.
	    if (OriPass.gameObject.active&&OriPass.label.text == string.Empty)
	    {
            EtceteraAndroid.showToast("旧密码为空，请您填写旧密码", true);
            return;
	    }
        // The new fields are cleared, but the old password is kept for the next attempt.
        if (OriPass.label.text == NewPass.label.text)
        {
            EtceteraAndroid.showToast("新密码与旧密码是相同的，请您再考虑一下", true);
            NewPass.label.text = string.Empty;
            ConfirmNewpass.label.text = string.Empty;
            return;
        }
        // Lengths 0 to 5 are rejected, so "abc123" (6) passes.
        if (NewPass.label.text.Length < 6)
        {
            EtceteraAndroid.showToast("为了您的账号安全，填写的密码至少六位，请重新填写", true);
            NewPass.label.text = string.Empty;
            ConfirmNewpass.label.text = string.Empty;
            return;
        }


        // Reached only after every earlier check passed.
        if (NewPass.label.text == ConfirmNewpass.label.text)
	    {
	        Connect.instance.ChangePassword(OriPass.label.text, NewPass.label.text);
	    }
	    else
	    {
            EtceteraAndroid.showToast("两次输入密码不一致，请您重新输入", true);
            NewPass.label.text = string.Empty;
            ConfirmNewpass.label.text = string.Empty;
	    }
	}
}
