/*
 * Runs an in-game developer panel drawn with Unity's immediate-mode GUI, used to toggle cheats,
 * spawn objects, tweak tuning values and quality switches, and change scenes or time scale. Start
 * registers the component with MainThread and disables it, so OnGUI and LateUpdate stay idle until
 * LevelStart builds devModeButtonInfo and the devButtons list and re-enables it. Each GUI event,
 * OnGUI rebuilds the styles, scales the GUI matrix and, when a player exists, draws buttons
 * through ShowButtons and runs Process. A click goes to OnClick, which flips the button's
 * activated flag and then acts on its ButtonType. Process spawns prefabs for active spawn buttons
 * and mirrors game state into some flags, and LateUpdate freezes time while the panel is open and
 * keeps god mode going.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives level and player lifecycle callbacks through IMainThread once registered in Start:
/// LevelStart rebuilds the panel and PlayerDeathStart stops Process.
/// </summary>
public class DeveloperMenu : MonoBehaviour, IMainThread
{

	#region Classes

	/// <summary>
	/// Класс описывающий данные кнопку меню
	/// </summary>
	private class ButtonInfo
    {
        public string text;
        public Rect position;
        /// <summary>
        /// Drives the on/off style and is flipped on every click; one-shot cases set it back to
        /// false, and Process overwrites it every frame for the SheepAdd and Hermes buttons.
        /// </summary>
        public bool activated;
        public ButtonType type;

        public ButtonInfo(string buttonText, Rect buttonPosition, ButtonType buttonType)
        {
            text = buttonText;
            position = buttonPosition;
            type = buttonType;
            activated = false;
        }
    }

	/// <summary>
	/// Класс-прокладка для кнопок которые просто устанавливают игре тайм скалу равную задному значению
	/// </summary>
	private class GameButtonInfo : ButtonInfo
	{
		/// <summary>
		/// Only the TimeScale case in OnClick reads this as a time scale, and Process reads it as
		/// the spawn interval in seconds for GameObjectButtonInfo; the other buttons carry 0.5 that
		/// nothing in this class reads.
		/// </summary>
		public float time;

		public GameButtonInfo(string buttonText, Rect buttonPosition, float timeCount, ButtonType buttonType) : base(buttonText, buttonPosition, buttonType)
		{
			time = timeCount;
		}
	}

	/// <summary>
	/// Класс кнопок спавнящих объекты в игре
    /// </summary>
	private class GameObjectButtonInfo : GameButtonInfo
	{
		public string prefabName;

		/// <summary>
		/// Added to a base point at the player's x and z and the ground's y plus 2. The random
		/// parts given in LevelStart are rolled once there, so every spawn from a button reuses the
		/// same offset until the next LevelStart.
		/// </summary>
		public Vector3 gameObjectOffset;
		public float lastAddedTime;

		public GameObjectButtonInfo(string buttonText, Rect buttonPosition, float timeCount, ButtonType buttonType, string prefab, Vector3 offset) : base(buttonText, buttonPosition, timeCount, buttonType)
		{
			prefabName = prefab;
			gameObjectOffset = offset;
			// Starting from creation time means a button activated long after LevelStart spawns on
			// the first Process pass. For example, Sheep (interval 5) created at t=10 and switched
			// on at t=30 spawns at once, then again at t=35.
			lastAddedTime = Time.time;
		}
	}

    #endregion

    #region Variables

    /// <summary>
    /// SetNight's member name is also used as that button's label in LevelStart, so renaming it
    /// changes the on-screen text.
    /// </summary>
    private enum ButtonType
	{
		ResetPlayerPrefs,
		GameObjectAdd,
		SheepAdd,
		GoldAdd,
		DevMode,
		DropBonus,
		God,
		Speed,
		TimeScale,
		LevelSwitch,
		HighScore,
		Hermes,
		HermesMakeEasier,
		Music,
		BattleHermes,
		SwitchBG,
		SetNight,
		BuyEventHelmets,

		// PROPERTIES
		IncreaseLevitation,
		DecreaseLevitation,
		IncreaseJump,
		DecreaseJump,
		IncreaseMaxJump,
		DecreaseMaxJump,
		IncreaseJumpSheep,
		DecreaseJumpSheep,
		IncreaseMaxJumpSheep,
		DecreaseMaxJumpSheep,
		IncreaseSpeedCloak,
		DecreaseSpeedCloak,
		IncreaseSpeedCloakInSreen,
		DecreaseSpeedCloakInSreen,
		IncreaseSpeedHermes,
		DecreaseSpeedHermes,
		IncreaseChanceBonusShield,
		DecreaseChanceBonusShield,
		IncreaseChanceBonusTime,
		DecreaseChanceBonusTime,
		IncreaseChanceBonusMagnet,
		DecreaseChanceBonusMagnet,

		// QUALITY
		QualityBuildings,
		QualityTrees,
		QualitySkyObjects,
		QualityDayNight,
		QualitySeatingDecorations,
		QualitySeatingObjects,
		QualityParticles,
		QualitySeatingPlace,

		Quit
	}
  
	private bool god;
	/// <summary>
	/// Set by PlayerDeathStart and cleared in LevelStart. While set, Process returns at the first
	/// list entry that isn't SheepAdd, so spawning stops and, given the list order, so does the
	/// Hermes sync.
	/// </summary>
	private bool dead;
    		
	/// <summary>
	/// Velocity coefficient saved when MaxSpeed is switched on, written back when it is switched
	/// off.
	/// </summary>
	private float lastCoef;
	/// <summary>
	/// Time scale picked with the Time buttons; OnClick reapplies it whenever the panel is closed,
	/// and LevelStart resets it to 1.
	/// </summary>
	private float chosenTimeScale = 1f;
	private const string MAIN_LEVEL_NAME = "SceneChoose";

	/// <summary>
	/// Rebuilt in LevelStart; its order is both the draw order and the order Process walks. Several
	/// entries share GameObjectAdd or TimeScale, so GetButtonByType is only meaningful for unique
	/// types.
	/// </summary>
	private List< ButtonInfo > devButtons;
	/// <summary>
	/// Kept outside devButtons so it is drawn even while the panel is closed; its activated flag is
	/// what opens the panel and freezes time.
	/// </summary>
	private ButtonInfo devModeButtonInfo;

	private bool enabledGodMode;
	private bool enabledDropBonus;

	// button styles
	private GUIStyle styleOn;
	private GUIStyle styleOff;

	/// <summary>
	/// Set true the first time the DevMode button is clicked and false again only by LevelStart;
	/// closing the panel leaves it true.
	/// </summary>
	public static bool Activated { get; set; }

	/// <summary>
	/// Shared fallback from GetButtonByType, so label writes for a type absent from devButtons land
	/// here instead of failing on null.
	/// </summary>
	private static ButtonInfo nullBtn = new ButtonInfo( "empty", new Rect( 0, 0, 0, 0 ), ButtonType.Music );
    #endregion

    /// <summary>
    /// GUI.Button returns true only for the GUI event in which the click happens, so callers act
    /// once per click.
    /// </summary>
    private bool ShowButton(ButtonInfo buttonInfo)
    {
        return GUI.Button(buttonInfo.position, buttonInfo.text, buttonInfo.activated ? styleOn : styleOff);
    }

    /// <summary>
    /// Chosen only when the argument's static type is GameObjectButtonInfo; devButtons holds
    /// ButtonInfo, so ShowButtons always reaches the other overload.
    /// </summary>
    private bool ShowButton(GameObjectButtonInfo buttonInfo)
    {
        return GUI.Button(buttonInfo.position, buttonInfo.text, buttonInfo.activated ? styleOn : styleOff);
    }

    
    #region Encapsulated

    /// <summary>
    /// Linear scan returning the first button of the given type, or nullBtn when none matches.
    /// </summary>
    private ButtonInfo GetButtonByType( ButtonType type )
    {
	    foreach ( var buttonInfo in devButtons )
	    {
	        if ( buttonInfo.type == type )
	        {
		        return buttonInfo;
	        }
	    }
	    return nullBtn;
    }
    
    #endregion

    #region Button Click Actions

    /// <summary>
    /// Обработка нажатий кнопки на экране 
    /// </summary>
    private void OnClick(ButtonInfo button)
    {
        // Flipped before the switch so toggle cases read the new state; one-shot cases clear it
        // again after acting.
        button.activated = !button.activated;

        // While the DevMode toggle is off, any click restores the time scale chosen with the Time
        // buttons. While it is on,
        // LateUpdate forces timeScale to 0 each frame, so this reset only matters once the panel
        // is closed.
        if (!devModeButtonInfo.activated)
            Time.timeScale = chosenTimeScale;
       
        switch (button.type)
        {
#region UTIL

			// Удаляем все Pref'ы и перезагружаем
			case ButtonType.ResetPlayerPrefs:
            {
                // Preferences are wiped before the reload so the reloaded scene starts from empty
                // preferences in survival mode.
                PlayerPrefsWrapper.DeleteAll();
                LevelController.SetSurvival();
                Application.LoadLevel( Application.loadedLevel );
                break;
            }
#endregion

#region OBJECT ADDITION

			// спавн препятствий происходит в Process
			case ButtonType.GameObjectAdd:
			// Both only need the flipped flag: Process spawns for GameObjectAdd, and ShowButtons
			// and LateUpdate handle DevMode.
			case ButtonType.DevMode:
			{
				break;
			}

			// только по нажитию на кнопку конвертим плеера в всадника или обратно
			case ButtonType.SheepAdd:
			{
				// Converts by the player's concrete type: a Player becomes a sheep rider at its
				// current position and collider bottom, a PlayerSheepRider goes back to a Player.
				// Process then mirrors the result into this button's flag.
				if ( GameInfo.GetInstance().Player is Player )
				{
					(GameInfo.GetInstance().Player as Player).ChangeToSheepRider(
						GameInfo.GetInstance().Player.transform.position,
						(GameInfo.GetInstance().Player as Player).GetColliderBottom(),
						PlayerSheepRider.SheepTypeEnum.SHEEP);
				}
				else if ( GameInfo.GetInstance().Player is PlayerSheepRider )
				{
					(GameInfo.GetInstance().Player as PlayerSheepRider).ChangeToPlayer();
				}
				break;
			}

			// Только по нажатию
			case ButtonType.GoldAdd:
			{
				// The new total is pushed to the marketplace right away; this button's flag is not
				// cleared, so its highlight alternates on each click.
				GameInfo.TotalCoin += 100000;
				MarketPlace.Instance.SetCoin( GameInfo.TotalCoin, false, false, 1f );
				break;
			}

#endregion

#region CHEATS

			// Режим бога (пока только для плеера)
			case ButtonType.God:
			{
				// Only stored here; LateUpdate applies it each frame.
				enabledGodMode = button.activated;
				break;
			}

			// Дропается ли бонус со всех берегов или только с текущего
			case ButtonType.DropBonus:
			{
				enabledDropBonus = button.activated;
				// Copied to the static Runner flag, which keeps its value across LevelStart even
				// though enabledDropBonus is reset there.
				Runner.dropFromAllRanners = enabledDropBonus;
				break;
			}

			// Повышаем скорость на максимум
			case ButtonType.Speed:
            {
                if (button.activated)
                {
                    // Saves the current coefficient before forcing 1, so switching off restores
                    // it; for example 0.4 becomes 1 and then goes back to 0.4.
                    lastCoef = PlayerVelocityInfo.Instance.VelocityCoef;
                    PlayerVelocityInfo.Instance.VelocityCoef = 1f;
                }
                else
                    PlayerVelocityInfo.Instance.VelocityCoef = lastCoef;

                break;
            }

            // Изменяем время
            case ButtonType.TimeScale:
			{
				// Both Time buttons toggle independently: turning on 50%, then 10%, then turning
				// 10% off gives 1 while 50% still shows as on. With the panel open, LateUpdate
				// holds timeScale at 0, so the choice shows once the panel closes.
				if ( button is GameButtonInfo )
				{
					chosenTimeScale = button.activated ? (button as GameButtonInfo).time : 1;
					Time.timeScale = chosenTimeScale;
				}

				break;
            }

#endregion

#region T&&Q FUNCTION

			// Работа уровня
			case ButtonType.LevelSwitch:
			{
				// The flag starts from LevelController.enabled in LevelStart, so the first click
				// does the opposite of the current state.
				if ( button.activated )
					LevelController.Instance.Resume();
				else LevelController.Instance.Pause();
				break;
			}

			// Кнопка хайскора, просто сбрасывается
			case ButtonType.HighScore:
			{
				button.activated = false;
				break;
			}

#endregion

#region HERMES

			// Преследование Гермесом
			case ButtonType.Hermes:
			{
				if ( button.activated )
				{
					// Process overwrites this flag with Germes.IsEnable() every frame, so the
					// button reflects the real state rather than the last click.
					Germes.ForceEnable();
				}
				else
				{
					Germes.ForceDisable();
				}

				break;
			}

			// Понижаем сложность преследования
			case ButtonType.HermesMakeEasier:
			{
				if ( button.activated )
				{
					Germes.GermesController.MakeEasier( true );
				}
				else
				{
					Germes.GermesController.MakeEasier( false );
				}
				break;
			}

#endregion

#region MUSIC

			// Переключение музыки
			case ButtonType.Music:
			{
				// On plays the fast theme at full volume; off goes back to the normal theme at
				// half volume.
				MusicPlayer.Instance.StartMusic( button.activated ? "Music/theme_run_fast_2_1" : "Music/theme_run" );
                MusicPlayer.Instance.MusicVolume = (button.activated) ? 1f : 0.5f;
				break;
			}

			// Бьем Гермеса
			case ButtonType.BattleHermes:
			{
				// A battle starts only if at least one run has happened, no battle event is in
				// progress and the player isn't tagged PlayerFall; the flag is cleared either way,
				// making this a momentary button.
				if ( GameInfo.GetInstance().GetRun() < 1 || Cmp_BattleGermesGame.Instance.curState != Cmp_BattleGermesGame.BattleEvent.NONE ||
				     GameInfo.GetInstance().Player.tag == "PlayerFall" )
				{
				}
				else
				{
					Germes.GermesController.ForceStartBattle();
				}
				button.activated = false;
				break;
			}

#endregion

#region OLYMPUS STADION SPECIFIC

			// Меням фон
			case ButtonType.SwitchBG:
			{
				// One-shot action; clearing the flag keeps the button drawn in the off style.
				BackgroundController.Instance.SwitchBackground();
				button.activated = false;
				break;
			}

			// Смена времени суток
			case ButtonType.SetNight:
			{
				StadionManager.DEBUG_SetNight();
				button.activated = false;
				break;
			}

			// Покупаем все ивент каски
			case ButtonType.BuyEventHelmets:
			{
				PopupGiftManager.Instance.EarnAllHelmets();
				Debug.LogWarning( "All event helmets earned" );
				button.activated = false;
				break;
			}

#endregion

			#region PROPERTIES

			case ButtonType.IncreaseLevitation:
			{
				// Each Increase/Decrease pair steps a static value (0.2 for power, 0.05 for times
				// and speeds, 10 for chances) and writes the result into the Increase button's
				// label only. The "F" format uses the culture's default decimals, so a total of
				// 1.2 shows as "+ : 1.20" under the invariant culture.
				PropertiesResolverLevitation.ValuePowerBonus += 0.2f;
				GetButtonByType( ButtonType.IncreaseLevitation ).text = "+ : " + PropertiesResolverLevitation.ValuePowerTotal.ToString("F");
				button.activated = false;
				break;
			}
			case ButtonType.DecreaseLevitation:
			{
				PropertiesResolverLevitation.ValuePowerBonus -= 0.2f;
				GetButtonByType( ButtonType.IncreaseLevitation ).text = "+ : " + PropertiesResolverLevitation.ValuePowerTotal.ToString("F");
				button.activated = false;
				break;
			}

			case ButtonType.IncreaseJump:
			{
				PropertiesResolverJump.ValuePowerBonus += 0.2f;
				GetButtonByType( ButtonType.IncreaseJump ).text = "+ : " + PropertiesResolverJump.ValuePowerTotal.ToString("F");
				button.activated = false;
				break;
			}

			case ButtonType.DecreaseJump:
			{
				PropertiesResolverJump.ValuePowerBonus -= 0.2f;
				GetButtonByType( ButtonType.IncreaseJump ).text = "+ : " + PropertiesResolverJump.ValuePowerTotal.ToString("F");
				button.activated = false;
				break;
			}

			case ButtonType.IncreaseMaxJump:
			{
				PropertiesResolverJump.ValueTimeMaxJump += 0.05f;
				// Unlike the power pairs, the max-jump pairs show the stepped value itself rather
				// than a separate total.
				GetButtonByType( ButtonType.IncreaseMaxJump ).text = "+ : " + PropertiesResolverJump.ValueTimeMaxJump.ToString("F");
				button.activated = false;
				break;
			}

			case ButtonType.DecreaseMaxJump:
			{
				PropertiesResolverJump.ValueTimeMaxJump -= 0.05f;
				GetButtonByType( ButtonType.IncreaseMaxJump ).text = "+ : " + PropertiesResolverJump.ValueTimeMaxJump.ToString("F");
				button.activated = false;
				break;
			}

			case ButtonType.IncreaseJumpSheep:
			{
				PropertiesResolverJump.ValuePowerBonusSheep += 0.2f;
				GetButtonByType( ButtonType.IncreaseJumpSheep ).text = "+ : " + PropertiesResolverJump.ValuePowerTotalSheep.ToString("F");
				button.activated = false;
				break;
			}
			
			case ButtonType.DecreaseJumpSheep:
			{
				PropertiesResolverJump.ValuePowerBonusSheep -= 0.2f;
				GetButtonByType( ButtonType.IncreaseJumpSheep ).text = "+ : " + PropertiesResolverJump.ValuePowerTotalSheep.ToString("F");
				button.activated = false;
				break;
			}

			case ButtonType.IncreaseMaxJumpSheep:
			{
				PropertiesResolverJump.ValueTimeMaxJumpSheep += 0.05f;
				GetButtonByType( ButtonType.IncreaseMaxJumpSheep ).text = "+ : " + PropertiesResolverJump.ValueTimeMaxJumpSheep.ToString("F");
				button.activated = false;
				break;
			}
			
			case ButtonType.DecreaseMaxJumpSheep:
			{
				PropertiesResolverJump.ValueTimeMaxJumpSheep -= 0.05f;
				GetButtonByType( ButtonType.IncreaseMaxJumpSheep ).text = "+ : " + PropertiesResolverJump.ValueTimeMaxJumpSheep.ToString("F");
				button.activated = false;
				break;
			}

			case ButtonType.IncreaseSpeedCloak:
			{
				PropertiesResolverLevitation.ValueViewCloakSpeedPowerUpCloak += 0.05f;
				GetButtonByType( ButtonType.IncreaseSpeedCloak ).text = "+ : " + PropertiesResolverLevitation.ValueViewCloakSpeedTotal.ToString("F");
				button.activated = false;
				break;
			}
			
			case ButtonType.DecreaseSpeedCloak:
			{
				PropertiesResolverLevitation.ValueViewCloakSpeedPowerUpCloak -= 0.05f;
				GetButtonByType( ButtonType.IncreaseSpeedCloak ).text = "+ : " + PropertiesResolverLevitation.ValueViewCloakSpeedTotal.ToString("F");
				button.activated = false;
				break;
			}

			case ButtonType.IncreaseSpeedCloakInSreen:
			{
				PropertiesResolverLevitation.ValueViewInScreenCloakSpeedPowerUpCloak += 0.05f;
				GetButtonByType( ButtonType.IncreaseSpeedCloakInSreen ).text = "+ : " + PropertiesResolverLevitation.ValueViewInScreenCloakSpeedTotal.ToString("F");
				button.activated = false;
				break;
			}
			
			case ButtonType.DecreaseSpeedCloakInSreen:
			{
				PropertiesResolverLevitation.ValueViewInScreenCloakSpeedPowerUpCloak -= 0.05f;
				GetButtonByType( ButtonType.IncreaseSpeedCloakInSreen ).text = "+ : " + PropertiesResolverLevitation.ValueViewInScreenCloakSpeedTotal.ToString("F");
				button.activated = false;
				break;
			}

			case ButtonType.IncreaseSpeedHermes:
			{
				PropertiesResolverHermes.ValueCatchSpeed += 0.05f;
				GetButtonByType( ButtonType.IncreaseSpeedHermes ).text = "+ : " + PropertiesResolverHermes.ValueCatchSpeed.ToString("F");
				button.activated = false;
				break;
			}
			
			case ButtonType.DecreaseSpeedHermes:
			{
				PropertiesResolverHermes.ValueCatchSpeed -= 0.05f;
				GetButtonByType( ButtonType.IncreaseSpeedHermes ).text = "+ : " + PropertiesResolverHermes.ValueCatchSpeed.ToString("F");
				button.activated = false;
				break;
			}

			case ButtonType.IncreaseChanceBonusShield:
			{
				// Chance pairs step by 10 and show the shield's total chance, not the stepped
				// power-up part.
				PropertiesResolverShield.ValueViewChancePowerUp += 10;
				GetButtonByType( ButtonType.IncreaseChanceBonusShield ).text = "+ : " + PropertiesResolverShield.ValueViewChanceTotal.ToString("F");
				button.activated = false;
				break;
			}
			
			case ButtonType.DecreaseChanceBonusShield:
			{
				PropertiesResolverShield.ValueViewChancePowerUp -= 10;
				GetButtonByType( ButtonType.IncreaseChanceBonusShield ).text = "+ : " + PropertiesResolverShield.ValueViewChanceTotal.ToString("F");
				button.activated = false;
				break;
			}

			case ButtonType.IncreaseChanceBonusTime:
			{
				PropertiesResolverTime.ValueViewChancePowerUp += 10;
				GetButtonByType( ButtonType.IncreaseChanceBonusTime ).text = "+ : " + PropertiesResolverTime.ValueViewChanceTotal.ToString("F");
				button.activated = false;
				break;
			}
			
			case ButtonType.DecreaseChanceBonusTime:
			{
				PropertiesResolverTime.ValueViewChancePowerUp -= 10;
				GetButtonByType( ButtonType.IncreaseChanceBonusTime ).text = "+ : " + PropertiesResolverTime.ValueViewChanceTotal.ToString("F");
				button.activated = false;
				break;
			}

			case ButtonType.IncreaseChanceBonusMagnet:
			{
				PropertiesResolverMagnet.ValueViewChancePowerUp += 10;
				GetButtonByType( ButtonType.IncreaseChanceBonusMagnet ).text = "+ : " + PropertiesResolverMagnet.ValueViewChanceTotal.ToString("F");
				button.activated = false;
				break;
			}
			
			case ButtonType.DecreaseChanceBonusMagnet:
			{
				PropertiesResolverMagnet.ValueViewChancePowerUp -= 10;
				GetButtonByType( ButtonType.IncreaseChanceBonusMagnet ).text = "+ : " + PropertiesResolverMagnet.ValueViewChanceTotal.ToString("F");
				button.activated = false;
				break;
			}

			#endregion

			#region QUALITY

			// !!!!! NOTE !!!!!
			// Все переключения графики НЕ перезагружают уровень, поэтому они совмещены по возможности!

			case ButtonType.QualityBuildings:
			{
				// Quality toggles pass the flag straight to QualityEnabler; per the note above, no
				// reload follows, so the change applies however QualityEnabler consumes it.
				QualityEnabler.EnableBuildings = button.activated;
				break;
			}

			case ButtonType.QualityTrees:
			{
				QualityEnabler.EnableTrees = button.activated;
				break;
			}

			case ButtonType.QualitySkyObjects:
			{
				QualityEnabler.EnableBackgroundObjects = button.activated;
				break;
			}

			case ButtonType.QualityDayNight:
			{
				QualityEnabler.EnableNight = button.activated;
				break;
			}

			case ButtonType.QualitySeatingDecorations:
			{
				QualityEnabler.EnableSeatingDecoration = button.activated;
				break;
			}

			case ButtonType.QualitySeatingObjects:
			{
				QualityEnabler.EnableSeatingObjects = button.activated;
				break;
			}

			case ButtonType.QualityParticles:
			{
				QualityEnabler.EnableParticles = button.activated;
				break;
			}
	        case ButtonType.QualitySeatingPlace:
	        {
                QualityEnabler.EnableSeatingPlace = button.activated;
                break;
	        }
            #endregion

			// Выход в меню выбора
			case ButtonType.Quit:
			{
				// Loads the selection scene by name, so MAIN_LEVEL_NAME must match a scene in the
				// build.
				Application.LoadLevel( MAIN_LEVEL_NAME );
				break;
			}
        }
    }

    #endregion

    #region Unity

    /// <summary>
    /// Clicking the DevMode button opens or closes the panel through OnClick; closing it restores
    /// chosenTimeScale there. Its label becomes "!DevMode" after the first click and is not
    /// switched back. The other buttons are drawn and clicked only while the panel is open.
    /// </summary>
    private void ShowButtons()
	{
		if ( ShowButton( devModeButtonInfo ) )
        {
            OnClick(devModeButtonInfo);
            devModeButtonInfo.text = "!DevMode";

            Activated = true;
        }

        if ( devModeButtonInfo.activated )
		{
	        for ( int i = 0; i < devButtons.Count; i ++ )
            {
                if ( ShowButton( devButtons[i] ) )
					OnClick( devButtons[i] );
            }
        }
    }

    /// <summary>
    /// Called from OnGUI, so it runs once per GUI event rather than once per frame; the interval
    /// check keeps spawns throttled regardless.
    /// </summary>
    private void Process()
	{
        for ( int i = 0; i < devButtons.Count; i ++ )
        {
			if ( devButtons[i].type == ButtonType.SheepAdd )
				devButtons[i].activated = GameInfo.GetInstance().Player is PlayerSheepRider;
			else
			{
				if ( devButtons[i].type == ButtonType.Hermes )
					devButtons[i].activated = Germes.IsEnable();

				if ( dead )
					return;

				// Каждый кадр проверем только активные кнопки
				if ( devButtons[i].activated && devButtons[i] is GameObjectButtonInfo )
				{
					var goButtonInfo = devButtons[i] as GameObjectButtonInfo;

					// Time.time is scaled, so nothing spawns while the open panel holds timeScale
					// at 0; spawn buttons left on keep spawning after the panel closes.
					if ( Time.time - goButtonInfo.lastAddedTime >= goButtonInfo.time )
					{
						goButtonInfo.lastAddedTime = Time.time;

						// Example: player at x=100, z=0 with ground at y=0 and Runner's offset
						// (15,0,0) spawns at (115,2,0).
						Vector3 offset = new Vector3( GameInfo.GetInstance().Player.transform.position.x, Ground.GetInstance().transform.position.y + 2, GameInfo.GetInstance().Player.transform.position.z );
						offset += goButtonInfo.gameObjectOffset;
						PlayObjectStorage.GetInstance().CreatePlayObjectByName( goButtonInfo.prefabName, offset, Quaternion.identity, null, false );
					}
				}
			}
        }
    }

    /// <summary>
    /// Disabling here keeps OnGUI and LateUpdate from dereferencing devModeButtonInfo before
    /// LevelStart creates it.
    /// </summary>
    private void Start()
    {
        MainThread.GetInstance().AddListener(this);
        enabled = false;
    }

    #endregion

    #region Interface realizations

    /// <summary>
    /// Rebuilds every button with fresh state on each level start. Layout uses columns at x=0, 100
    /// and 200 and rows at offsetY plus a multiple of 44 in a 1024-wide reference space that OnGUI
    /// scales; for example DevMode sits at (0,144) and Quit at (200,144).
    /// </summary>
    public void LevelStart()
    {
		enabled = true;

        float buttonWidth = 100;
		float buttonHeight = 44;
        float offsetY = 100;

        //Dev
        devModeButtonInfo = new ButtonInfo("DevMode", new Rect(0, offsetY + buttonHeight * 1, buttonWidth, buttonHeight), ButtonType.DevMode);
	    
		// Все кнопки
        devButtons = new List<ButtonInfo>();
        GameInfo.GetInstance().Player = GameInfo.GetInstance().Player;

		float s_offset_x = 40; // смещение спавна по X
	    float s_time = 5; // 5 s - время до спавна некоторых объектов (дабы можно было сделать что то xD)

        // Удаляем все Prefs и перезагружаемся
        devButtons.Add(new ButtonInfo("Reset Game", new Rect(buttonWidth * 2, offsetY, buttonWidth, buttonHeight), ButtonType.ResetPlayerPrefs));
        // Выход в меню выбора
        devButtons.Add(new ButtonInfo("Quit", new Rect(buttonWidth * 2, offsetY + buttonHeight, buttonWidth, buttonHeight), ButtonType.Quit));

        // Hardcode !
        devButtons.Add(new ButtonInfo("BattleGermes", new Rect(0, offsetY, buttonWidth, buttonHeight), ButtonType.BattleHermes));
        devButtons.Add(new ButtonInfo("SwitchBG", new Rect(0, offsetY - buttonHeight, buttonWidth, buttonHeight), ButtonType.SwitchBG));
        devButtons.Add(new ButtonInfo(ButtonType.SetNight.ToString(), new Rect(buttonWidth, offsetY - buttonHeight, buttonWidth, buttonHeight), ButtonType.SetNight));
        devButtons.Add(new GameObjectButtonInfo("Runner", new Rect(0, offsetY + buttonHeight*2, buttonWidth, buttonHeight), 1.2f, ButtonType.GameObjectAdd, "_obstacles/Runner", new Vector3(15, 0, 0)));
        // Random.Range is evaluated once per button here, not per spawn.
        devButtons.Add(new GameObjectButtonInfo("Barrier", new Rect(0, offsetY + buttonHeight*3, buttonWidth, buttonHeight), 1.3f, ButtonType.GameObjectAdd, "_obstacles/Barrier", new Vector3(s_offset_x + UnityEngine.Random.Range(-5f, 5f), 0, 0)));
        devButtons.Add(new GameObjectButtonInfo("Sheep", new Rect(0, offsetY + buttonHeight*4, buttonWidth, buttonHeight), s_time, ButtonType.GameObjectAdd, "_obstacles/Sheep", new Vector3(s_offset_x + UnityEngine.Random.Range(-5f, 5f), 0, 0)));
        devButtons.Add(new GameObjectButtonInfo("Power", new Rect(0, offsetY + buttonHeight*5, buttonWidth, buttonHeight), s_time, ButtonType.GameObjectAdd, "_obstacles/PowerLifter", new Vector3(s_offset_x + UnityEngine.Random.Range(-5f, 5f), 0, 0)));
        devButtons.Add(new GameObjectButtonInfo("Ropes", new Rect(0, offsetY + buttonHeight*6, buttonWidth, buttonHeight), s_time, ButtonType.GameObjectAdd, "_obstacles/Ropers5", new Vector3(s_offset_x + UnityEngine.Random.Range(-5f, 5f), 0, 0)));
        devButtons.Add(new GameObjectButtonInfo("Bull", new Rect(0, offsetY + buttonHeight*7, buttonWidth, buttonHeight), s_time, ButtonType.GameObjectAdd, "_obstacles/BullMan", new Vector3(s_offset_x + UnityEngine.Random.Range(-5f, 5f), 0, 0)));
        devButtons.Add(new GameObjectButtonInfo("Time", new Rect(buttonWidth, offsetY + buttonHeight*1, buttonWidth, buttonHeight), s_time, ButtonType.GameObjectAdd, "_obstacles/bonusTime", new Vector3(20, 0, 0)));
        devButtons.Add(new GameObjectButtonInfo("Shield", new Rect(buttonWidth, offsetY + buttonHeight*2, buttonWidth, buttonHeight), s_time, ButtonType.GameObjectAdd, "_obstacles/bonusShield", new Vector3(20, 0, 0)));
        devButtons.Add(new GameObjectButtonInfo("Magnit", new Rect(buttonWidth, offsetY + buttonHeight*3, buttonWidth, buttonHeight), s_time, ButtonType.GameObjectAdd, "_obstacles/bonusMagnet", new Vector3(20, 0, 0)));
        devButtons.Add(new GameObjectButtonInfo("HappySheep", new Rect(buttonWidth * 2, offsetY + buttonHeight*7, buttonWidth, buttonHeight), s_time, ButtonType.GameObjectAdd, "_obstacles/SheepHappy", new Vector3(s_offset_x + UnityEngine.Random.Range(-5f, 5f), 0, 0)));
        devButtons.Add(new GameObjectButtonInfo("Sheepocabra", new Rect(buttonWidth * 2, offsetY + buttonHeight*8, buttonWidth, buttonHeight), s_time, ButtonType.GameObjectAdd, "_obstacles/Sheepocabra", new Vector3(s_offset_x + UnityEngine.Random.Range(-5f, 5f), 0, 0)));

		// Кнопки для разных тестов
        devButtons.Add(new ButtonInfo("God", new Rect(0, offsetY + buttonHeight * 8, buttonWidth, buttonHeight), ButtonType.God));
        devButtons.Add(new ButtonInfo("DropBonus", new Rect(buttonWidth, offsetY + buttonHeight * 7, buttonWidth, buttonHeight), ButtonType.DropBonus));
        devButtons.Add(new ButtonInfo("MaxSpeed", new Rect(0, offsetY + buttonHeight * 9, buttonWidth, buttonHeight), ButtonType.Speed));
        devButtons.Add(new GameButtonInfo("Get Sheep", new Rect(0, offsetY + buttonHeight * 10, buttonWidth, buttonHeight), 0.5f, ButtonType.SheepAdd));
        devButtons.Add(new GameButtonInfo("Get Coins", new Rect(buttonWidth, offsetY + buttonHeight * 10, buttonWidth, buttonHeight), 0.5f, ButtonType.GoldAdd));
        devButtons.Add( new GameButtonInfo("Buy Event Helmets", new Rect(buttonWidth, offsetY + buttonHeight * 11, buttonWidth * 2, buttonHeight), 0.5f, ButtonType.BuyEventHelmets));

        // Уровень вкл/выкл (dirty)
        var levelS = new ButtonInfo("Level", new Rect(buttonWidth, offsetY + buttonHeight * 4, buttonWidth, buttonHeight), ButtonType.LevelSwitch);
        // Seeds the Level toggle from the controller's current enabled state so the first click
        // has the right effect.
        levelS.activated = LevelController.Instance.enabled;
        devButtons.Add(levelS);

        // Включаем/выключаем Гермеса
        levelS = new ButtonInfo("Hermes", new Rect(buttonWidth, offsetY + buttonHeight * 5, buttonWidth, buttonHeight), ButtonType.Hermes);
        // Seeded from the current Hermes state; Process keeps it in sync afterwards.
        levelS.activated = Germes.IsEnable();
        devButtons.Add(levelS);

        levelS = new ButtonInfo("MakeEasier", new Rect(buttonWidth + buttonWidth, offsetY + buttonHeight * 5, buttonWidth, buttonHeight), ButtonType.HermesMakeEasier);
        devButtons.Add(levelS);

        // Врубаем музычку
        levelS = new ButtonInfo("Music", new Rect(buttonWidth, offsetY + buttonHeight * 6, buttonWidth, buttonHeight), ButtonType.Music);
        devButtons.Add(levelS);

        // Кнопки жезни нам в отладке
        devButtons.Add(new GameButtonInfo("Time 50%", new Rect(buttonWidth, offsetY + buttonHeight * 8, buttonWidth, buttonHeight), 0.5f, ButtonType.TimeScale));
        devButtons.Add(new GameButtonInfo("Time 10%", new Rect(buttonWidth, offsetY + buttonHeight * 9, buttonWidth, buttonHeight), 0.1f, ButtonType.TimeScale));

        // Clears per-level state so a new level starts with the panel closed, normal time and no
        // cheats active.
        dead = false;
	    Activated = false;
	    chosenTimeScale = 1f;

		enabledGodMode = false;
		enabledDropBonus = false;
    }

	public void LevelEnd() { }

	public void PlayerFinish() {}

	public void PlayerDeath() { }

	/// <summary>
	/// Only death start matters here; it makes Process stop spawning until the next LevelStart.
	/// </summary>
	public void PlayerDeathStart() { dead = true; }

	private void OnGUI()
	{
	    // Active buttons draw as a yellow bold-italic text field, inactive ones as a cyan box.
	    styleOn = new GUIStyle("TextField") {
	                                            normal = { textColor = Color.yellow },
	                                            alignment = TextAnchor.MiddleCenter,
	                                            fontStyle = FontStyle.BoldAndItalic
	                                        };
	    styleOff = new GUIStyle("box") {
	                                       normal = { textColor = Color.cyan },
	                                       alignment = TextAnchor.MiddleCenter
	                                   };

	    // Scales the 1024-wide layout to the screen, with vertical scale at 90% of horizontal: at
	    // 2048 pixels wide, scale is 2 and y is 1.8, so a 44-high button draws about 79 pixels
	    // high.
	    float scale = DeveloperMenu.GetScreenScale();
		GUI.matrix *= Matrix4x4.Scale(new Vector3(scale, scale*0.90f, scale));

		// Player's Unity object check fails when it is null or destroyed, so buttons and spawning
		// pause without a live player.
		if ( GameInfo.GetInstance() != null && GameInfo.GetInstance().Player )
		{
			 ShowButtons();
			 Process();
		}
    }

	public static float GetScreenScale()
	{
        return ((float)Screen.width) / 1024f;
    }

	private void LateUpdate()
	{
		// Repeated every frame so nothing else can unfreeze time while the panel is open; OnClick
		// restores the chosen scale once it closes.
		if ( devModeButtonInfo.activated )
			Time.timeScale = 0;

		// God mode applies only to a plain Player whose cloak is lost, and refreshing the
		// one-second invulnerability every frame keeps it going as long as that holds.
		if ( enabledGodMode && GameInfo.GetInstance() != null && GameInfo.GetInstance ().Player != null &&
			 GameInfo.GetInstance().Player is Player && PlayerCloakLife.CloakLost)
		{
			GameInfo.GetInstance().Player.SetInvulnerableTime(1.0f); // restart invulnerable with default time
		}
	}

	#endregion

}
