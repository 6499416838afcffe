// Written from its callers: the player's head; plays eye and face animations, shows the current emotion on the face while emotion conditions are on, and glances around at random while random eyes are on.
using System.Collections;
using UnityEngine;

public class PlayerHeadModel : MonoBehaviour
{
	private const string EYES_IDLE = "look";

	[SerializeField]
	private ModelSheme eyes;
	[SerializeField]
	private ModelSheme face;
	[SerializeField]
	private string[] randomEyes = new string[0];
	[SerializeField]
	private float randomEyesInterval = 3f;

	private bool emotionCondition = true;
	private bool randomEyeEnabled = true;
	private PlayerEmotions emotion = PlayerEmotions.HAPPY;
	private float nextRandomEyes;

	public void PlayEyes(string anim, float delay = 0f)
	{
		if (delay > 0f)
		{
			StartCoroutine(PlayEyesLater(anim, delay));
		}
		else if (eyes != null)
		{
			eyes.Play(anim);
		}
	}

	private IEnumerator PlayEyesLater(string anim, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (eyes != null)
		{
			eyes.Play(anim);
		}
	}

	public void PlayFace(string anim)
	{
		if (face != null)
		{
			face.Play(anim);
		}
	}

	public void ResetCondition()
	{
		StopAllCoroutines();
		emotionCondition = true;
		randomEyeEnabled = true;
		PlayEyes(EYES_IDLE);
		AnimateEmotion(emotion);
	}

	public void EmotionConditionEnable(bool enable)
	{
		emotionCondition = enable;
		if (enable)
		{
			AnimateEmotion(emotion);
		}
	}

	public void RandomEyeEnable(bool enable)
	{
		randomEyeEnabled = enable;
		nextRandomEyes = Time.time + randomEyesInterval;
	}

	/// <summary>
	/// The face animation is named after the emotion in lower case.
	/// </summary>
	public void AnimateEmotion(PlayerEmotions newEmotion)
	{
		emotion = newEmotion;
		if (emotionCondition && newEmotion != PlayerEmotions.NONE)
		{
			PlayFace(newEmotion.ToString().ToLower());
		}
	}

	private void Update()
	{
		if (randomEyeEnabled && randomEyes.Length > 0 && Time.time >= nextRandomEyes)
		{
			nextRandomEyes = Time.time + randomEyesInterval;
			PlayEyes(randomEyes[Random.Range(0, randomEyes.Length)]);
		}
	}
}
