/*
 * Builds the running level one scene at a time and runs per-level tutorial pauses and a high-score
 * statue. Each UpdateScene spawns a scene once Edge reaches nextSceneX. It fills links with
 * weighted candidates from the scenesInfos table, which ComputeScenesInfosTable keys by sheep
 * line, pursuit, day/night and background. It picks one of them and lets AddObjects place it and
 * return the next start x. At distance checkpoints it rerolls which scene groups are allowed, the
 * squeeze and the ground priority multiplier. UnitySceneLoaded must run before LevelStart, because
 * only it allocates groupsEnabled and links.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public sealed class LevelGenerator : BaseSceneGenerator, IBackgroundListener
{
	/// <summary>
	/// statueLockDist is the least run distance for the NextNode pause in UpdateScene. The left and
	/// right values make a window around statueM: with statueM 1000 it spans 985 to 1015.
	/// </summary>
	const float statueLockDist = 30f;
	const float statueLockRight = 15f;
	const float statueLockLeft = -15f;
	
	[SerializeField]
	public bool createBotsOnStart;
	
	/// <summary>
	/// Each entry is read as x = start player x, y = end player x, z = extra gap added before the
	/// next scene; spacesIndex only moves forward within a level and is reset in LevelStart.
	/// </summary>
	[SerializeField] private Vector3[] spaces;
	private int spacesIndex = 0;
	
	private SceneInfo[] scenes;
	private SceneInfo[] scenesPursuit;
	private SceneInfo[] scenesSheep;
	private SceneInfo[] scenesSheepPursuit;
	private List< List< List< Dictionary< BackgroundType, List< SceneInfo > > > > > scenesInfos;
	
	/// <summary>
	/// Weighted candidate pool: a scene with priority p is added p times, so a uniform pick favours
	/// it p-fold; null before UnitySceneLoaded and after unload, which makes UpdateScene return
	/// early.
	/// </summary>
	private List<SceneInfo> links;
	
	/// <summary>
	/// Recomputed every UpdateScene from the cloak and rider state; SpawnRandomScene clears it for
	/// the rest of that spawn when the sheep line yields nothing.
	/// </summary>
	private bool isSheepLine = false;
	
	/// <summary>
	/// Keeps the statue to one creation per level; reset in LevelStart.
	/// </summary>
	private bool statueCreated = false;
	
	/// <summary>
	/// Passed to AddObjects and GetBounds; rerolled in 0..0.5 at each checkpoint and reset to 0 in
	/// LevelStart.
	/// </summary>
	private float squeezeOfScene = 0f;
	/// <summary>
	/// Indexed by (int)SceneInfo.ListType with four slots; slot 0 is set true in LevelStart, and
	/// slots 1 to 3 are rolled against the barrier, roper and power chances.
	/// </summary>
	private bool[] groupsEnabled;
	
	#region Hard level management
	/// <summary>
	/// First checkpoint is a random int in [HardRangeStartMin, HardRangeStartMax]; the +1 in the
	/// Range calls offsets the exclusive int maximum. Later checkpoints add a value in
	/// [HardRangeMin, HardRangeMax], e.g. 650 then 650+900 = 1550.
	/// </summary>
	[SerializeField] [HideInInspector] private int hardRangeStartMin = 600;
	[SerializeField] [HideInInspector] private int hardRangeStartMax = 700;
	[SerializeField] [HideInInspector] private int hardRangeMin = 800;
	[SerializeField] [HideInInspector] private int hardRangeMax = 1200;
	/// <summary>
	/// Each chance is compared as Random.Range(0,1) &lt;= chance, so 0.30 enables its group at
	/// about three checkpoints in ten.
	/// </summary>
	[SerializeField] [HideInInspector] private float hardBarrierChance = 0.30f;
	[SerializeField] [HideInInspector] private float hardRoperChance = 0.30f;
	[SerializeField] [HideInInspector] private float hardPowerChance = 0.30f;
	/// <summary>
	/// While any group 1 to 3 is enabled, GROUND priorities are multiplied by this value: priority
	/// 3 gives RoundToInt(1.5) = 2, and priority 1 gives 0, which is raised to 1.
	/// </summary>
	[SerializeField] [HideInInspector] private float hardDefaultPriority = 0.50f;
	/// <summary>
	/// _hardNextMeters is the run distance of the next checkpoint; _hardDefPriority is the
	/// multiplier in force, 1 when no extra group is on.
	/// </summary>
	private int _hardNextMeters = 0;
	private float _hardDefPriority = 1f;
	
	public int HardRangeStartMin { get { return hardRangeStartMin; } set { hardRangeStartMin = value; } }
	public int HardRangeStartMax { get { return hardRangeStartMax; } set { hardRangeStartMax = value; } }
	
	public int HardRangeMin { get { return hardRangeMin; } set { hardRangeMin = value; } }
	public int HardRangeMax { get { return hardRangeMax; } set { hardRangeMax = value; } }
	
	public float HardBarrierChance { get { return hardBarrierChance; } set { hardBarrierChance = value; } }
	public float HardRoperChance { get { return hardRoperChance; } set { hardRoperChance = value; } }
	public float HardPowerChance { get { return hardPowerChance; } set { hardPowerChance = value; } }
	
	public float HardDefaultPriority { get { return hardDefaultPriority; } set { hardDefaultPriority = value; } }
	#endregion
	
	/// <summary>
	/// Reports 0 while scenes is null.
	/// </summary>
	public int ScenesCount
	{
		get
		{
			return scenes != null ? scenes.Length : 0;
		}
	}

	/// <summary>
	/// Returns null for any index outside 0..ScenesCount-1 instead of throwing.
	/// </summary>
	public SceneInfo GetScene( int index )
	{
		return index > -1 && index < ScenesCount ? scenes[ index ] : null;
	}

	/// <summary>
	/// Resolved through LevelController on every access; null when there is no controller.
	/// </summary>
	public static LevelGenerator Instance
	{
		get
		{
			return LevelController.Instance != null ? LevelController.Instance.SurvivalGenerator : null;
		}
	}

	#region Difficult levels emulators
	/// <summary>
	/// Always reports no difficult levels, and GetDifficultLevel always returns null.
	/// </summary>
	public int DifficultLevelsCount
	{ 
		get { return 0; } 
	}
	
	public DifficultLevel GetDifficultLevel( int index )
	{
		return null;
	}
	
	
	/// <summary>
	/// World x where the next scene starts; a spawn happens when Edge &gt;= nextSceneX. Set to 35
	/// on load, 35 + offset on LevelStart, and to Edge on pool clear or when no scene is found.
	/// </summary>
	private float nextSceneX = 20;
	
	/// <summary>
	/// Cursor into the scripted scene sequences of levels 1 and 5; reset to 0 in LevelStart.
	/// </summary>
	public int SceneIndex = 0;

	/// <summary>
	/// When true, the general search adds no scenes, and a STADION background sets isFinish in
	/// UpdateScene.
	/// </summary>
	public bool isBack = false;

	public float TempX;

	/// <summary>
	/// Filters a flat array with every test applied here, including background mask and day/night,
	/// then appends each passing scene priority times to links.
	/// </summary>
	private void FindSuitableScenes( SceneInfo[] array, float v, float meters , bool isDay )
	{
		if( array != null )
		{
			BackgroundType BGtype = BackgroundController.Instance.CurrentBG;
			
			// Meters run since the last background Initilized event, checked against each scene's
			// LocalMeters window.
			float localRun = GameInfo.GetInstance().GetRun() - localRunStart;
			
			for( int i = 0; i < array.Length; i ++ )
			{
				SceneInfo it = array[ i ];
				
				// The array is sorted by SolrizoSpeed, so once one entry is too fast every later
				// entry is too, and the loop can stop.
				if( it.SolrizoSpeed > v ) break;
				
				if( !groupsEnabled[ (int)it.ListType ] ) continue;
				if( it.SolrizoSpeed > v ) continue;
				if( it.SolrizoSpeed2 < v ) continue;
				
				if( meters < it.CreateFromDistance ) continue;
				// BGType is a flag mask: the scene passes only if it has every bit of the current
				// background.
				if( ( it.BGType & BGtype ) != BGtype ) continue;
				if( isDay && !it.AvailableAtDay ) continue;
				if( !isDay && !it.AvailableAtNight ) continue;
				if( it.LocalMetersMin > localRun ) continue;
				// An upper bound applies only when LocalMetersMax exceeds LocalMetersMin; e.g. min
				// 0 max 0 leaves the window open-ended.
				if( it.LocalMetersMax > it.LocalMetersMin && it.LocalMetersMax < localRun ) continue;
				if( it.ListType == SceneInfo.SceneListType.POWER && GameInfo.GetInstance().Player is PlayerBullRider ) continue;
				
				int priority = it.ListType == SceneInfo.SceneListType.GROUND
					? Mathf.Max( 1, Mathf.RoundToInt( (float)it.Priority * _hardDefPriority ) )
					: it.Priority;
				
				for( int j = 0; j < priority; ++j )
				{
					links.Add( it );
				}
			}
		}
	}
	
	/// <summary>
	/// Tutorial step counter. An UpdateScene trigger fires on one exact value and sets the next;
	/// RevertTutorial increments it. Level 1 runs 1 -&gt; 2 (pause) -&gt; 3 -&gt; 4 (resume) -&gt;
	/// 5 ...
	/// </summary>
	public int PauseCount = 1;
	/// <summary>
	/// Levels 1 and 5 add one scripted scene per call from the [0][0][0] list of the current
	/// background, whatever isDay is. Levels 2 and 3 add entry 25 while PauseCount &lt; 4;
	/// everything else uses the general weighted search.
	/// </summary>
	private void FindSuitableScenes( float v, float meters , bool isDay )
	{
		// Entries are indices into the speed-sorted list; 999 ends a sequence. SceneIndex stops on
		// it, so level 1 then adds nothing, while level 5 falls through to the later branches.
		int[] randomArr = {9 , 20, 70 ,  20, 49 , 20, 9 ,9, 70 ,70 , 49 , 49 , 999};
		int[] randomArr5 = {45 , 88, 95 , 288, 289 , 189 , 115,121, 999};
		
		BackgroundType BGtype = BackgroundController.Instance.CurrentBG;
			
		float localRun = GameInfo.GetInstance().GetRun() - localRunStart;
		
		bool playerS = GameInfo.GetInstance().Player is PlayerBullRider;
		
		if (currentLevel == 1) {
			
			List<SceneInfo> array1 = scenesInfos[0][0][0][BGtype];
			
			if (randomArr[SceneIndex] != 999)
			{
				links.Add(array1[randomArr[SceneIndex]]);
				SceneIndex++;
			}

		}
		else if(currentLevel == 5 && randomArr5[SceneIndex] != 999)
		{
			List<SceneInfo> array6 = scenesInfos[0][0][0][BGtype];
			links.Add(array6[randomArr5[SceneIndex]]);
			SceneIndex++;
		}
		else if(currentLevel == 2 && PauseCount < 4)
		{
			List<SceneInfo> array2 = scenesInfos[0][0][0][BGtype];
			
			links.Add(array2[25]);
			
		}
		else if(currentLevel == 3 && PauseCount < 4)
		{
			
			List<SceneInfo> array2 = scenesInfos[0][0][0][BGtype];
			
			links.Add(array2[25]);
			
		}
		else{

		// The table already separates day/night and background, so those tests from the array
		// overload are not repeated.
		List<SceneInfo> array = scenesInfos[ isSheepLine ? 1 : 0 ][ PursuitController.Enabled ? 1 : 0 ][ isDay ? 0 : 1 ][ BGtype ];

		for( int i = 0; i < array.Count; i ++ )
		{
			SceneInfo it = array[ i ];
			
			if( it.SolrizoSpeed > v ) break;
			
			if( !groupsEnabled[ (int)it.ListType ] ) continue;
			if( it.SolrizoSpeed > v ) continue;
			if( it.SolrizoSpeed2 < v ) continue;
			
			if( meters < it.CreateFromDistance ) continue;
			if( it.LocalMetersMin > localRun ) continue;
			if( it.LocalMetersMax > it.LocalMetersMin && it.LocalMetersMax < localRun ) continue;
			if( it.ListType == SceneInfo.SceneListType.POWER && playerS ) continue;
			
			int priority = it.ListType == SceneInfo.SceneListType.GROUND
				? Mathf.Max( 1, Mathf.RoundToInt( (float)it.Priority * _hardDefPriority ) )
				: it.Priority;
			
			for( int j = 0; j < priority; ++j )
			{
				// With isBack set nothing is added, so links stays empty and SpawnRandomScene
				// moves nextSceneX to Edge.
				if(!isBack)
				{
					links.Add( it );
				}
			}
		}
	}
	}
	
	/// <summary>
	/// Scales VelocityCoef by 100 so it is compared to the scenes' speed fields on that scale: a
	/// coef of 0.75 selects scenes with SolrizoSpeed &lt;= 75 &lt;= SolrizoSpeed2.
	/// </summary>
	private void SpawnRandomScene()
	{
		float v = PlayerVelocityInfo.Instance.VelocityCoef * 100f;

		links.Clear();
		
		float m = GameInfo.GetInstance().GetRun();
		bool isDay = LusterManager.Insatnce.isDay();

		FindSuitableScenes( v, m , isDay );  // ищем подходящую сцену

		// If the sheep line finds nothing, the search is run again on the normal line, and a scene
		// it finds is spawned.
		if( isSheepLine && links.Count == 0 )
		{
			isSheepLine = false;
			FindSuitableScenes( v, m , isDay );
		}
		if( links.Count > 0 )
		{
			// Random.Range with ints excludes the maximum, so every slot of links, duplicates
			// included, is equally likely.
			SceneInfo si = links[ UnityEngine.Random.Range( 0, links.Count ) ];  // случайно выбираем сцену из найденных
			
			if( si != null )
			{
				// A sheep-line scene starts 3 units further on; when the fallback has cleared
				// isSheepLine, no gap is added.
				float addx = isSheepLine ? 3f : 0f;
				
				float offset2 = si.RealSize.x;
				
				// Skips gap entries whose end y is already behind the player. If the player is
				// then inside the current entry's start x, its z is added: with (100, 200, 5) and
				// the player at 150, 5 is added, and at 250 the index moves past it.
				if( spaces != null && spacesIndex < spaces.Length )
				{
					float playerX = GameInfo.GetInstance().Player.PlayTransform.position.x;
					
					while( spacesIndex < spaces.Length && playerX > spaces[ spacesIndex ].y )
					{
						spacesIndex ++;
					}
					
					if( spacesIndex < spaces.Length )
					{
						if( playerX >= spaces[spacesIndex].x )
						{
							addx += spaces[ spacesIndex ].z;
						}
					}
				}
				
				nextSceneX += addx;

				#region SPAWN SCENE
				{
					// AddObjects returns the x where the placed scene ends, which becomes the
					// start of the next one; LevelGeneratorStats records start, end and name.
					float result = AddObjects( si, nextSceneX, squeezeOfScene );
					
					Vector2 bounds = GetBounds( si, nextSceneX, squeezeOfScene );
					
					LevelGeneratorStats.AddScene( nextSceneX, result, si.name );
					
					nextSceneX = result;
				}
				#endregion
			}
		}
		else
		{
			// With no candidate, setting nextSceneX to Edge keeps Edge >= nextSceneX true, so the
			// next UpdateScene tries again.
			nextSceneX = Edge;
		}
	}
	#endregion
	
	/// <summary>
	/// True when the raw velocity coef lies inside the scene's [SolrizoSpeed, SolrizoSpeed2]
	/// window.
	/// </summary>
	private bool CanCreateScene( SceneInfo si )
	{
		float pv = PlayerVelocityInfo.Instance.VelocityCoef;
		return si.SolrizoSpeed <= pv && si.SolrizoSpeed2 >= pv;
	}
	
	/// <summary>
	/// Looks 35 m ahead: with statueM 1000 and multiplier 1, it is true for runs 950 to 980.
	/// UpdateScene stores the result in privateLock.
	/// </summary>
	private bool StatueDist()
	{
		float m = GameInfo.GetInstance().GetRun() + 35f;
		
		return m >= statueM_Left / MultiplierManager.LocalMultiplier && m <= statueM_Right / MultiplierManager.LocalMultiplier;
	}
	
	/// <summary>
	/// Statue distance, divided by MultiplierManager.LocalMultiplier wherever it is compared.
	/// LevelStart sets it from survival progress on level 0 and to 0 elsewhere, and 0 fails the
	/// statueM &gt; 1f test so no statue is made.
	/// </summary>
	private float statueM = 1000f;
	private float statueM_Left;
	private float statueM_Right;

	/// <summary>
	/// Held from statue creation until the player reaches it, then used once for JumpedStatue and
	/// cleared.
	/// </summary>
	Cmp_StatueSounds statueSounds;
	
	/// <summary>
	/// Set once a STADION background appears while isBack is true; reset in LevelStart.
	/// </summary>
	public bool isFinish = false;
	
	#region ClearObjectsPool
	/// <summary>
	/// Moves the next spawn to the current Edge only when a player exists.
	/// </summary>
	public override void ClearObjectsPool()
	{
		base.ClearObjectsPool();
		
		if( GameInfo.GetInstance().Player != null )
		{
			nextSceneX = Edge;
		}
	}
	#endregion
	
	/// <summary>
	/// Found by clone name in the level-4 branch of UpdateScene and stay null until then.
	/// </summary>
	private UnityEngine.GameObject GoBull = null;
	private UnityEngine.GameObject ExtraLife = null;
	private UnityEngine.GameObject StartBonus = null;
	
	/// <summary>
	/// Run distance of the next scripted pause, read from PlayerPrefs key "PauseNode" + PauseCount;
	/// 999 means no further pause.
	/// </summary>
	public int NextNode = 0;
	
	public bool isTutorial = false;
	
	public GameObject TutorialPanel = null;
	
	public GameObject TutorialText = null;
	public GameObject TutorialText1 = null;
	
	/// <summary>
	/// LevelStart resets isAdditionalLife to false before reading it, so level 4 always starts at
	/// ShopStep 2.
	/// </summary>
	public bool isAdditionalLife = false;
	public bool isAdditionalBull = false;
	public int BullLevel = 0;
	/// <summary>
	/// Taken from LevelControl in LevelStart; level 0 gets the statue and no tutorial pauses,
	/// because NextNode is 999 there.
	/// </summary>
	public int currentLevel;
	/// <summary>
	/// In the level-4 flow, 2 shows the ButtonLeft step, 1 the ButtonRight step, and 0 means the
	/// shop steps are over.
	/// </summary>
	public int ShopStep = 0;
	/// <summary>
	/// While true, the per-level triggers in UpdateScene are skipped, and a due level-4 pause
	/// clears NextNode to 999 instead of pausing.
	/// </summary>
	public bool isOnBull = false;
	public GameObject Tutorial2_1 = null;
	public GameObject Tutorial1_1 = null;
	public GameObject Tutorial1_1_1 = null;
	public GameObject Tutorial1_2 = null;
	public GameObject Tutorial1_3 = null;
	public GameObject Tutorial5_1 = null;
	public Transform TutorialPic = null;
	public GameObject ButtonMid = null;
	
	
	/// <summary>
	/// Dismisses the current pause. Levels 1, 2, 3 and 5 return inside their branch. Level 1 at
	/// PauseCount 2 only swaps to the second picture and stays paused; later calls park the panel
	/// at y 100, resume time and advance PauseCount. Level 4 steps through ShopStep and then loads
	/// the next NextNode. Only level 4 and other levels reach the final block, which closes the
	/// panel again when past 25 m.
	/// </summary>
	public void RevertTutorial()
	{
		isTutorial = false;
		if(currentLevel == 1 && PauseCount == 2)
		{
			isTutorial = true;
			// y 100 is the parked position used throughout for closed panels and pictures, and y 0
			// is the shown position.
			TutorialPic.localPosition = new Vector3(0,100,1);
			TutorialPic = Tutorial1_1_1.transform;
			TutorialPic.localPosition = new Vector3(0,0,1);
			Debug.Log("Revert");
			PauseCount++;
			
			TutorialText.GetComponent<exSpriteFont>().text = "轻击屏幕跨越障碍";
			TutorialText1.GetComponent<exSpriteFont>().text = string.Empty;
			return;
		}
		else if(currentLevel == 1 || currentLevel == 2  || currentLevel == 3 || currentLevel == 5)
		{
			TutorialPic.localPosition = new Vector3(0,100,1);
			TutorialText.transform.localPosition = new Vector3(0,0,-0.4f);
			Debug.Log("Revert");
			PauseCount++;
								
			Time.timeScale = 1.0f;
			TutorialPanel.transform.localPosition = new Vector3(0,100,1);			
			TutorialText.GetComponent<exSpriteFont>().text = string.Empty;
			TutorialText1.GetComponent<exSpriteFont>().text = string.Empty;	
			return;
		}
		else if(currentLevel == 4 && NextNode != 999)
		{
			UnityEngine.Debug.Log("DBGLevel04");
			if (ShopStep == 2) {
				
				// Applies the free extra life from the ShopStep 2 page, then either ends the shop
				// if the player is on the bull or moves on to the quick start page.
				FM2_BonusLife.instance.Execute();
				if (ExtraLife != null) {
					ExtraLife.SetActiveRecursively(false);
				}
				if (isOnBull) {
					ShopStep = 0;
					TutorialPanel.transform.localPosition = new Vector3(0,100,1);
					Debug.Log("Revert");
					Time.timeScale = 1.0f;
					InGamePauseButton.GetInstance().Show();
					PauseCount++;
					NextNode = PlayerPrefsWrapper.GetInt("PauseNode" + PauseCount.ToString(), 0);
					
				}else
				{
					ShopStep = 1;
					GoBull.SetActiveRecursively(true);
					if (StartBonus != null) {
						StartBonus.transform.localPosition = new Vector3(-3.488f,12.5f,0.5f);
					}
					TutorialText.GetComponent<exSpriteFont>().text = "游戏开始时点击屏幕右侧飞牛";
					TutorialText1.GetComponent<exSpriteFont>().text = "可以使用联邦快递技能飞行一段路程(本次免费)";
					ButtonRight.Instance.Show();
				}			
			}else
			{
				GoBull.SetActiveRecursively(false);
				ShopStep = 0;
				TutorialPanel.transform.localPosition = new Vector3(0,100,1);
				Debug.Log("Revert");
				Time.timeScale = 1.0f;
				InGamePauseButton.GetInstance().Show();
				PauseCount++;
				NextNode = PlayerPrefsWrapper.GetInt("PauseNode" + PauseCount.ToString(), 0);
			}
			
		}
		if(GameInfo.GetInstance().GetRun()>25 && NextNode != 999)
		{
			TutorialPanel.transform.localPosition = new Vector3(0,100,1);
			Debug.Log("Revert");
			Time.timeScale = 1.0f;
			InGamePauseButton.GetInstance().Show();
			PauseCount++;
			NextNode = PlayerPrefsWrapper.GetInt("PauseNode" + PauseCount.ToString(), 0);
			if(GameInfo.GetInstance().GetRun() < 85 && currentLevel == 1)
			{
				Cmp_PlayerControl.instance.SetJump();
			}
			if(NextNode != 999)
			{
				isTutorial = true;
			}
		}
	}
	
	#region Update
	/// <summary>
	/// Sets privateLock before base.UpdateScene so the base uses this frame's value. It then runs
	/// the delayed menu, tutorial triggers, level-4 shop, checkpoint rolls, at most one spawn, and
	/// the statue.
	/// </summary>
	public override void UpdateScene()
	{
		privateLock = StatueDist();

		base.UpdateScene();
		
		if (isBack) {
			if (isFinish) {

			}
			else if(BackgroundController.Instance.CurrentBG == BackgroundType.STADION)
			{
				isFinish = true;
			}
		}
		// Counts down with scaled Time.deltaTime, so the delay stops while a tutorial has
		// timeScale at 0.
		if (needShowMenuGameOver) {
			needShowMenuGameOverTime -= Time.deltaTime;
			if (needShowMenuGameOverTime <= 0f) {
				needShowMenuGameOver = false;
				ShowMenu();
			}
		}
		
		if(currentLevel != 0 && !isOnBull)
		{
				if(currentLevel == 1)
				{
					// Each trigger needs one exact PauseCount value and sets it to the next, so it
					// fires once even if the distance test stays true.
					if(GameInfo.GetInstance().GetRun() > 28.5f && PauseCount == 1)
					{
						isTutorial = true;
						PauseCount = 2;
						Time.timeScale = 0f;
						Tutorial1_1.transform.localPosition = new Vector3(0,0,1);
						TutorialPic = Tutorial1_1.transform;
						TutorialPanel.transform.localPosition = new Vector3(0,0,1);
						TutorialText.GetComponent<exSpriteFont>().text = "注意前方障碍";
						TutorialText1.GetComponent<exSpriteFont>().text = string.Empty;
					}
					if(GameInfo.GetInstance().GetRun() > 78 && PauseCount == 4)
					{
						isTutorial = true;
						PauseCount = 5;
						Time.timeScale = 0f;
						Tutorial1_2.transform.localPosition = new Vector3(0,0,1);
						TutorialPic = Tutorial1_2.transform;
						TutorialText.transform.localPosition = new Vector3(7.0f,0,-0.4f);
						TutorialPanel.transform.localPosition = new Vector3(0,0,1);
						TutorialText1.GetComponent<exSpriteFont>().text = string.Empty;
						TutorialText.GetComponent<exSpriteFont>().text = "长按屏幕可以进行滑翔";
					}
					if(GameInfo.GetInstance().GetRun() > 156 && PauseCount == 6)
					{
						isTutorial = true;
						PauseCount = 7;
						Time.timeScale = 0f;
						Tutorial1_3.transform.localPosition = new Vector3(0,0,1);
						TutorialPic = Tutorial1_3.transform;
						TutorialText.transform.localPosition = new Vector3(4.3f,-1f,-0.4f);
						TutorialPanel.transform.localPosition = new Vector3(0,0,1);
						TutorialText1.GetComponent<exSpriteFont>().text = string.Empty;
						TutorialText.GetComponent<exSpriteFont>().text = "踩到运动员头上完成连击";
					}
					
				}
				if(currentLevel == 2)
				{
					if(GameInfo.GetInstance().GetRun() > 35f && PauseCount == 1)
					{
						isTutorial = true;
						PauseCount = 2;
						Time.timeScale = 0f;
						Tutorial2_1.transform.localPosition = new Vector3(0,0,1);
						TutorialPic = Tutorial2_1.transform;
						TutorialPanel.transform.localPosition = new Vector3(0,0,1);
						TutorialText.GetComponent<exSpriteFont>().text = "当赫尔墨斯飞到最低点时";
						TutorialText1.GetComponent<exSpriteFont>().text = "长按屏幕跳跃抓住他";
					}
					// Level 2 waits at PauseCount 3 for the player to rise above y 13. It then
					// closes the panel without pausing, and at PauseCount 4 it pauses again once
					// the player falls below y 3.
					if(PauseCount == 3)
					{
						if(GameInfo.GetInstance().Player.transform.position.y > 13f )
						{
							Debug.Log("Catch");
							PauseCount = 4;
							TutorialPanel.transform.localPosition = new Vector3(0,100,1);
							TutorialText.GetComponent<exSpriteFont>().text = string.Empty;
							TutorialText1.GetComponent<exSpriteFont>().text = string.Empty;
						}
					}
					if(PauseCount == 4)
					{
						if(GameInfo.GetInstance().Player.transform.position.y <3f)
						{
							isTutorial = true;
							PauseCount = 5;
							
							Time.timeScale = 0f;
							
							TutorialPanel.transform.localPosition = new Vector3(0,0,1);
							
							TutorialText.GetComponent<exSpriteFont>().text = "你可以在本场景获得大量金币";
							TutorialText1.GetComponent<exSpriteFont>().text = "如果从裂缝掉下将返回古竞技场场景";
						}
					}
				}
				if (currentLevel == 3) {
				if(GameInfo.GetInstance().GetRun() > 35f && PauseCount == 1)
					{
						isTutorial = true;
						PauseCount = 2;
						Time.timeScale = 0f;
						Tutorial2_1.transform.localPosition = new Vector3(0,0,1);
						TutorialPic = Tutorial2_1.transform;
						TutorialPanel.transform.localPosition = new Vector3(0,0,1);
						TutorialText.GetComponent<exSpriteFont>().text = "当赫尔墨斯飞到最低点时";
						TutorialText1.GetComponent<exSpriteFont>().text = "长按屏幕跳跃抓住他";
					}
					if(PauseCount == 3)
					{
						if(GameInfo.GetInstance().Player.transform.position.y > 13f )
						{
							Debug.Log("Catch");
							PauseCount = 4;
							TutorialPanel.transform.localPosition = new Vector3(0,100,1);
							TutorialText.GetComponent<exSpriteFont>().text = string.Empty;
							TutorialText1.GetComponent<exSpriteFont>().text = string.Empty;
						}
					}
					if(PauseCount == 4)
					{
						if(GameInfo.GetInstance().Player.transform.position.y <3f)
						{
							isTutorial = true;
							PauseCount = 5;
							
							Time.timeScale = 0f;
							
							TutorialPanel.transform.localPosition = new Vector3(0,0,1);
							
							TutorialText.GetComponent<exSpriteFont>().text = "在地狱里小心会有僵尸追在你身后";
							TutorialText1.GetComponent<exSpriteFont>().text = " 不要被僵尸追赶上 被僵尸追赶上会受到惊吓跳起来";
						}
					}
				}
				if(currentLevel == 5)
				{
					// Level 5 uses one-meter windows, so a trigger fires only if a frame lands
					// between 41 and 42 m (or 77 and 78 m).
					if(GameInfo.GetInstance().GetRun() > 41f && GameInfo.GetInstance().GetRun() < 42f && PauseCount == 1)
					{
						isTutorial = true;
						PauseCount = 2;
						Time.timeScale = 0f;
						Tutorial5_1.transform.localPosition = new Vector3(0,0,1);
						TutorialPic = Tutorial5_1.transform;
						TutorialPanel.transform.localPosition = new Vector3(0,0,1);
						TutorialText.transform.localPosition = new Vector3(0,4f,-0.4f);
						ButtonMid.transform.localPosition = new Vector3(0,-3.934731f,-0.002f);
						TutorialText.GetComponent<exSpriteFont>().text = "跳到绵羊身上就可以骑上去哦";
						TutorialText1.GetComponent<exSpriteFont>().text = string.Empty;
					}
					if(GameInfo.GetInstance().GetRun() > 77f && GameInfo.GetInstance().GetRun() < 78f && PauseCount == 3)
					{
						isTutorial = true;
						PauseCount = 4;
						Time.timeScale = 0f;
						Tutorial1_1_1.transform.localPosition = new Vector3(0,0,1);
						TutorialPic = Tutorial1_1_1.transform;
						TutorialPanel.transform.localPosition = new Vector3(0,0,1);
						TutorialText1.GetComponent<exSpriteFont>().text = "就能坐一次免费巴士";
						TutorialText.GetComponent<exSpriteFont>().text = "踩到奶牛身上并且接住";
					}
				}
		}
		if(NextNode!= 999)
		{
		// Level 4 begins with NextNode 0, so this shop pause opens on the first frame with a
		// positive run distance.
		if(currentLevel == 4 && GameInfo.GetInstance().GetRun() > NextNode)
			{
			UnityEngine.Debug.Log("DBG 04 " + isOnBull);
			if (isOnBull) {
				isTutorial = false;
				NextNode = 999;
				return;
			}else
				{
					InGamePauseButton.GetInstance().Hide();
			GoBull = GameObject.Find("ingame_quick_start(Clone)");
			ExtraLife = GameObject.Find("ingame_icon_extra_life(Clone)");
			StartBonus = GameObject.Find("startBonusModel(Clone)");
			
			if (ExtraLife != null) {
				ExtraLife.transform.GetChild(0).transform.localPosition = new Vector3(0,9,0);
				}
			
				if (GoBull != null) {
					GoBull.transform.GetChild(0).transform.localPosition = new Vector3(0,9,0);
				
			}
				// ShopStep 2 shows the extra-life page with ButtonLeft; other values show the
				// quick start page with ButtonRight.
				if (ShopStep == 2) {
					if (GoBull != null) {
						GoBull.SetActiveRecursively(false);
					}
					if (StartBonus != null) {
						StartBonus.transform.localPosition = new Vector3(-3.488f,12.5f,0.5f);
						
					}
					TutorialText.GetComponent<exSpriteFont>().text = "游戏开始时点击屏幕左侧红心";
					TutorialText1.GetComponent<exSpriteFont>().text = "可以获得额外一条生命(本次免费)";
					ButtonLeft.Instance.Show();
				}else
				{
					if (ExtraLife != null) {
						ExtraLife.SetActiveRecursively(false);
				}
					if (GoBull != null) {
						GoBull.SetActiveRecursively(true);
						
					}
					if (StartBonus != null) {
						StartBonus.transform.localPosition = new Vector3(-3.488f,12.5f,0.5f);
					}
					TutorialText.GetComponent<exSpriteFont>().text = "游戏开始时点击屏幕右侧飞牛";
					TutorialText1.GetComponent<exSpriteFont>().text = "可以使用联邦快递技能飞行一段路程(本次免费)";
					ButtonRight.Instance.Show();
				}
								
				isTutorial = false;
							
				Time.timeScale = 0f;
									
				TutorialPanel.transform.localPosition = new Vector3(0,0,1);
			}
			}
		// Pauses any level once past 30 m and past NextNode; with NextNode 999, level 0 and the
		// tutorial levels never enter.
		if(GameInfo.GetInstance().GetRun() > statueLockDist && NextNode != 999 && GameInfo.GetInstance().GetRun() > NextNode)
		{
			if (isOnBull) {
				
				isTutorial = false;
				NextNode = 999;
				return;
				}else
				{
				InGamePauseButton.GetInstance().Hide();
				
				Debug.Log("Tutorials");
				isTutorial = false;
										
				Time.timeScale = 0f;
										
				TutorialPanel.transform.localPosition = new Vector3(0,0,1);
			}
		}
		}
		
		// Checkpoint reached: schedules the next one and rerolls squeeze and groups 1 to 3. Only
		// one step is added per frame.
		if( _hardNextMeters <= GameInfo.GetInstance().GetRun() )
		{
			_hardNextMeters += UnityEngine.Random.Range( HardRangeMin, HardRangeMax + 1 );
			squeezeOfScene = UnityEngine.Random.Range( 0f, 0.5f );
			
			groupsEnabled[ 1 ] = UnityEngine.Random.Range( 0f, 1f ) <= HardBarrierChance;
			groupsEnabled[ 2 ] = UnityEngine.Random.Range( 0f, 1f ) <= HardRoperChance;
			groupsEnabled[ 3 ] = UnityEngine.Random.Range( 0f, 1f ) <= HardPowerChance;
			
			_hardDefPriority = 1f;
			// The reduced GROUND multiplier applies if any extra group is enabled, and 1 is
			// restored otherwise.
			for( int i = 1; i < 4; ++i )
			{
				if( groupsEnabled[ i ] )
				{
					_hardDefPriority = HardDefaultPriority;
					break;
				}
			}
		}
		
		if( links == null ) return;
		
		if( PlayerVelocityInfo.Instance == null ) return;
		
		PlayObject PLAYER = GameInfo.GetInstance().Player;
		if( PLAYER == null ) return;
		
		float playerx = PLAYER.transform.position.x;
		
		// A lost cloak or a sheep rider switches the search to the sheep-line half of the table.
		isSheepLine = PlayerCloakLife.CloakLost || PLAYER is PlayerSheepRider;
		
		if( Edge >= nextSceneX )
		{
			SpawnRandomScene();
		}
		
		GameInfo gm_info = GameInfo.GetInstance();
		float gm_meters = gm_info.GetRun();
		
		// Creates the statue 25 + 10*coef meters early: with statueM 1000, multiplier 1 and coef
		// 0.5, at run 970. It is placed ahead of the player by the remaining distance.
		if( statueM > 1f && !statueCreated && gm_meters + ( 25f + 10f * PlayerVelocityInfo.Instance.VelocityCoef ) >= statueM / MultiplierManager.LocalMultiplier )
		{
			statueCreated = true;
			// On failure statueCreated stays true and statueSounds is null, so creation is not
			// retried and no jump sound plays.
			try
			{
				float px = playerx + ( statueM / MultiplierManager.LocalMultiplier - gm_meters );
				
				Statue statue = PlayObjectStorage.GetInstance().CreatePlayObjectByName( "_obstacles/HighScoreStatue", new Vector3( px, 1.54f, 0f ), Quaternion.identity, null, false ) as Statue;
				statueSounds = statue.sounds;
			}
			catch( Exception err )
			{
				statueSounds = null;
				Debug.LogError( "STATUE ERROR - " + err.ToString() + "\n" + err.StackTrace );
			}
		}
		
		// Plays the statue's jump sound once, when the run distance reaches the statue.
		if( statueCreated && statueSounds != null && gm_meters >= statueM / MultiplierManager.LocalMultiplier )
		{
			statueSounds.JumpedStatue();
			statueSounds = null;
		}
		
		LevelGeneratorStats.Update( playerx );
	}
	#endregion
	
	#region Unity Load/Unload
	/// <summary>
	/// Allocates groupsEnabled and links before LevelStart writes to them, and builds the scene
	/// table through UpdateResources.
	/// </summary>
	public override void UnitySceneLoaded()
	{
		base.UnitySceneLoaded();
		
		groupsEnabled = new bool[ 4 ];
		NewLevel();
		
		links = new List<SceneInfo>( 100 );
		nextSceneX = 35f;
		
		TrimRunners = true;
		
		UpdateResources();
	}
	
	/// <summary>
	/// Releases links; UpdateScene then returns early, since links is null.
	/// </summary>
	public override void UnitySceneUnLoaded()
	{
		base.UnitySceneUnLoaded();
		
		if( links != null )
		{
			links.Clear();
			links = null;
		}
	}
	#endregion
	/// <summary>
	/// Rebinds tutorial objects by name and resets counters and flags. It sets up the level-4 shop
	/// flow or disables scripted pauses, then seeds the first checkpoint, the statue distance and
	/// per-level finish lines.
	/// </summary>
	public override void LevelStart()
	{
		base.LevelStart();
		
		TutorialPanel = GameObject.Find("tutorial");
		TutorialText = GameObject.Find("tutorialText");
		TutorialText1 = GameObject.Find("tutorialText1");
		
		
		Tutorial2_1 = GameObject.Find("BeatHermes");
		
		Tutorial1_1 = GameObject.Find("JumpOverObstacle");
		Tutorial1_1_1 = GameObject.Find("JumpOver");
		Tutorial1_2 = GameObject.Find("GlidingMan");
		Tutorial1_3 = GameObject.Find("ComboMan");
		
		Tutorial5_1 = GameObject.Find("RideSheep");
		
		ButtonMid = GameObject.Find("ButtonMid");
		
		PauseCount = 1;
		SceneIndex = 0;
		isOnBull = false;
		isBack = false;
		isFinish = false;
		isTutorial = false;
		
		int BullNum = PlayerPrefsWrapper.GetInt("FM_QuickStart_ExecuteForUpgrade",0);
		UnityEngine.Debug.Log("BullNum --- " + BullNum);
		spacesIndex = 0;
		
		
		currentLevel = LevelControl.Instance.currentLevel;
		isAdditionalLife = false;
		isAdditionalBull = false;
		BullLevel = FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().CurrentUpgradeIndex;
		if(BullLevel >0)
		{
			isAdditionalBull = true;
		}
		if(currentLevel == 4)
		{
			this.ButtonMid.transform.localPosition = new Vector3(100,100,-0.4f);
			// When no quick start upgrade is owned, level 4 sets its level to 1 so the tutorial's
			// quick start step can be used.
			if(!isAdditionalBull)
			{			
				PlayerPrefsWrapper.SetInt("quickstart_level",  1);
				FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().SetUpgrade(1);
				Connect.instance.BuyBull("1002", "0", "1", "1");
			}
			if(!isAdditionalLife)
			{
				ShopStep = 2;
			}else
			{
				ShopStep = 1;
			}
			isTutorial = true;
			
			// PauseNode1 = 0 makes the first level-4 pause immediate; after RevertTutorial raises
			// PauseCount to 2, PauseNode2 = 999 ends the pauses.
			PlayerPrefsWrapper.SetInt("PauseNode1",0);
			PlayerPrefsWrapper.SetInt("PauseNode2",999);
			NextNode = 0;
			
			FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().Execute();
			
		}
		else
		{
			PlayerPrefsWrapper.SetInt("PauseNode1",999);
			NextNode = 999;
		}
		
		localRunStart = 0;
		BackgroundController.Instance.AddListener( this );
		
		squeezeOfScene = 0f;
		
		// Slot 0 stays enabled all level; slots 1 to 3 start off until the first checkpoint.
		groupsEnabled[ 0 ] = true;
		
		_hardNextMeters = UnityEngine.Random.Range( HardRangeStartMin, HardRangeStartMax + 1 );
		_hardDefPriority = 1f;
		for( int i = 1; i < groupsEnabled.Length; ++i )
		{
			groupsEnabled[ i ] = false;
		}
		
		isSheepLine =
			statueCreated =
				false;
		
		PlayerVelocityInfo.Instance.VelocityCoef = 0f;
		
		nextSceneX = 35f + offset;
		
		links.Clear();
		
		// Only level 0 places a statue; statueM 0 elsewhere fails the statueM > 1f test. The lock
		// window is derived from it right after.
		if( LevelControl.Instance.currentLevel == 0 )
		{
			statueM = LevelLoader.Instance.GetLevelPackProgress( Constants.LevelPack.SURVIVAL );
		}
		else
		{
			statueM = 0f;
		}
		
		statueM_Left = statueM + statueLockLeft;
		statueM_Right = statueM + statueLockRight;
		
		if( createBotsOnStart )
		{
			PlayObjectStorage.GetInstance().CreatePlayObjectByName( "_other/RunnerStartAnim", Vector3.zero, Quaternion.identity, null, false );
		}
		
		LevelGeneratorStats.StartLevel();
		
		StadionFinish.Instance.Init();
		if (currentLevel == 1) {
			StadionFinish.Instance.SetFinishLine(399f);
		}
		if (currentLevel == 4) {
			StadionFinish.Instance.SetFinishLine(1000f);
		}
		if (currentLevel == 5) {
			StadionFinish.Instance.SetFinishLine(1301f);
		}
	}
	
	public override void LevelEnd()
	{
		base.LevelEnd();
		
		links.Clear();
	}

	/// <summary>
	/// Past statueM on level 0 it spawns the falling statue instead of opening the menu at once; if
	/// that spawn throws, the menu is shown directly.
	/// </summary>
	public override void PlayerDeath()
	{
		base.PlayerDeath();

		if( GameInfo.GetInstance().GetRun() > statueM )
		{
			if( currentLevel == 0 )
			{
				try
				{
					PlayObjectStorage.GetInstance().CreatePlayObjectByName( "_obstacles/HighScoreStatueFall", new Vector3( GameInfo.GetInstance().Player.transform.position.x, 100, 0f ), Quaternion.identity, null, false );
				}
				catch ( Exception err )
				{
					ShowMenu();
					Debug.LogError( "STATUE ERROR - " + err.ToString() );
				}
			}
			else
			{
				ShowMenu();
			}
		}
		else
		{
			ShowMenu();
		}
	}
	
	/// <summary>
	/// Ends the level immediately; the timed overload only arms the countdown in UpdateScene.
	/// </summary>
	public void ShowMenu()
	{
		MainThread.GetInstance().EndLevel();
	}
	
	bool needShowMenuGameOver;
	float needShowMenuGameOverTime = 1f;
	public void ShowMenu( float time )
	{
		needShowMenuGameOver = true;
		needShowMenuGameOverTime = time;
	}
	
	/// <summary>
	/// Returns a new array holding only the pursuit-only scenes, in input order.
	/// </summary>
	SceneInfo[] GetScenesForPursuit( SceneInfo[] scenes )
	{
		List< SceneInfo > array = new List< SceneInfo >( scenes.Length );
		
		for( int i = 0; i < scenes.Length; ++i )
		{
			if( scenes[ i ].AvailableOnlyAtPursuit )
			{
				array.Add( scenes[ i ] );
			}
		}
		
		return array.ToArray();
	}
	
	/// <summary>
	/// Builds the 2x2x2 table with a list for every BackgroundType, sorts the caller's array in
	/// place, then files each scene.
	/// </summary>
	private void ComputeScenesInfosTable( SceneInfo[] scenes )
	{
		scenesInfos = new List< List< List< Dictionary< BackgroundType, List< SceneInfo > > > > >();
		
		scenesInfos.Add( new List< List< Dictionary< BackgroundType, List< SceneInfo > > > >() );
		scenesInfos.Add( new List< List< Dictionary< BackgroundType, List< SceneInfo > > > >() );
		
		scenesInfos[ 0 ].Add( new List< Dictionary< BackgroundType, List< SceneInfo > > >() );
		scenesInfos[ 0 ].Add( new List< Dictionary< BackgroundType, List< SceneInfo > > >() );
		
		scenesInfos[ 1 ].Add( new List< Dictionary< BackgroundType, List< SceneInfo > > >() );
		scenesInfos[ 1 ].Add( new List< Dictionary< BackgroundType, List< SceneInfo > > >() );
		
		scenesInfos[ 0 ][ 0 ].Add( new Dictionary< BackgroundType, List< SceneInfo > >() );
		scenesInfos[ 0 ][ 0 ].Add( new Dictionary< BackgroundType, List< SceneInfo > >() );

		scenesInfos[ 0 ][ 1 ].Add( new Dictionary< BackgroundType, List< SceneInfo > >() );
		scenesInfos[ 0 ][ 1 ].Add( new Dictionary< BackgroundType, List< SceneInfo > >() );
		
		scenesInfos[ 1 ][ 0 ].Add( new Dictionary< BackgroundType, List< SceneInfo > >() );
		scenesInfos[ 1 ][ 0 ].Add( new Dictionary< BackgroundType, List< SceneInfo > >() );
		
		scenesInfos[ 1 ][ 1 ].Add( new Dictionary< BackgroundType, List< SceneInfo > >() );
		scenesInfos[ 1 ][ 1 ].Add( new Dictionary< BackgroundType, List< SceneInfo > >() );
		
		BackgroundType[] bt_array = ( BackgroundType[] )System.Enum.GetValues( typeof( BackgroundType ) );
		
		foreach( BackgroundType bt in bt_array )
		{
			for( int i = 0; i < 2; ++i )
			{
				for( int j = 0; j < 2; ++j )
				{
					for( int k = 0; k < 2; ++k )
					{
						scenesInfos[ i ][ j ][ k ].Add( bt, new List< SceneInfo >() );
					}
				}
			}
		}
		
		// Sorting by SolrizoSpeed first lets the lookups stop at the first entry faster than the
		// runner; every table list keeps this order because scenes are added in sorted order.
		System.Array.Sort( scenes, CompareSpeedOfScenes );
		
		for( int i = 0; i < scenes.Length; ++i )
		{
			// SheepRider scenes go into both sheep slots 0 and 1; others only into slot 0, so the
			// sheep line sees only sheep-rider scenes. E.g. a sheep-rider day-only scene lands in
			// [0][0][0] and [1][0][0] for each matching background.
			int sheep_i = scenes[ i ].SheepRider ? 2 : 1;
			int pursent_i = scenes[ i ].AvailableOnlyAtPursuit ? 1 : 0;
			int[] daynight_i_array =
				scenes[ i ].AvailableAtDay && scenes[ i ].AvailableAtNight ? new[]{ 0, 1 } :
				scenes[ i ].AvailableAtDay ? new[]{ 0 } :
				scenes[ i ].AvailableAtNight ? new[]{ 1 } : null;
			
			// A scene available at neither day nor night is filed nowhere.
			if( daynight_i_array != null )
			{
				for( int ii = 0; ii < sheep_i; ++ii )
				{
					for( int iii = 0; iii < daynight_i_array.Length; ++iii )
					{
						foreach( BackgroundType bt in bt_array )
						{
							if( ( scenes[ i ].BGType & bt ) == bt )
							{
								scenesInfos[ ii ][ pursent_i ][ daynight_i_array[ iii ] ][ bt ].Add( scenes[ i ] );
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the table from ScenesManager before the base refreshes its resources.
	/// </summary>
	public override void UpdateResources()
	{
		ComputeScenesInfosTable( ScenesManager.Instance.SurvivalScenes );
		
		base.UpdateResources();
	}

	public void SortBySpeed()
	{
		System.Array.Sort( scenes,
			CompareSpeedOfScenes
		);
	}
	
	/// <summary>
	/// Orders by SolrizoSpeed, then SolrizoSpeed2, then Priority, then name, so ties resolve the
	/// same way every time.
	/// </summary>
	private static int CompareSpeedOfScenes( SceneInfo a, SceneInfo b )
	{
		if( a.SolrizoSpeed != b.SolrizoSpeed )
			return a.SolrizoSpeed.CompareTo( b.SolrizoSpeed );
		
		if( a.SolrizoSpeed2 != b.SolrizoSpeed2 )
			return a.SolrizoSpeed2.CompareTo( b.SolrizoSpeed2 );
		
		if( a.Priority != b.Priority )
			return a.Priority.CompareTo( b.Priority );
		
		return a.name.CompareTo( b.name );
	}

	/// <summary>
	/// On a background Initilized event, LocalMeters windows restart from the current run distance.
	/// </summary>
	public void IBackgroundListenerEvent( BackgroundType bgType, BackgroundEvent bgEvent )
	{
		if( bgEvent == BackgroundEvent.Initilized )
		{
			localRunStart = GameInfo.GetInstance().GetRun();
		}
	}
	
	private float localRunStart = 0;
}
