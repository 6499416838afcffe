/*
 * Maps a level pack number and a level index to the hint lines shown for that level. Each line is
 * wrapped in a TittleInfo whose other two arguments are a random value in [-1, 1] and 8.0.
 * GetTittles only dispatches on the pack; each pack method fills a string list by level and
 * converts it. A pack outside 1 to 7, or a level without an entry, yields null rather than an
 * empty array.
 */
using System.Collections.Generic;
using UnityEngine;

public class HintsStorage 
{
	
	/// <summary>
	/// Packs are numbered 1 to 7 here. LusterManager passes its level index as the pack and its
	/// stage index as the level.
	/// </summary>
	public static TittleInfo[] GetTittles(int levelpack, int level)
	{
		switch (levelpack) {
		case 1:
			return GetRunnersTittles(level);
			
		case 2:
			return GetBarriersTittles(level);
			
		case 3:
			return GetSheepTittles(level);
			
		case 4:
			return GetLiftersTittles(level);
			
		case 5:
			return GetRopersTittles(level);
			
		case 6:
			return GetBullsTittles(level);
			
		case 7:
			return GetHermesTittles(level);
			
		}
		return null;
	}
	
	static TittleInfo[] GetRunnersTittles(int level)
	{
		List<TittleInfo> tittles = new List<TittleInfo>();
		List<string> tit_s = new List<string>();
		// Only levels 0 to 9 have hints in this pack. Each string becomes one TittleInfo, in the
		// order it was added.
		switch (level) {
		case 0:
			tit_s.Add("Tap to jump");
			break;
		case 1:
			tit_s.Add("Long tap to");
			tit_s.Add("hight jump");
			break;
		case 2:
			tit_s.Add("Tap and hold");
			tit_s.Add("to glide");
			break;
		case 3:
			tit_s.Add("Controll jump lenght");
			break;
		case 4:
			tit_s.Add("While jumping");
			tit_s.Add("tap again to glide");
			break;
		case 5:
			tit_s.Add("Springy heads!");
			break;
		case 6:
			tit_s.Add("Test yourself!");
			break;
		case 7:
			tit_s.Add("violence is not");
			tit_s.Add("the only way");
			break;
		case 8:
			tit_s.Add("Born to fly");
			break;
		case 9:
			tit_s.Add("Are you really");
			tit_s.Add("sharp?");
			break;
		default:
			return null;
		}
		foreach (string t in tit_s) {
			// A new random value is drawn for each line, so two lines of the same level get
			// different values.
			tittles.Add (new TittleInfo(t, Random.Range(-1f, 1f), 8.0f));
		}
		return tittles.ToArray();
	}
	
	static TittleInfo[] GetBarriersTittles(int level)
	{
		List<TittleInfo> tittles = new List<TittleInfo>();
		List<string> tit_s = new List<string>();
		// Levels 2 and 5, and any level above 6, fall to default and return null.
		switch (level) {
		case 0:
			tit_s.Add("Beware of bariers!");
			break;
		case 1:
			tit_s.Add("Use the interaction");
			break;
		case 3:
			tit_s.Add("Control glide width");
			break;
		case 4:
			tit_s.Add("Try yourself");
			break;
		case 6:
			tit_s.Add("Think, you're tought?");
			break;
		default:
			return null;
		}
		foreach (string t in tit_s) {
			tittles.Add (new TittleInfo(t, Random.Range(-1f, 1f), 8.0f));
		}
		return tittles.ToArray();
	}
	
	static TittleInfo[] GetSheepTittles(int level)
	{
		List<TittleInfo> tittles = new List<TittleInfo>();
		List<string> tit_s = new List<string>();
		// Only level 0 has hints in this pack; every other level returns null.
		switch (level) {
		case 0:
			tit_s.Add("Beware!");
			tit_s.Add("Sheeps are evil!");
			break;
		default:
			return null;
		}
		foreach (string t in tit_s) {
			tittles.Add (new TittleInfo(t, Random.Range(-1f, 1f), 8.0f));
		}
		return tittles.ToArray();
	}
	
	static TittleInfo[] GetLiftersTittles(int level)
	{
		List<TittleInfo> tittles = new List<TittleInfo>();
		List<string> tit_s = new List<string>();
		// Same layout as the sheep pack: two lines for level 0 and null otherwise.
		switch (level) {
		case 0:
			tit_s.Add("Beware!");
			tit_s.Add("Lifters are evil!");
			break;
		default:
			return null;
		}
		foreach (string t in tit_s) {
			tittles.Add (new TittleInfo(t, Random.Range(-1f, 1f), 8.0f));
		}
		return tittles.ToArray();
	}
	
	static TittleInfo[] GetRopersTittles(int level)
	{
		List<TittleInfo> tittles = new List<TittleInfo>();
		List<string> tit_s = new List<string>();
		switch (level) {
		case 0:
			tit_s.Add("Beware!");
			tit_s.Add("Ropers are evil!");
			break;
		default:
			return null;
		}
		foreach (string t in tit_s) {
			tittles.Add (new TittleInfo(t, Random.Range(-1f, 1f), 8.0f));
		}
		return tittles.ToArray();
	}
	
	static TittleInfo[] GetBullsTittles(int level)
	{
		List<TittleInfo> tittles = new List<TittleInfo>();
		List<string> tit_s = new List<string>();
		switch (level) {
		case 0:
			tit_s.Add("Beware!");
			tit_s.Add("Bulls are evil!");
			break;
		default:
			return null;
		}
		foreach (string t in tit_s) {
			tittles.Add (new TittleInfo(t, Random.Range(-1f, 1f), 8.0f));
		}
		return tittles.ToArray();
	}	
	
	static TittleInfo[] GetHermesTittles(int level)
	{
		List<TittleInfo> tittles = new List<TittleInfo>();
		List<string> tit_s = new List<string>();
		// Like the other single-level packs, this returns two lines for level 0 and null for any
		// other level.
		switch (level) {
		case 0:
			tit_s.Add("Beware!");
			tit_s.Add("Hermes are super-duper evil!");
			break;
		default:
			return null;
		}
		foreach (string t in tit_s) {
			tittles.Add (new TittleInfo(t, Random.Range(-1f, 1f), 8.0f));
		}
		return tittles.ToArray();
	}
}
