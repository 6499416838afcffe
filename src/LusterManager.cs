/*
 * Registers with MainThread at Start and reacts to its level events. When a mission level starts,
 * it shows a centered "Level N-M" title, then after one second shows that level's hints from
 * HintsStorage at the top left. It also receives texture-loading results and puts the loaded
 * stadium atlas and its alpha texture into a material, chosen by file name.
 */
using UnityEngine;

public class LusterManager : MonoBehaviour, IMainThread
{
    private const float HINTS_DELAY = 1.0F;
	private const string STADION_COMPRESSED_FILE_NAME = "atl_stadion_compressed.jpg";
	private const string STADION_COMPRESSED_ALPHA_FILE_NAME = "atl_stadion_compressed_alpha.png";

    private bool needHints;
    private float timeHints = 0;
	
    public static LusterManager Insatnce { get; private set; }
	
	private static bool streamingDone = false;
	
	[SerializeField]
	Material matToChangeStadion;
	[SerializeField]
	Material matToChangeInfernal;
	
    void Start()
    {
        // The static Insatnce isn't set until Start runs.
        Insatnce = this;
        MainThread.GetInstance().AddListener(this);
    }

    public bool isDay()
    {
       return BackgroundController.Instance.CurrentNychthemeron() == SkyState.Day;
    }

	#region Image Loading Listener
	public void TextureLoadingSucceeded(string fileName, Texture2D texture)
	{	
		// Matching is by exact file name; any other name is ignored, and each of the two names
		// fills a different texture slot.
		if(fileName == STADION_COMPRESSED_FILE_NAME) {			
			matToChangeStadion.SetTexture("_MainTex", texture);			
			Debug.Log("background stadion atlas texture changed.");					
		}
		if(fileName == STADION_COMPRESSED_ALPHA_FILE_NAME) {			
			matToChangeStadion.SetTexture("_Alpha", texture);			
			Debug.Log("background stadion atlas alpha texture changed.");					
		}
	}
	
	public void TextureLoadingFailed(string fileName)
	{
		Debug.LogError("LusterManager: can't load texture " + fileName);
	}
	#endregion
	
    void Awake()
    {
    }

    public void LevelStart()
    {
        ShowLevel();   
    }
    public void LevelEnd()
    {
    }
    public void PlayerDeath()
    {
    }

    public void PlayerFinish()
    {
    }

    public void PlayerDeathStart()
    {
    }

    private void NormalizeAll()
    {
        // Hides the current titles and cancels any pending hint display.
        TittleManager.Instance.ForceHide();
        needHints = false;
    }

    private void ShowLevel()
    {
        if (LevelController.IsMission)
        {
            int levelIndex = -1;
            int stageIndex = -1;
            LevelController.GetLevelPackLevel(out levelIndex, out stageIndex);


            if (levelIndex >= 0 && stageIndex >= 0)
            {
                TittleInfo[] infoText = new TittleInfo[1];
                // The stage index is shown one-based and the level index as is, so level 2, stage
                // 0 gives "Level 2-1".
                infoText[0] = new TittleInfo("Level " + levelIndex + "-" + (stageIndex+1).ToString(), 0.0f, 2.0f);
                TittleManager.Instance.ShowText(infoText, TittlePos.Center);

                // Arms the delayed hints; ShowLevelsHints counts timeHints up from zero each
                // frame.
                needHints = true;
                timeHints = 0;
            }
        }
    }

    private void ShowLevelsHints()
    {
        if (needHints)
        {
            timeHints += Time.deltaTime;
            // Once the delay passes, the flag is cleared first so the hints show only once. The
            // indices are read again instead of reusing those from ShowLevel.
            if (timeHints >= HINTS_DELAY)
            {
                {
                    needHints = false;

                    int levelIndex = -1;
                    int stageIndex = -1;
                    LevelController.GetLevelPackLevel(out levelIndex, out stageIndex);

                    
                    if (levelIndex >= 0 && stageIndex >= 0)
                    {
                        TittleManager.Instance.ShowText(HintsStorage.GetTittles(levelIndex, stageIndex), TittlePos.LeftTop);
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        ShowLevelsHints();
    }
}
