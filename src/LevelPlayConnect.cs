/*
 * Connect button that requests basic info and flags the level control as coming from the
 * connection. It makes a first-load activation call when the HavePlayed preference key is absent
 * and a token login otherwise. It scales to 1.1 while pressed and back to 1 on Out.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class LevelPlayConnect : LBButton
{
    public override void Click()
    {
        Out();
        Debug.Log("CurrentLevel -- " + LevelControl.Instance.currentLevel);
        if (!PlayerPrefsWrapper.HasKey("HavePlayed"))
        {    
            Debug.LogWarning("aaa");
            Connect.instance.GetBasicInfo("2", "1");
            Connect.instance.FirstLoadSetUserActive();
            LevelControl.fromConnect = true;
        }
        else
        {
            Debug.LogWarning("aaa");
            Connect.instance.GetBasicInfo("2", "1");
            Connect.instance.LoginWihtToken();
            LevelControl.fromConnect = true;
        }
    }

    public void SetScale(float scale)
    {

    }
    public void SetBadgeValue(float f)
    {
    }

    public override void Down ()
    {
        transform.localScale = Vector3.one * 1.1f;
    }
    
    public override void Out ()
    {
        transform.localScale = Vector3.one * 1;
    }

    void Start()
    {
    }
}
