using UnityEngine;

/// <summary>
/// Runs a single mission level: it places the finish, fixes the speed, and gives stars by the share
/// of coins collected.
/// </summary>
public sealed class MissionGenerator : BaseSceneGenerator {
    // Fields & Constants:

    public const float PERCENTAGE_OF_COINS_FOR_TWO_STARS = 60.0f; // сколько процентов от всей суммы нужно,
    // чтобы получить 2 звезды
    public const float PERCENTAGE_OF_COINS_FOR_THREE_STARS = 95.0f; // сколько процентов от всей суммы нужно,
    // чтобы получить 3 звезды

    private const float DISTANCE_FROM_SOLRIZO = 25.0f;

    private SceneInfo si;

    private bool needToChangeToSheepRider;
    private bool _KillCloak;
    private bool _StartWithSheep;
    private float speed;

    private float finishX;

    private bool missionComplete;
    private bool freezeSpeed;
    private bool playerIsDead;
	
	private int coinsCount;

    //
	
    public MissionGenerator():base() {
    }

    /// <summary>
    /// Null when no LevelController exists in the scene.
    /// </summary>
    public static MissionGenerator Instance {
        get {
            return LevelController.Instance ? LevelController.Instance.MissionGenerator : null;
        }
    }

    // Private methods:

    private void AbortMission() {
        LevelController.SetSurvival();

        // Загружаем survival:
        MainThread th = MainThread.GetInstance();
        if (th != null) {
            th.EndLevel();
        }
        else {
            Loader.LoadManager.LoadLevel("DefaultScene");
        }
    }

    // Public methods:

    public override void LevelStart() {
        base.LevelStart();
        // Выбираем, какой уровень нам кидать в игру:
        int pack, level;
        LevelController.GetLevelPackLevel(out pack, out level);
        LevelPackManager manager = LevelPackManager.Instance;
        LevelPack lp = manager[(Constants.LevelPack)pack];
        // Проверяем все ли ок?
        if (lp == null || level >= lp.LevelsCount) {
            AbortMission();
            return;
        }

        // Создаем указанный уровень:

        string levelName = "_missions/" + lp.LevelName(level);
        // Throws if ScenesManager returns null or a non-GameObject, so only the missing-component
        // case reaches the null check below.
        si = (ScenesManager.Instance[levelName] as GameObject).GetComponent<SceneInfo>();
        if (si == null) {
            AbortMission();
            return;
        }

        StartMission(si);
        si = null;
        enabledFreezing = false;
    }

    private void StartMission(SceneInfo si) {
        // Must run before si is used below. si is null-checked next, but is dereferenced unchecked
        // further down.
        SetObjects(si);

        // Получаем координаты финиша.
        if (si != null) {
            loopLevel = si.LoopLevel;
            _KillCloak = !si.StartWithCloak; // если нужно стартовать без овечьей шкуры
            _StartWithSheep = si.StartWithSheep; // если нужно стартовать с овцой под персом
        }
        // Убиваем щит //hack потому что в миссии он не нужен.
        if (_KillCloak) {
            PlayerCloakLife.KillCloak(false);
        }

        // Если персонаж должен стартовать с овцой под собой, то ставим флаг.
        needToChangeToSheepRider = _StartWithSheep;

        // Ставим финиш.
        StadionFinish sf = (StadionFinish)FindObjectOfType(typeof(StadionFinish));

        if (sf != null) {
            Vector3 sfpos = sf.transform.position;
            // The finish sits at the right edge of the mission scene. For example, a center of 100
            // and a half-size of 40 give 140, before the generator offset is added.
            sfpos.x = finishX = si.RealCenter.x + si.RealHalfSize.x;
            sfpos.x = finishX += offset; // Финиш сдвигаем вместе с миссией.

            if (loopLevel) {
                // Looping missions have no finish, so the marker is moved far off to the left.
                sfpos.x = -1000.0f;
            }

            sf.transform.position = sfpos;
        }
		
        // Указываем скорость бега перса:
        PlayerVelocityInfo.Instance.VelocityCoef = speed = si.SolrizoSpeed * 0.01f;

        // Устанавливаем режим фриза скорости.
        freezeSpeed = si.FreezeSpeed && si.IsMission;
		
		// Must be above zero for FinishMission. With 0, the percentage becomes infinity or NaN,
		// which gives 3 or 1 stars.
		coinsCount = si.CoinsCount;
        // Убираем все флаги завершения, чтобы не использовать после рестарта сцены.
        missionComplete = playerIsDead = false;
    }

    // Определить - сколько получено звездочек
    public int Stars { get; private set; }

    // Запуск финиша миссии
    public void FinishMission() {
        // Узнаем количество собранных гипериончиков:
        float v = (float)GameInfo.GetInstance().GetCoin() / (float)coinsCount * 100.0f;
        int stars = v < PERCENTAGE_OF_COINS_FOR_TWO_STARS
            ? 1 : (v < PERCENTAGE_OF_COINS_FOR_THREE_STARS ? 2 : 3); // 1 звезда или 2 или 3

        // Set first so that UpdateScene stops checking the finish and can't call this twice.
        missionComplete = true;

        // Даем перму немного поскакать пока он не уехал.
        GameInfo.GetInstance().Player.SetInvulnerableTime(10);

        // Сообщаем о выполнении миссии.

        int pack = -1, level = -1;
        LevelController.GetLevelPackLevel(out pack, out level);
        LevelLoader.Instance.SetLevelProgress((Constants.LevelPack)pack, level, stars);

        // Заносим инфу о текущем количестве звездочек в LevelController
        // Оставляем возможность единственного перезапуска - поэтому заносим не в PlayerPrefs
        Stars = stars;

        // Заканчиваем уровень.
        MainThread.GetInstance().EndLevel();

        // Ставим паузу.
        if (loopLevel) {
            Pause();
        }
    }

    public override void PlayerDeathStart() {
        base.PlayerDeathStart();
        // Both flags are set so that UpdateScene's finish check and speed freeze stop during the
        // death animation.
        missionComplete = playerIsDead = true;
    }

    public override void PlayerDeath() {
        base.PlayerDeath();
        MainThread.GetInstance().EndLevel();
    }

    // Переопределенный метод UpdateScene.

    public override void UpdateScene() {
        base.UpdateScene(); // Все старое тоже выполняем.

        if (!missionComplete) {
            // Done once, on the first update, because the player does not exist yet at LevelStart.
            if (needToChangeToSheepRider) { // Меняем перса на овцу.
                needToChangeToSheepRider = false;
                Player p = GameInfo.GetInstance().Player as Player;
                // На овцу:
                p.ChangeToSheepRider(p.transform.position, p.GetColliderBottom(),
                    PlayerSheepRider.SheepTypeEnum.SHEEP);
            }

            if (freezeSpeed) {
                // Re-applied every frame so that other code can't change the speed during the
                // mission.
                PlayerVelocityInfo.Instance.VelocityCoef = speed;
            }

            if (!loopLevel && !playerIsDead) {
                // A 2-unit margin past the finish line before the mission counts as complete.
                if (GameInfo.GetInstance().Player.transform.position.x > finishX + 2.0f) {
                    CameraControllerNew.ListenStickers = false;
                    FinishMission();
                }
            }
        }
    }

    /// <summary>
    /// Shifts a spawn x so that an object moving at speed is about DISTANCE_FROM_SOLRIZO ahead of
    /// the player when they meet. Leaves x unchanged when the player is not moving right.
    /// </summary>
    private void CorrectPosition(ref float x, float speed) {
        PlayObject p = GameInfo.GetInstance().Player;

        float px = p.transform.position.x;
        float distance = px + DISTANCE_FROM_SOLRIZO - x;
        float timeToDestination = 0.0f;

        float vx = p.rigidbody.velocity.x;

        if (vx <= 0.0f) {
            return; // Смысла этим заниматься нет
        }

        timeToDestination = distance / vx; // Время которое уйдет на то, чтобы появиться перед персом

        x = x + speed * timeToDestination;
    }
	
	public int CoinsCount {
		get {return coinsCount;}
	}
}
