/*
 * Places a finish line and, once the player runs past it, completes the level. It records a
 * three-star result and ends the level through MainThread. For a level beyond the saved progress,
 * it also stores that progress and submits the stage score. Awake publishes the instance, Init
 * parks the object at x = -50 and caches GameInfo, and a SetFinishLine method then arms the check
 * in Update.
 */
using UnityEngine;

public class StadionFinish : MonoBehaviour
{
	bool isLevel = false;
	static StadionFinish instance;
	bool isUpadate;
	GameInfo Ginstance;
	
	public static StadionFinish Instance
	{
		get
		{
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
	}
	
	public void Init()
	{
		var temppos = this.transform.position;
		temppos.x = -50;
		this.transform.position = temppos;
		Ginstance = GameInfo.GetInstance ();

		isUpadate = false;
	}
	
	public void SetFinishLine(float x)
	{
		isLevel = true;
		var pos = this.transform.position;
		this.transform.position = new Vector3(x, pos.y, pos.z);
		this.renderer.enabled = true;

		isUpadate = true;
	}

	/// <summary>
	/// Places the same trigger point as SetFinishLine but leaves the line's renderer hidden.
	/// </summary>
	public void SetFinishLineInferno(float x)
	{
		isLevel = true;
		Vector3 pos = this.transform.position;
		pos.x = x;
		this.transform.position = pos;
		this.renderer.enabled = false;
		
		isUpadate = true;
	}
	
	void Update()
	{
		if (isUpadate)
		{
            if (isLevel)
            {
                if(Ginstance!=null&&Ginstance.Player!=null)
                {
                    // The player must be 2 units past the line; until Init has cached GameInfo and
                    // a player exists, the check just waits.
                    if (Ginstance.Player.transform.position.x > (this.transform.position.x + 2))
                    {
                        LevelGenerator.Instance.isTutorial = true;
                        LevelInGameTooltip.isPass = true;
                        Ginstance.Player.SetInvulnerableTime(30);
                        int stars = PlayerPrefsWrapper.GetInt("levelstars" + LevelControl.Instance.currentLevel, 0);
                        if (stars != 3)
                        {
                            PlayerPrefsWrapper.SetInt("levelstars" + LevelControl.Instance.currentLevel, 3);
                            GameInfo.levelaward = true;
                        }
                        MainThread.GetInstance().EndLevel();
                        
                        // A missing progress key reads as -1, which passes both tests, so the
                        // first completed level is stored. A stored 0 blocks any later update.
                        if(PlayerPrefsWrapper.GetInt("playinglevel",-1)!=0 &&PlayerPrefsWrapper.GetInt("playinglevel",-1)<LevelControl.Instance.currentLevel)
                        {
                            PlayerPrefsWrapper.SetInt("playinglevel",LevelControl.Instance.currentLevel);
                            Connect.instance.SubbmitStageScore(LevelControl.Instance.currentLevel.ToString(), "1", "3");
                            MobclickAgent.onEvent("LevelPassed", "过关到：" + LevelControl.Instance.currentLevel.ToString());
                        }
                        isUpadate = false;
                    }
                }
            }
            else
            {
                Destroy(this.gameObject);
                isUpadate = false;
            }
		}
	}
}
