/*
 * Practice button: starts loading, sets the practice flag and opens survival level 0 through
 * LevelLoader. It scales to 1.1 while pressed.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class LevelPracticeButton : LBButton
{
    public override void Click()
    {
        Out();
        LevelControl.Instance.BeginLoading();
        LevelControl.isParctice = true;
        LevelLoader.Instance.OpenLevel(Constants.LevelPack.SURVIVAL, 0);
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
