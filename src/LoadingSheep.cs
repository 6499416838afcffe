/*
 * Drives the loading indicator by hand. Each Update adds the fixed delta time to playtime and
 * samples the current legacy animation at that time with speed 0, instead of letting it play. It
 * starts on the "loading" clip. ChangeToTap switches to "loading_xiaoshi2" and starts moving the
 * wheel right. After 0.1 s the tap object replaces the loading object, the "tip" clip is sampled,
 * and the percentage text is hidden.
 */
using UnityEngine;

public class LoadingSheep : MonoBehaviour, IAnimEventListener
{
	[SerializeField]
	private exSpriteFont loadingText;
	
	public GameObject loading;
	public GameObject tap;
	
    [SerializeField]
	private ModelSheme wheel;
	
	[SerializeField]
	private ModelSheme sheep;
	
	private bool playloading1;
	private bool playloading2;
	private bool playtap;
	
	private float playtime;
	
	private string[] sheepAnim = {"run1", "run2", "run3", "run4"};
	
	private bool hideStart;
	
	private Transform wheelTransform;
	
	private void Awake()
	{
		wheelTransform = wheel.transform;
		sheep.UseFixedDeltaTime(true);
        wheel.UseFixedDeltaTime(true);
	}
	
	void Start ()
	{
        // Viewport point 0.85, 0.5 at 10 units depth: right of centre, halfway up the first
        // camera's view.
        Vector3 coordHorigen = new Vector3(0.85f, 0.5f, 10.0f);
        Vector3 corner = Camera.allCameras[0].ViewportToWorldPoint(coordHorigen);
		transform.position = corner;

        loading.SetActiveRecursively(true);
		tap.SetActiveRecursively(false);

		playloading1 = true;
		playloading2 = false;
		playtap = false;
		
		playtime = 0;

		wheel.Play();
		
		// Picks one of the four run animations at random; the int Range excludes sheepAnim.Length.
		int id = Random.Range(0, sheepAnim.Length);
		sheep.Play(sheepAnim[id]);
	}

	void Update()
	{
		if(hideStart) {
			// Once hiding starts, the wheel moves along +x by 10 units per fixed-step second on
			// every Update.
			wheelTransform.localPosition += new Vector3(Time.fixedDeltaTime * 10, 0);
		}
		
        playtime += Time.fixedDeltaTime;

		if(playloading1)
		{
			loading.animation["loading"].time = playtime;
			loading.animation["loading"].speed = 0;
			loading.animation.Play("loading");
		}		
		if(playloading2)
		{
			loading.animation["loading_xiaoshi2"].time = playtime;
			loading.animation["loading_xiaoshi2"].speed = 0;
			loading.animation.Play("loading_xiaoshi2");
			
			// After 0.1 s of the second clip, playtime resets so the tip clip is sampled from 0.
			if(playtime >= 0.1f)
			{
				playloading2 = false;
				loading.SetActiveRecursively(false);
				tap.SetActiveRecursively(true);
				playtap = true;
				playtime = 0;
			}
		}
		if(playtap)
		{
			loadingText.enabled = false;
			
			tap.animation["tip"].time = playtime;
			tap.animation["tip"].speed = 0;
			tap.animation.Play();
		}
	}

	public void ChangeToTap()
	{
		hideStart = true;
		playloading1 = false;
		loading.animation.Stop();
		playloading2 = true;
		playtime = 0;
	}
	
    #region IAnimEventListener implementation
    public void AnimEvent (string eventName, ModelSheme mdScheme)
    {

    }

    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {

    }
    #endregion
}
