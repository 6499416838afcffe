/*
 * Holds one level's settings. GotStars reads and writes the saved prefs key "levelstars" plus Id,
 * which defaults to 0.
 */
using UnityEngine;

public class LevelStruct : MonoBehaviour{
	public int Id;
	public string Name;
	public string[] Missions;
	public int[] AwardsCoins;
	
	public int GotStars{
		get{ return PlayerPrefsWrapper.GetInt("levelstars"+ Id,0); }
		set{ PlayerPrefsWrapper.SetInt("levelstars"+ Id,value); }
	}
}
