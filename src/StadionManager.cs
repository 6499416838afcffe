/*
 * Runs the stadium background: a distance-driven day and night cycle, meteors, Zeus, damage scenes
 * driven by battle and approach events, and the switch to the next background after a battle. The
 * cycle loops between two components. Meter checkers fire a sky change at set run distances, and
 * ChangeSkyState then stops the checkers and starts a color transition. When that transition
 * completes, IMaterialColorControllerEvent records the new state and resumes or rebuilds the
 * checkers. Show resets every scene object through NormalizeAll and replays damage for battles
 * already counted.
 */
using UnityEngine;
using System.Collections.Generic;

public class StadionManager : BgBase, IStateCheckOperatorListener, IBattleGermesListener, IGermesListener {
	/// <summary>
	/// Run distance after a battle ends before buildings are updated again, and run distance from
	/// which Zeus appears.
	/// </summary>
	private const float RESTORE_BUILDING_METERS = 1000f;
	private const float ZEUS_METERS = 500f;

	/// <summary>
	/// Distances between sky changes. Index 0 is the evening, set in Activate, and indexes 1 to 3
	/// are copied from the night, sunrise and day fields in Awake.
	/// </summary>
	[SerializeField]
	private int[] nychthemeronDistances = new int[4];

	//first evening: нужен для того, чтобы при старте уровня первый вечер был быстрее
	[SerializeField]
	private int nychEveningFirst;
	[SerializeField]
	private int[] nychEveningRandom;
	[SerializeField]
	private int nychEveningMin, nychNigth, nychSunrise, nychDay;
	[SerializeField]
	private float[] changeTimeNych;

	private static float[] germesApproachMeters;
	private float[] meteorsMeters;

	public static float nychthemeronDistancesMultiplier = 1;

	private static StadionManager instance;

	private float lastMeteorMeters, thirdFightTime;
	private int meteorIndex;
	private BackgroundType bgFromToStadion;
	private bool thirdFightCountdown;

	private bool needRestoreBuildings;
	private float buildingQuakeMeters;
	private StateCheckOpertator stateCheckOpertator;
	private Dictionary<SkyState, Color> colorDic;

	/// <summary>
	/// Starts at -1 and the first Ready event makes it 0, so it holds the index of the current or
	/// last battle.
	/// </summary>
	private int hermesBattleCount = -1;

	public static StadionManager Instance {
		get { return instance; }
	}

	protected override void Awake() {
		base.Awake();

		instance = this;

		meteorsMeters = new float[4];
		meteorsMeters[0] = 3000;
		meteorsMeters[1] = 300;
		meteorsMeters[2] = 500;
		meteorsMeters[3] = 100;

		colorDic = new Dictionary<SkyState, Color>();
		colorDic.Add(SkyState.Day, new Color(255 / 255f, 255 / 255f, 255 / 255f, 1f));
		colorDic.Add(SkyState.Evening, new Color((float)103 / 255, (float)81 / 255, (float)102 / 255, 1f));
		colorDic.Add(SkyState.Night, new Color((float)70 / 255, (float)70 / 255, (float)80 / 255, 1f));
		colorDic.Add(SkyState.Sunrise, new Color((float)103 / 255, (float)81 / 255, (float)102 / 255, 1f));

		stateCheckOpertator = gameObject.GetComponent<StateCheckOpertator>();
		stateCheckOpertator.SetListener(this);
		stateCheckOpertator.SetCheckingType(StateCheckOpertator.CheckType.Loop);

		System.Array valArr = System.Enum.GetValues(typeof(GermesApproachMeters));
		germesApproachMeters = new float[valArr.Length];
		for (int i = 0, n = valArr.Length; i < n; i++)
		{
			germesApproachMeters[i] = (int)valArr.GetValue(i);
		}

		nychthemeronDistances[1] = nychNigth;
		nychthemeronDistances[2] = nychSunrise;
		nychthemeronDistances[3] = nychDay;
	}

	public override void Activate(bool restart) {
		nychthemeronDistancesMultiplier = 1;

		bgFromToStadion = BackgroundController.Instance.CurrentBG;
		// With no current background, the background to follow the stadium is picked as INFERNO or
		// FROZEN with equal odds.
		if (BackgroundType.NONE == bgFromToStadion) {
			bgFromToStadion = BackgroundType.INFERNO;
			if (Random.value > 0.5f) {
				bgFromToStadion = BackgroundType.FROZEN;
			}
		}
		// A restart clears the battle count and uses the first-evening distance; any other
		// activation draws a random evening.
		if (restart) {
			hermesBattleCount = -1;
			nychthemeronDistances[0] = nychEveningFirst;
		} else {
			nychthemeronDistances[0] = GetRandomEvening();
		}
		GermesManager.UpdateGermes = true;
		base.Activate(restart);
	}

	public void ForceUpdateMeterChecker() {
		UpdateMeterChecker(nychthemeronDistances);
	}

	protected override void Show() {
		base.Show();
		Cmp_GermesControl.AddListener(this);
		Cmp_BattleGermesGame.Instance.AddListener(this);

		nychthemeron = SkyState.Day;

		//пересчитать свои координаты
		gameObject.GetComponent<StadionBackground>().Restart();

		// NormalizeAll runs after the background layers are re-placed. The checkers are then
		// rebuilt from the current run distance and restarted.
		NormalizeAll();
		UpdateMeterChecker(nychthemeronDistances);
		stateCheckOpertator.Restart();
	}

	protected override void Deactivate() {
		base.Deactivate();
		Cmp_GermesControl.RemoveListener(this);
		Cmp_BattleGermesGame.Instance.RemoveListener(this);
		stateCheckOpertator.Stop();
	}

	public override void SetColor(Color color, float changeTime, IMaterialColorControllerListener tempListener, int eventID) {
		base.SetColor(color, changeTime, tempListener, eventID);
		// A negative changeTime resumes the cycle with a transition to the current sky state over
		// its absolute value. Any other value pauses the checkers while the base color change
		// runs.
		if (changeTime < 0) {
			ChangeSkyState(nychthemeron, Mathf.Abs(changeTime));
			stateCheckOpertator.Run();
		} else {
			stateCheckOpertator.Pause();
		}
	}

	private void UpdateMeterChecker(int[] dayNightDistances) {
		StateCheckOpertator meterCheckOpertator = gameObject.GetComponent<StateCheckOpertator>();
		float lenght = GameInfo.GetInstance().GetRun();
		// Checker distances add up from the current run. Example: with run 100, distances 400, 200
		// and 150 and multiplier 1, checkers 0, 1 and 2 fire at 500, 700 and 850.
		SateChekerMeter[] meterChekers = {
			new SateChekerMeter(0, lenght += dayNightDistances[0]*nychthemeronDistancesMultiplier),
			new SateChekerMeter(1, lenght += dayNightDistances[1]*nychthemeronDistancesMultiplier),
			new SateChekerMeter(2, lenght += dayNightDistances[2]*nychthemeronDistancesMultiplier)
		};
		meterCheckOpertator.SetStateCheckers(meterChekers);
	}

	private int GetRandomEvening() {
		return nychEveningRandom[Random.Range(0, nychEveningRandom.Length)];
	}

	public void GermesEvent(GermesState germesState, object obj) {
		if (!QualityEnabler.EnableBackgroundObjects) {
			return;
		}
		switch (germesState) {
		case GermesState.Distance:
			GermesFlyDamage(obj);
			break;
		}
	}

	public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data) {
		switch (battleEvent) {
		case Cmp_BattleGermesGame.BattleEvent.Ready:
			hermesBattleCount++;
			Sky.Instance.BattleMode = true;
			Zeus.Instance.ShowLightingBattleGermes(true);
			break;
		case Cmp_BattleGermesGame.BattleEvent.Over:
			Sky.Instance.BattleMode = false;
			BattleDamage(hermesBattleCount);
			Zeus.Instance.ShowLightingBattleGermes(false);
			Sky.Instance.SetState(nychthemeron, 2);
			needRestoreBuildings = true;
			buildingQuakeMeters = GameInfo.GetInstance().GetRun();
			// The next background is FROZEN unless the stadium was entered from FROZEN; levels 2
			// and 3 instead get a fixed background.
			BackgroundType bgNext = BackgroundType.FROZEN;
			if (BackgroundType.FROZEN == bgFromToStadion) {
				bgNext = BackgroundType.INFERNO;
			}
			if (LevelControl.Instance.currentLevel == 2)
			{
				Debug.Log("frozen");
				BackgroundController.Instance.SwitchBackground(BackgroundType.FROZEN, false, true);
			}
			else if (LevelControl.Instance.currentLevel == 3)
			{
				Debug.Log("inferno");
				BackgroundController.Instance.SwitchBackground(BackgroundType.INFERNO, false, true);
			}
			else
			{
				Debug.Log("next");
				BackgroundController.Instance.SwitchBackground(bgNext, false, true);
			}
			
			break;
		}
	}

	private void BattleDamage(int battleCount) {
		// Damage grows with each battle, and NormalizeAll replays these cases in order to rebuild
		// it; a count outside 0 to 2 does nothing. Pits and the third battle's left mountain are
		// applied regardless of QualityEnabler, and the other scene objects only when background
		// objects are enabled.
		switch (battleCount) {
		case 0:
			SetBackwartPit(true);
			if (QualityEnabler.EnableBackgroundObjects) {
				StadionSeatingPlace.Instance.SetColumnVisible(false);
				Terminator.Instance.Show();
				Haron.Instance.Show();
			}
			break;
		case 1:
			SetForwardPit(true);
			SetBackwartPit(true);
			if (QualityEnabler.EnableBackgroundObjects) {
				StadionSeatingPlace.Instance.SetArchVisible(false);
				StadionSeatingPlace.Instance.SetColumnVisible(false);
				Haron.Instance.SetZombies();
				RightMountain.Instance.Show(MountainPhase.Body);
				SmallVolcanoManager.Instance.Hide();
				RightMountain.Instance.Show(MountainPhase.HeadHand);
				Zeus.Instance.ShowAphine();
				Terminator.Instance.ShowLaser();
			}
			break;
		case 2:
			LeftMountain.Instance.Show(true);
			SetForwardPit(true);
			SetBackwartPit(true);
			if (QualityEnabler.EnableBackgroundObjects) {
				StadionSeatingPlace.Instance.SetArchVisible(false);
				StadionSeatingPlace.Instance.SetColumnVisible(false);
			}
			// Starts the 5-second wait that ThirdFightCountdown counts before the lightning and
			// mountain fire.
			thirdFightCountdown = true;
			break;
		}
	}

	private void GermesFlyDamage(object obj) {
		if(!(obj is float)){
			return;
		}

		// The boxed float is truncated to an int before matching, so 10.0 and 10.6 both select
		// Ten. Values that match no member do nothing.
		GermesApproachMeters approachMeters = (GermesApproachMeters)(float)obj;

		switch(approachMeters){
			case GermesApproachMeters.Twelve:
				// Only this case reads this class's own battle count; the volcano cases read
				// Cmp_BattleGermesGame.battleCount.
				if(hermesBattleCount == 2){
					LeftMountain.Instance.Show(false);
				}
				break;
			case GermesApproachMeters.Eleven:
				Zeus.Instance.Show(ZeusType.Angry);
				break;
			case GermesApproachMeters.Ten:
				if (Cmp_BattleGermesGame.Instance.battleCount == 2)
			{
					SmallVolcanoManager.Instance.AddVolcano();
			}
				break;
			case GermesApproachMeters.Seven:
				if (Cmp_BattleGermesGame.Instance.battleCount == 2)
				{
					SmallVolcanoManager.Instance.AddVolcano();
				}
				break;
			case GermesApproachMeters.Five:
				if (Cmp_BattleGermesGame.Instance.battleCount == 2)
				{
					SmallVolcanoManager.Instance.AddVolcano();
				}
				BuildingManagers.Instance.ThrowDown();
				break;
			case GermesApproachMeters.Three:
				VolcanoBig.Instance.Show();
				break;
		}
	}

	private enum GermesApproachMeters{
			Three = 3,
			Five = 5,
			Seven = 7,
			Ten = 10,
			Eleven = 11,
			Twelve = 12
		}

	//при рестарте уровня
	private void NormalizeAll() {
		lastMeteorMeters = 0;
		meteorIndex = 0;
		needRestoreBuildings = false;
		thirdFightTime = 0;
		thirdFightCountdown = false;

		Sky.Instance.BattleMode = false;
		Sky.Instance.SetState(SkyState.Day, 0.00001f);
		Haron.Instance.Hide();
		StadionSeatingPlace.Instance.SetColumnVisible(true);
		StadionSeatingPlace.Instance.SetArchVisible(true);
		Zeus.Instance.Hide();
		Meteorits.Instance.HideAll();
		SetForwardPit(false);
		SetBackwartPit(false);
		Terminator.Instance.Hide();
		SmallVolcanoManager.Instance.Hide();
		Ikar.Instance.Refresh();
		SunLogic.Instance.Refresh();
		VolcanoBig.Instance.Hide();
		BuildingManagers.Instance.ShowUp();
		RightMountain.Instance.Hide();
		LeftMountain.Instance.Hide();

		// Once any battle has happened, every approach event is replayed in ascending meter order.
		if (hermesBattleCount > -1) {
			for (int i = 0, n = germesApproachMeters.Length; i < n; i++)
				GermesFlyDamage(germesApproachMeters[i]);
		}
		// Replays damage for battles 0 up to hermesBattleCount, so with 2 it runs cases 0, 1 and
		// 2. With -1 the loop runs once with -1, which matches no case.
		for (int i = Mathf.Min(hermesBattleCount, 0), n = hermesBattleCount + 1; i < n; i++) {
			BattleDamage(i);
		}
	}

	private void SetMeteors() {
		// The gap is read before the index advances. With lastMeteorMeters starting at 0, the
		// first meteor comes just past 3000 meters, the next ones 300, 500 and 100 meters later,
		// and then the cycle repeats.
		if (lastMeteorMeters + meteorsMeters[meteorIndex] < GameInfo.GetInstance().GetRun()) {
			meteorIndex++;
			if (meteorIndex == meteorsMeters.Length) {
				meteorIndex = 0;
			}
			lastMeteorMeters = GameInfo.GetInstance().GetRun();
			Meteorits.Instance.AddMeteor();
		}
	}

	private void SetForwardPit(bool pit) {
		StadionForwardRoad.Instance.ForceSetPit(pit);
	}

	private void SetBackwartPit(bool pit) {
		StadionBackRoad.Instance.ForceSetPit(pit);
	}

	private void RestoreBuildings() {
		if (!needRestoreBuildings) {
			return;
		}

		if (GameInfo.GetInstance().GetRun() - buildingQuakeMeters >= RESTORE_BUILDING_METERS) {
			// Passes the background's last recorded motion and threshold, then clears the flag so
			// this happens once per battle.
			BuildingManagers.Instance.UpdateLayer(StadionBackground.Dx, StadionBackground.Px);
			needRestoreBuildings = false;
		}
	}

	private void SetZeus() {
		// Checked every frame, so Zeus is shown whenever Zeus.Instance.Showed is false and the run
		// is at least 500 meters.
		if (!Zeus.Instance.Showed && GameInfo.GetInstance().GetRun() >= ZEUS_METERS) {
			Zeus.Instance.Show(ZeusType.Casual);
		}
	}

	private void ThirdFightCountdown() {
		if (!thirdFightCountdown) {
			return;
		}

		thirdFightTime += Time.deltaTime;
		if (thirdFightTime >= 5f) {
			Zeus.Instance.ShowLighting();
			LeftMountain.Instance.ShowFire();
			thirdFightCountdown = false;
			thirdFightTime = 0;
		}
	}

	void Update() {
		if (!QualityEnabler.EnableBackgroundObjects) {
			return;
		}

		RestoreBuildings();
		SetZeus();
		SetMeteors();
		ThirdFightCountdown();
	}

	#region IStateCheckOperatorListener implementation

	public void IStateCheckerEvent(AStateChecker checker) {
		// Checker IDs serve both as SkyState values and as indexes into changeTimeNych.
		SkyState skyState = (SkyState)checker.ID;
		float changeTime = changeTimeNych[checker.ID];
		ChangeSkyState(skyState, changeTime);
	}

	#endregion

	private void ChangeSkyState(SkyState skyState, float changeTime) {
		changeTime *= nychthemeronDistancesMultiplier;
		Sky.Instance.SetState(skyState, changeTime);

		int colorControllerID = -1;
		switch (skyState) {
		case SkyState.Evening:
			colorControllerID = 0;
			SunLogic.Instance.Down(changeTime);
			stateCheckOpertator.Stop();
			break;
		case SkyState.Night:
			colorControllerID = 1;
			stateCheckOpertator.Stop();
			break;
		case SkyState.Sunrise:
			colorControllerID = 2;
			SunLogic.Instance.Up(changeTime);
			stateCheckOpertator.Stop();
			break;
		case SkyState.Day:
			colorControllerID = 3;
			// Reaching day draws the next evening distance, raised to at least nychEveningMin. It
			// takes effect when the checkers are rebuilt after the day transition completes.
			nychthemeronDistances[0] = Mathf.Max(nychEveningMin, GetRandomEvening());
			break;
		}

		UpdateColor(colorDic[skyState], changeTime, colorControllerID);
	}

	private void UpdateColor(Color color, float timeChange, int ID) {
		colorControl.SetColor(color, timeChange, this, ID);
	}

	public override void IMaterialColorControllerEvent(int eventID) {
		if (isActive) {
			// Each ID comes from the transition ChangeSkyState started. Evening and night resume
			// the stopped checkers, sunrise chains straight into the day transition, and day
			// rebuilds the checkers from the current run. These events are ignored while inactive,
			// but the base handler still receives them.
			switch (eventID) {
			case 0:
				nychthemeron = SkyState.Evening;
				stateCheckOpertator.Run();
				break;
			case 1:
				nychthemeron = SkyState.Night;
				stateCheckOpertator.Run();
				break;
			case 2:
				nychthemeron = SkyState.Sunrise;
				ChangeSkyState(SkyState.Day, changeTimeNych[3]);
				break;
			case 3:
				nychthemeron = SkyState.Day;
				UpdateMeterChecker(nychthemeronDistances);
				stateCheckOpertator.Restart();
				break;
			}
		}

		base.IMaterialColorControllerEvent(eventID);
	}

	public static void DEBUG_SetNight() {
		if (BackgroundController.Instance.CurrentBG == BackgroundType.STADION) {
			// Rebuilds the checkers so evening fires at once, night 10 meters later and sunrise
			// 250 meters after that, each scaled by the multiplier.
			instance.UpdateMeterChecker(new int[]{0, 10, 250, 10});
		}
	}
}

public class SateChekerMeter : AStateChecker {
	public SateChekerMeter(int ID, float value) : base(ID, value) {}

	public override bool Check() {
		// True once the run distance has reached the checker's value, so a value at or behind the
		// current run fires at once.
		return value <= GameInfo.GetInstance().GetRun();
	}
}
