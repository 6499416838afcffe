/*
 * Play button: clears the practice flag, starts level loading and opens the game connection. It
 * scales to 1.1 while pressed and back to 1 on Out.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class LevelPlayButton : LBButton
{
	public override void Click()
	{
        Out();
        LevelControl.isParctice = false;
		LevelControl.Instance.BeginLoading();
        Debug.Log("CurrentLevel -- " + LevelControl.Instance.currentLevel);
        Connect.instance.StartConnectGameFun();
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
