/*
 * Drives the level-select screen: it keeps the selected level, fills the info panel for it, and
 * shows or hides the panel, the close button and the network buttons. Awake publishes the instance
 * before Start runs. Start registers with NoConnectMenu, reads the last played level to place the
 * shine marker, and flattens every level's three missions into one array. Buttons set currentLevel
 * and then call ShowInfo, where 0 means the endless level and n means Levels[n - 1]. InternetBtn
 * needs at least three entries: the first two serve the offline case and the third the online
 * case.
 */
using UnityEngine;

public class LevelControl : MonoBehaviour
{		
		private const string STARJIN_SPRITE = "star_jin";
		
		private const string STARYIN_SPRITE = "star_yin";
		
		private const string STARTONG_SPRITE = "star_tong";
	
		public static LevelControl Instance {
        get; private set;
		}
		
		public LevelControlCloseBtn closeButton;
		
		public exSpriteFont loadingText;
		
		/// <summary>
		/// Level entries in display order. Entry i is level number i + 1 and must carry a
		/// LevelStruct with at least three missions.
		/// </summary>
		public LevelSelected[] Levels;
		
		/// <summary>
		/// 0 selects the endless level, and any other value n selects Levels[n - 1].
		/// </summary>
		public int currentLevel;
	
	
		public static bool isParctice;
		//判断从链接界面过来的
		public static bool fromConnect = false;
	
 		public GameObject Shine;
		
		public LevelIntroInterpolator levelInter;
		
		public exSpriteFont titleId;
		
		public exSpriteFont titleName;
		
		public exSpriteFont[] missions;
		
		public exSprite[] stars;
		
		public exSprite levelPic;
		
		public GameObject survival;
		
		public exSpriteFont highscore;

        public LBButton[] InternetBtn;
		
		
		/// <summary>
		/// Last played level read from PlayerPrefs, or -1 when none was stored.
		/// </summary>
		private int playinglevel = -1;
		
		private string[] MissionsArray;

        public exSpriteFont caution;
	
        void Awake()
        {
            Instance = this;
		}
	
		void Start () {
            NoConnectMenu.instance.YMLevelControl = this;
			playinglevel = PlayerPrefsWrapper.GetInt("playinglevel", -1);
			
			SetShinePosition();
			
			// The missions of Levels[i] fill slots i*3 to i*3+2; for example, the third mission of
			// Levels[1] sits at index 5.
			MissionsArray = new string[Levels.Length * 3];
			for (int i = 0; i < Levels.Length; i++) {
				for (int j = 0; j < 3; j++)
					MissionsArray[i * 3 + j] = Levels[i].GetComponent<LevelStruct>().Missions[j];
			}
			
		}
	
		// Update is called once per frame
		void Update () {
	
		}
	
		private void SetShinePosition()
		{
			Vector3 pos = Shine.transform.localPosition;
			
			// 0 or Levels.Length puts the shine on the endless entry and -1 puts it on the first
			// level. Any other value uses Levels[playinglevel] directly, so 3 marks the fourth
			// entry.
			if (playinglevel == Levels.Length || playinglevel == 0) {
				pos.x = survival.transform.localPosition.x;
				pos.y = survival.transform.localPosition.y;
			}
			else if (playinglevel == -1) {
				pos.x = Levels[0].gameObject.transform.localPosition.x;
				pos.y = Levels[0].gameObject.transform.localPosition.y;
			}
			else
			{
				pos.x = Levels[playinglevel].gameObject.transform.localPosition.x;
				pos.y = Levels[playinglevel].gameObject.transform.localPosition.y;
			}
			
			Shine.transform.localPosition = pos;
		}
		
		public void ShowInfo()
		{
			
		    if(currentLevel !=0)
			{
				titleId.text = "第 " + Levels[currentLevel-1].gameObject.GetComponent<LevelStruct>().Id.ToString() +" 关";
				titleName.text = Levels[currentLevel-1].gameObject.GetComponent<LevelStruct>().Name.ToString();
				// The stored star count picks one sprite for every earned star: 3 uses
				// STARJIN_SPRITE, 2 uses STARYIN_SPRITE and 1 uses STARTONG_SPRITE. Stars beyond
				// the count are hidden.
				int starts = PlayerPrefsWrapper.GetInt("levelstars"+currentLevel, 0);
				for (int i = 0; i < 3; i++)
				{
					missions[i].text = Levels[currentLevel-1].gameObject.GetComponent<LevelStruct>().Missions[i];
					if (i < starts) {
						exSprite sprite = stars[i];
						if (starts == 3) {
							stars[i].SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(STARJIN_SPRITE));
						}else if (starts == 2) {
							stars[i].SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(STARYIN_SPRITE));
						}else
							stars[i].SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(STARTONG_SPRITE));
						stars[i].enabled = true;
					}else
					{
						stars[i].enabled = false;
					}
				}
				highscore.text = "";
			}else
			{
				titleId.text = "无尽关卡";
				titleName.text = survival.GetComponent<LevelStruct>().Name.ToString();
				for (int i = 0; i < 3; i++)
				{
					missions[i].text = survival.GetComponent<LevelStruct>().Missions[i];
                    stars[i].enabled = false;
				}
				// The endless level has no stars and instead shows LevelLoader's stored progress
				// for it with a unit suffix.
				highscore.text = LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0).ToString() +" 米";
			}	
			
			// The picture is looked up by a name built from currentLevel, so the atlas needs one
			// entry per value, including 0.
			levelPic.SetSprite(levelPic.atlas, levelPic.atlas.GetIndexByName("levelpic"+currentLevel));
			
			// ShowInfo moves LevelPixel to z -5.5, and HideInfo returns it to -0.5.
			Vector3 pos = LevelPixel.Instance.transform.position;
			pos.z = -5.5f;
			LevelPixel.Instance.transform.position = pos;
			LevelPixel.Instance.Show();
			
			closeButton.Show();
	
            ShowInternetButtons();           

			
			levelInter.Show();
		}
		
		public void HideInfo()
		{
			levelInter.Hide();
			closeButton.Hide();
			
			Vector3 pos = LevelPixel.Instance.transform.position;
			pos.z = -0.5f;
			LevelPixel.Instance.transform.position = pos;
			LevelPixel.Instance.Hide();

            HideInternetButton();
		}

		public void BeginLoading()
		{
            // Hides all network buttons and the close button while the level loads, and shows the
            // loading text.
            foreach (LBButton LB in InternetBtn)
            {
                LB.Hide();
            }
			closeButton.Hide();
			loadingText.GetComponent<exSpriteFont>().enabled = true;
		}
		
        public void ShowInternetButtons()
        {
            // Online shows only the third button and hides the caution text. Offline shows the
            // first two buttons and the caution text.
            if (Connect.instance.HasInternet)
            {
                InternetBtn[0].Hide();
                InternetBtn[1].Hide();
                InternetBtn[2].Show();
                caution.enabled = false;
            }
            else
            {
                InternetBtn[0].Show();
                InternetBtn[1].Show();
                InternetBtn[2].Hide();
                caution.enabled = true;
            }
            
        }

        public void RefreshInternet(bool HasInternet)
        {
            // The layout changes only when at least one button component is still enabled. Unlike
            // ShowInternetButtons, this method leaves the caution text as it is.
            bool isNotLoading = false;
            foreach (LBButton LB in InternetBtn)
            {
                if ( LB.enabled ) isNotLoading = true;
            }
            if (isNotLoading) {
                if (HasInternet)
                {
                    InternetBtn[0].Hide();
                    InternetBtn[1].Hide();
                    InternetBtn[2].Show();
                }
                else
                {
                    InternetBtn[0].Show();
                    InternetBtn[1].Show();
                    InternetBtn[2].Hide();
                }
            }
        }
        
        public void HideInternetButton()
        {
            foreach ( LBButton LB in InternetBtn)
            {
                LB.Hide();      
            }
            
        }
		
		public string GetCurrentMission(int missionIndex)
		{
			// Meant for currentLevel 1 to Levels.Length and missionIndex 0 to 2; for example,
			// level 2 with mission 1 reads slot 4. The endless level, 0, has no entry here.
			return MissionsArray[(currentLevel -1)*3 + missionIndex];
		}
		
		public enum LevelState
        {
            BeforePlay,
            AfterPlay,
            CurrentPlay,
        }
}
