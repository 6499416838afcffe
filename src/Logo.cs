/*
 * Plays a splash sequence, then loads scene 1 behind a progress bar. Start fades the first logo in
 * and out, swaps to Logos[1] and fades it in, then hides LoadingShow, shows MyPro and starts the
 * async load. Update does nothing until async is set, then copies its progress into MyProgress and
 * MyProgressLabel.
 */
using System.Collections;
using UnityEngine;

public class Logo : MonoBehaviour
{
	public UITexture logo;

	public Texture2D[] Logos;

	public GameObject LoadingShow;

	public GameObject MyPro;

	public UISlider MyProgress;

	public UILabel MyProgressLabel;

	public AsyncOperation async;

	public UISprite Forground;

	private Color color = new Color(1f, 1f, 1f, 0f);

	private Color color2 = new Color(1f, 1f, 1f, 1f);

	private void Awake()
	{
		GameObject gameObject = new GameObject();
		logo.color = new Color(1f, 1f, 1f, 0f);
		MyProgress.value = 0f;
		MyProgress.ForceUpdate();
		MyPro.SetActiveRecursively(false);
	}

	private void Update()
	{
		if (async != null)
		{
			// Below 88% the label shows the truncated percentage, so progress 0.456 gives "45%".
			// From 0.88 up, the bar is drawn full and the label reads "100%".
			if (async.progress * 100f < 88f)
			{
				MyProgress.value = async.progress;
				if (!Forground.enabled)
				{
					Forground.enabled = true;
					MyProgress.ForceUpdate();
				}
				MyProgressLabel.text = ((int)(async.progress * 100f)).ToString() + "%";
			}
			else
			{
				MyProgress.value = 1f;
				MyProgressLabel.text = "100%";
			}
		}
	}

	private IEnumerator Start()
	{
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(Fade(color, color2, 2f));
		yield return new WaitForSeconds(2f);
		StartCoroutine(Fade(color2, color, 2f));
		yield return new WaitForSeconds(2f);
		logo.mainTexture = Logos[1];
		StartCoroutine(Fade(color, color2, 2f));
		yield return new WaitForSeconds(2f);
		LoadingShow.active = false;
		MyPro.SetActiveRecursively(true);
		async = Application.LoadLevelAsync(1);
		MyProgress.value = 0f;
		MyProgress.ForceUpdate();
	}

	private IEnumerator Fade(Color a, Color b, float speed)
	{
		while (a != b)
		{
			yield return new WaitForFixedUpdate();
			// Each step moves a by speed*deltaTime of the remaining gap toward b, and the loop
			// ends only once a compares equal to b.
			a = Color.Lerp(a, b, speed * Time.deltaTime);
			logo.color = a;
		}
	}
}
