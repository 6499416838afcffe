/*
 * Draws a debug overlay with the multiplier, points, score and rank. GUI.matrix is scaled so the
 * layout is written for a screen 1024 units wide. On a 2048-pixel-wide screen every box doubles in
 * size, and x 512 stays at the center.
 */
using UnityEngine;

public class MultiplierGUI : MonoBehaviour
{
	private void OnGUI()
	{
		float scale = (float)Screen.width / 1024f;
		GUI.matrix *= Matrix4x4.Scale(new Vector3(scale, scale, 1f));
		float centerX = 512f;
		GUI.Box(new Rect(centerX - 50f, 15f, 100f, 20f), "x" + MultiplierManager.LocalMultiplier);
		GUI.Box(new Rect(centerX - 50f, 40f, 100f, 20f), "points: " + MultiplierManager.LocalPoints + "/" + MultiplierManager.LocalPointsTarget);
		GUI.Box(new Rect(centerX - 50f, 65f, 100f, 20f), "scores: " + Mathf.RoundToInt(GameInfo.Scores));
		int currentRankIndex = Glory.CurrentRankIndex;
		GUI.Box(new Rect(centerX - 50f, 90f, 100f, 50f), "rank: " + (currentRankIndex + 1));
		if (GUI.Button(new Rect(centerX - 100f, 90f, 50f, 50f), "-"))
		{
			if (currentRankIndex > 1)
			{
				GameInfo.MissionStars--;
			}
			else
			{
				GameInfo.MissionStars = 0;
			}
		}
		// The "+" button acts only while the rank index is below 20.
		if (GUI.Button(new Rect(centerX + 50f, 90f, 50f, 50f), "+") && currentRankIndex < 20)
		{
			if (GameInfo.MissionStars == 0)
			{
				GameInfo.MissionStars += 2;
			}
			else
			{
				GameInfo.MissionStars++;
			}
		}
	}
}
