/*
 * Places up to eight player flags on a board from the shared FlagPlayers list. When online, Start
 * asks Connect to fetch players; when offline, it calls InitFlags directly with whatever the list
 * already holds. InitFlags sorts players by score and copies each one into a FlagPlayer slot. It
 * picks a sprite by IsFemale and by whether the player is the local user, starts an avatar load,
 * then spreads the visible flags across the board. GetFace loads avatars through the texture cache
 * in RankingSets.instance.Pic, keyed by URL. FlagsAreDone becomes true only when InitFlags runs
 * while online.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class FlagStatics : MonoBehaviour{

	const string MALE_SPRITE = "flaglan";
	const string FEMALE_SPRITE = "flaghong";
	const string NOSEX_SPRITE = "flagbai";

	static public List<JsonReader.BeyondPlayer> FlagPlayers = new List<JsonReader.BeyondPlayer>();
	public static FlagStatics instance;
	public bool FlagsAreDone;
	public FlagPlayer[] TenFlag;
	public void Start(){
		instance = this;
		FlagsAreDone = false;
		if(Connect.instance.HasInternet) {
			Connect.instance.GetBeyondPlayers();
		}
		else {
			InitFlags();
		}
	}
	
	/// <summary>
	/// Null scores sort first, and the rest sort by ascending numeric value. For "120" against "80"
	/// the result is 40, which returns 1, so 80 comes first. A non-numeric score makes int.Parse
	/// throw.
	/// </summary>
	private static int CompareDinosByValue( JsonReader.BeyondPlayer x, JsonReader.BeyondPlayer y )
	{
		if ( x.score == null ) // sort null children to the start of the list
		{
			if ( y.score == null)
				return 0;
			else
				return -1;
		}
		else
		{
			// sort null children to the start of the list
			if ( y.score == null )
				return 1;
			else
			{
				int result = int.Parse(x.score) - int.Parse(y.score);
				if (result > 0)
					return 1;
				else if (result == 0)
					return 0;
				else
					return -1;
			}
		}
	}

	public void InitFlags()
	{
		FlagPlayers.Sort(CompareDinosByValue);
		
		int[] Points = new int[8];
		// The loop always visits eight slots, so TenFlag needs at least eight entries. With 5
		// players, slots 0-4 are filled and shown and slots 5-7 are hidden.
		for(int i=0;i<8;i++)
		{
			if(i<FlagPlayers.Count)
			{
				TenFlag[i].Uid = FlagPlayers[i].userid;
				// bool.Parse accepts only "true" or "false" in any case; anything else throws.
				TenFlag[i].IsFriend = bool.Parse(FlagPlayers[i].isFriend);
				TenFlag[i].Name = FlagPlayers[i].username;
				TenFlag[i].Meters = FlagPlayers[i].score;
				if(FlagPlayers[i].score != null)
					Points[i] = int.Parse(FlagPlayers[i].score);
				exSprite sprite = TenFlag[i].FlagBg;
				// IsFemale 1 selects the female sprite, 2 the male sprite, and any other value the
				// neutral one. The local user is found by matching the username to the profile
				// label text, and gets the "_shine" variant plus a fixed display name.
				if(FlagPlayers[i].IsFemale == 1)
				{
					if(FlagPlayers[i].username == UserInfoPanel.instance.UserName.text)
					{
						TenFlag[i].FlagBg.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName("flaghong_shine"), false);
						TenFlag[i].Name = "你";
					}
					else
					{
						TenFlag[i].FlagBg.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FEMALE_SPRITE), false);
					}
				}
				else if(FlagPlayers[i].IsFemale == 2)
				{
					if(FlagPlayers[i].username == UserInfoPanel.instance.UserName.text)
					{
						TenFlag[i].FlagBg.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName("flaglan_shine"), false);
						TenFlag[i].Name = "你";
					}
					else
					{
						TenFlag[i].FlagBg.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(MALE_SPRITE), false);
					}
				}
				else
				{
					if(FlagPlayers[i].username == UserInfoPanel.instance.UserName.text)
					{
						TenFlag[i].FlagBg.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName("flagbai_shine"), false);
						TenFlag[i].Name = "你";
					}
					else
					{
						TenFlag[i].FlagBg.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NOSEX_SPRITE), false);
					}
				}
				
				// The avatar loads in the background, so the flag is shown now and its picture
				// appears later.
				StartCoroutine(GetFace(i, FlagPlayers[i].avatar));
				TenFlag[i].Show();
			}
			else
				TenFlag[i].Hide();
		}
		
		int flagCount = Mathf.Min(FlagPlayers.Count, 8);
		for(int i=0;i<flagCount;i++)
		{
			float yPath = Random.Range(-0.47f, 0.38f);
			// With 5 flags, spread is i*13/4, giving 0, 3.25, 6.5, 9.75 and 13. That puts x
			// between -3 and 10, plus up to ±0.5 of jitter. A single flag sits at -3.
			float spread = flagCount > 1 ? i * 13f / (flagCount - 1) : 0f;
			float xPath = -3f + spread + Random.Range(-0.5f, 0.5f);
			// z follows y, so depth order matches vertical position.
			TenFlag[i].transform.localPosition = new Vector3(xPath, yPath, 2f+yPath);
		}
		if(Connect.instance.HasInternet) {
			FlagsAreDone = true;
		}
	}
	
	private IEnumerator GetFace(int id, string Url)
	{
		if(!RankingSets.instance.Pic.ContainsKey(Url))
		{		
			WWW www = new WWW(Url);
			yield return www;
			
			if (www.isDone) {
				// This check runs again after the download, because another flag with the same URL
				// may have added the texture in the meantime. Adding it twice would throw.
				if(!RankingSets.instance.Pic.ContainsKey(Url)) {
					RankingSets.instance.Pic.Add(Url, www.texture);
				}
				TenFlag[id].setAvatar(www.texture);
			}
		}
		else
		{
			TenFlag[id].setAvatar(RankingSets.instance.Pic[Url]);
			yield return null;
		}
	}
}
