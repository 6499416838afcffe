// Written from its callers: one player's best score with name, avatar and the network it comes from.
using UnityEngine;

public class HighscoreInfo
{
	public string userId;
	public string Name;
	public int Score;
	public Texture2D Avatar;
	public HighscoreType Type;

	// Fills this record from a Facebook user; with addToStorage it joins the friends' scores.
	public void AddByFacebookID(string id, string name, int score, bool addToStorage)
	{
		userId = id;
		Name = name;
		Score = score;
		Type = HighscoreType.Facebook;
		if (addToStorage)
		{
			HighscoresStorage.Add(this);
		}
	}

	// Fills this record from a Play Games player; with addToStorage it joins the friends' scores.
	public void AddByGoogleID(string id, string name, int score, string avatarUrl, bool addToStorage)
	{
		userId = id;
		Name = name;
		Score = score;
		Type = HighscoreType.Google;
		if (addToStorage)
		{
			HighscoresStorage.Add(this);
		}
	}
}
