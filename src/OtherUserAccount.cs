/*
 * Fills another player's profile card: BackToOri puts placeholder text and the default face on
 * every label, SetOtherUserInfo and SetOtherUserGameInfo overwrite them with received data, and
 * GetOtherFace downloads the avatar asynchronously.
 */
using UnityEngine;
using System.Collections;

public class OtherUserAccount : MonoBehaviour {

	public UITexture Face;

	public UILabel Name;
	public UILabel Sex;
	public UILabel Age;
	public UILabel Constellation;
	public UILabel Sign;
	
	//Game
	public UILabel GameName;
	public UILabel BestScore;
	public UILabel WorldRank;
	public UILabel FriendRank;

	public void BackToOri(){
		string syncString="同步中";
		Name.text=syncString+"...";
		Sex.text=syncString;
		Age.text="?";
		Constellation.text=syncString;
		BestScore.text=syncString+"...";
		WorldRank.text=syncString+"...";
		FriendRank.text=syncString+"...";
		// The signature is wrapped in NGUI colour markup, where [FF6333] starts the colour and [-]
		// ends it.
		Sign.text="[FF6333]“[-]"+syncString+"...[FF6333]“[-]";
		Face.mainTexture=EditsAndSubmitofUserAccount.instance.AutoFace;
	}
	
	public void SetOtherUserInfo(string name,string sex,string age,string constellation,string sign){
		Name.text=name;
		Sex.text=sex;
		Age.text=age;
		Constellation.text=constellation;
		Sign.text="[FF6333]“[-]"+sign+"[FF6333]“[-]";
	}
	
	/// <summary>
	/// GameName always receives a fixed title; the gamename argument is not used.
	/// </summary>
	public void SetOtherUserGameInfo(string gamename,string bestscore,string worldrank,string friendrank){
		GameName.text="天天跳羊羊";
		BestScore.text=bestscore;
		WorldRank.text=worldrank;
		FriendRank.text=friendrank;
	}
	
	public void GetOtherFace(string avatar){
		StartCoroutine(GetFace(avatar));
	}
	
	/// <summary>
	/// Coroutine that waits for the WWW download to finish, then puts the downloaded texture on the
	/// face.
	/// </summary>
	public IEnumerator GetFace(string Url) {
		WWW www = new WWW(Url);
		yield return www;
 		if (www.isDone)
		{
			Face.mainTexture=www.texture;
		}
	}
}
