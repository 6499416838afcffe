/*
 * A lazily created singleton that listens to BonusSpecial. When the collected count reaches
 * COUNT_TO_GIFT, it grants a random gift with applause and a hero line, then resets the count. The
 * number of gifts is kept in PlayerPrefs. Each gift raises the threshold by COUNT_MULTY, up to
 * COUNT_COUNT times.
 */
using UnityEngine;
using ex2D;

public class SpecialRewards:ISpecialBonusListener
{
	public const int COUNT_MULTY = 5;
	
	private const int START_COUNT = 10;
	
	private const int COUNT_COUNT = 2;
	
	private const string PREFS_COUNT_NAME = "SpecialCount";
	
	private static int countGet;
	
	private static SpecialRewards instance;
	
	
	private SpecialRewards()
	{
		instance = this;
		BonusSpecial.AddListener(this);
		
		// Reading the property also refreshes the static countGet from prefs.
		countGet = CountGet;
	}
	
	
	private int CountGet
	{
		get
		{
			int count = PlayerPrefsWrapper.GetInt(PREFS_COUNT_NAME);
			countGet = count;
			// The returned value is capped, but countGet keeps the raw stored value.
			if(count>COUNT_COUNT)
				count = COUNT_COUNT;
			return count;
		}
		set
		{
			countGet = value;
			PlayerPrefsWrapper.SetInt(PREFS_COUNT_NAME,value);
		}
	}
	
	public int COUNT_TO_GIFT
	{
		get
		{
			// Zero gifts gives 10, one gives 15, two or more give 20.
			return START_COUNT + Mathf.Min(COUNT_COUNT,Mathf.Max(0,countGet))*COUNT_MULTY;
		}
	}
	
	
	public static SpecialRewards Instance
	{
		get
		{
			if(instance==null)
				new SpecialRewards();
			return instance;
		}
	}
	
	public static void Initialize()
	{
		if(instance==null)
			new SpecialRewards();
	}
	
		
	public void OnCollect()
	{
		
		if(BonusSpecial.Collected>= COUNT_TO_GIFT)
		{
			AddGift();
			BonusSpecial.Collected = 0;
		}
	}
	
	
	public void AddGift()
	{
		// The increment reads the capped value, so a stored count above 2 is written back as 3.
		CountGet++;
		
		PopupGiftManager.Instance.TakeRandomGift();
		SoundsPlayer.Instance.PlayFolder(ObjectsSourcesStorage.Instance.AudioSourceApplause,"Applause",QueueType.NotEnqueueForce);
		ObjectsSourcesStorage.Instance.AudioSourceApplause.volume = 1;
		
		SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic,"Hero/BonusTake",QueueType.NotEnqueueForce);
		// The chained assignment resets both pitches to 1.
		ObjectsSourcesStorage.Instance.AudioSourceApplause.pitch = PlayerSourcesStorage.Instance.AudioSourceReplic.pitch = 1;
	}
}
