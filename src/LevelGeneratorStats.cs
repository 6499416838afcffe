/*
 * Tracks which generated scene span the player is in. StartLevel clears all state and AddScene
 * queues x ranges. Update takes the player's x, drops the spans already passed, and switches the
 * current scene when the player enters a new span, keeping the previous one as the last scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Loader;

public static class LevelGeneratorStats
{
	private class InfoAboutScene
	{
		public float left;
		
		public float right;
		
		public string name;

		public InfoAboutScene(float left, float right, string name)
		{
			this.left = left;
			this.right = right;
			this.name = name;
		}
	}

	private static List<InfoAboutScene> list = new List<InfoAboutScene>();
	private static InfoAboutScene currentScene = null;
	private static InfoAboutScene lastScene = null;

	public static void StartLevel()
	{
		list.Clear();
		lastScene = null;
		currentScene = null;
	}

	public static void AddScene(float left, float right, string name)
	{
		list.Add(new InfoAboutScene(left, right, name));
	}

	/// <summary>
	/// Spans whose right edge is behind the player are removed without advancing i. The scan stops
	/// at the first span that contains playerX and is not already current; for example, spans
	/// [0,10] and [10,20] at x 15 drop the first and select the second.
	/// </summary>
	public static void Update(float playerX)
	{
		if(list.Count > 0) {
			int i = 0;
			while(i < list.Count) {
				if(playerX > list[i].right) {
					list.RemoveAt(i);
				} else {
					if(currentScene != list[i] && playerX >= list[i].left && playerX <= list[i].right) {
						lastScene = currentScene;
						currentScene = list[i];
						break;
					}
					i++;
				}
			}
		}
	}
	
	public static string CurrentSceneName {
		get {
			return currentScene != null ? currentScene.name : "Invalid Scene";
		}
	}
	
	public static string LastSceneName {
		get {
			return lastScene != null ? lastScene.name : "Invalid Scene";
		}
	}
}
