/*
 * After a won battle outside missions, draws a trophy by weighted chance: nothing, a magnet or
 * shield bonus, a power-up icon, a helmet outcome or a cloak. The trophy is attached beside a
 * bitmap text that an Interpolator moves on the UI camera. InterpolationEnd chains the Loop,
 * ShowUp and Hide states; when Hide ends, a magnet or shield is spawned into the world and the
 * trophy is destroyed. When a drawn trophy cannot be given, the handler calls itself to draw
 * again, bounded by recursuionsCount. The first-battle flag persists in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using ex2D.Core;
using UnityEngine;

public class Cmp_BattleBonus : ComponentBase, IInterpolationListener, IMainThread, IBattleGermesListener
{
	[SerializeField]
	private float chanceNONE;

	[SerializeField]
	private float chanceBonus;

	[SerializeField]
	private float chancePowerUp;

	[SerializeField]
	private float chanceHelmet;

	[SerializeField]
	private float chanceCloak;

	[SerializeField]
	private GameObject winBonusTextPrefab;

	private GameObject winBonusText;

	[SerializeField]
	private FM2_Icon[] powerUps;

	private FM2_Icon activeIcon;

	[SerializeField]
	private AnimationCurve crvShowUp;

	[SerializeField]
	private AnimationCurve crvHide;

	[SerializeField]
	private AnimationCurve crvCycle;

	[SerializeField]
	private Color winColorTop;

	[SerializeField]
	private Color winColorBot;

	private exSpriteFont bmpText;

	private Interpolator bmpTextInterpolator;

	private GameObject winBonus;

	private Type winBonusType;

	private bool isLevelRestarted;

	/// <summary>
	/// Camera-relative points passed through BmpTextManager.GetLocalToCameraCoord. Initialize
	/// recomputes to.x for the screen aspect.
	/// </summary>
	private Vector3 from = new Vector3(0.95f, 1.5f);

	private Vector3 to = new Vector3(0.6f, 0.55f);

	[SerializeField]
	private OutfitItem outfitForFirstBattle;

	/// <summary>
	/// Six weights indexed by outcome: 0 is a zero pad, then 1 none, 2 bonus, 3 power-up, 4 helmet,
	/// 5 cloak. CalculateBonusIndex overwrites the array with running sums, so it must be refilled
	/// before each draw.
	/// </summary>
	private float[] chanceArray = new float[6];

	/// <summary>
	/// Counts nested re-entries of BattleGermesEvent so that redraws stop after a few levels.
	/// </summary>
	private int recursuionsCount;

	private int lastChanceIndex = -1;

	private System.Random random = new System.Random();

	private static bool isFirstBattle = true;

	public Cmp_BattleBonus()
	{
	}

	private void Awake()
	{
		// The default of 1 counts as a first battle; case 4 stores 0 once that battle's trophy is
		// given.
		Cmp_BattleBonus.isFirstBattle = (PlayerPrefs.GetInt("fbattle", 1) > 0);
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			Cmp_BattleGermesGame component = this.playObject.GetComponent<Cmp_BattleGermesGame>();
			component.AddListener(this);
			// A string of spaces gives the text a width, which is later read from boundingRect to
			// place the trophy.
			this.bmpText = BmpTextManager.BuildText("           ", new Vector2(0.9f, 0.75f), this.winColorTop, this.winColorBot, exPlane.Anchor.MidRight);
			this.bmpTextInterpolator = this.bmpText.gameObject.GetComponent<Interpolator>();
			this.bmpTextInterpolator.Curve = this.crvShowUp;
			this.bmpTextInterpolator.LerpPosition = true;
			this.bmpTextInterpolator.LerpRotation = false;
			this.bmpTextInterpolator.LerpScale = false;
			this.bmpTextInterpolator.SetListener(this);
			MainThread.GetInstance().AddListener(this);
			int seed = DateTime.Now.Millisecond;
			this.random = new System.Random(seed);
			this.winBonusText = new GameObject("winTextEmpty");
			this.winBonusText.transform.parent = this.bmpText.transform;
			this.winBonusText.transform.position = Vector3.zero;
			this.winBonusText.transform.localPosition = new Vector3(-2f, 0.6f);
		}
		// Any trophy left from the previous run is destroyed when the component is re-initialized.
		if (this.winBonus != null)
		{
			UnityEngine.Object.Destroy(this.winBonus.gameObject);
		}
		// Both ends are set to the start point, so the text cannot move anywhere until a win
		// reconfigures it.
		this.bmpTextInterpolator.SetFrom(BmpTextManager.GetLocalToCameraCoord(this.from));
		this.bmpTextInterpolator.SetTo(BmpTextManager.GetLocalToCameraCoord(this.from));
		this.bmpText.gameObject.SetActiveRecursively(false);
		// Shifts the target with the aspect ratio. At 1920x1080, 0.75 * 1.7778 = 1.3333, so to.x =
		// 0.6 + 0.1 - 0.1333 = 0.5667; at 1024x768 the product is 1.0 and to.x stays 0.6.
		this.to.x = 0.6f + (0.1f - 0.1f * (0.75f * (float)Camera.main.pixelWidth / (float)Camera.main.pixelHeight));
	}

	public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data)
	{
		// Missions give no trophies. The check also returns once more than three nested draws are
		// in progress: counting from zero, a fifth entry sees 4 and returns.
		if (LevelController.IsMission || this.recursuionsCount > 3)
		{
			return;
		}
		bool flag = true;
		int num = -1;
		if (battleEvent == Cmp_BattleGermesGame.BattleEvent.Win)
		{
			this.recursuionsCount++;
			Dictionary<OutfitType, OutfitItem[]> possibleToAchive = OutfitManager.GetPossibleToAchive(OutfitItemAchieveType.WIN_BATTLE);
			OutfitItem[] array = possibleToAchive[OutfitType.HELMET];
			int num2 = -1;
			this.chanceArray[0] = 0f;
			this.chanceArray[1] = this.chanceNONE;
			this.chanceArray[2] = this.chanceBonus;
			this.chanceArray[3] = this.chancePowerUp;
			// The helmet weight is scaled by the resolver's coefficient; the cloak weight is
			// applied only under the condition below.
			this.chanceArray[4] = this.chanceHelmet * PropertiesResolverHermes.ValueHelmetsChanceCoefTotal;
			// The cape can only drop if the player lost one and no cloak pickup is already chasing
			// the hero to give it back.
			if (PlayerCloakLife.CloakLost && Cmp_BonusCloak.CurrentState != Cmp_BonusCloak.CloakState.PURSUIT)
			{
				this.chanceArray[5] = this.chanceCloak;
			}
			else
			{
				this.chanceArray[5] = 0f;
			}
			// With no helmet candidates the weight is zeroed, which also keeps array non-empty
			// whenever case 4 is reached by chance.
			if (array.Length < 1)
			{
				this.chanceArray[4] = 0f;
			}
			int num4 = this.CalculateBonusIndex();
			num2 = num4;
			// CalculateBonusIndex returns 0 when no band matches and 1 for "none". Both become 2,
			// so a draw always yields at least a magnet or shield.
			if (num2 < 2 || num >= 0)
			{
				num2 = 2;
			}
			num = -1;
			// The first battle overrides the draw: helmet when candidates exist, otherwise a
			// power-up.
			if (Cmp_BattleBonus.isFirstBattle)
			{
				if (array.Length > 0)
				{
					num2 = 4;
				}
				else
				{
					num2 = 3;
				}
			}
			this.lastChanceIndex = num2;
			// Starts the trophy half the text width to the left of the text's origin; each case
			// then sets its own y.
			Vector3 lhs = new Vector3(-((exPlane)this.bmpText).boundingRect.width * 0.5f, 0f);
			switch (num2)
			{
			case 1:
				flag = false;
				break;
			case 2:
				// NextDouble above one third gives a magnet about two times in three, a shield
				// otherwise.
				if ((float)this.random.NextDouble() > 0.33333334f)
				{
					this.winBonusType = typeof(BonusMagnet);
					this.winBonus = BonusMagnet.Instance.BuildUIIcon();
					Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofyType", "Bonus");
					Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofy", "Magnet");
				}
				else
				{
					this.winBonusType = typeof(BonusShield);
					this.winBonus = BonusShield.Instance.BuildUIIcon();
					Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofyType", "Bonus");
					Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofy", "Shield");
				}
				// An already active shield cannot be given, so the whole draw is repeated.
				// recursuionsCount is then reset to 0 and this call returns without showing
				// anything itself.
				if (this.winBonusType == typeof(BonusShield) && BonusShield.Instance.State == Bonus.States.Activated)
				{
					this.BattleGermesEvent(battleEvent, data);
					this.recursuionsCount = 0;
					num = 1;
					return;
				}
				lhs.y = -1.5f;
				break;
			case 3:
				if (this.powerUps.Length > 0)
				{
					// Random.Next() is non-negative, so the modulo picks a valid prefab index.
					this.activeIcon = (FM2_Icon)UnityEngine.Object.Instantiate(this.powerUps[this.random.Next() % this.powerUps.Length]);
					this.activeIcon.renderer.sharedMaterial = FM2_LevelStartMarket.Instance.IconMaterial;
					this.activeIcon.gameObject.layer = LayerMask.NameToLayer("UI_Components");
					// An extra life with no free slot is discarded and the draw is repeated.
					if (this.activeIcon.PowerUp is FM2_BonusLife && !(this.activeIcon.PowerUp as FM2_BonusLife).IsSlotsAvailable())
					{
						UnityEngine.Object.Destroy(this.activeIcon.gameObject);
						this.BattleGermesEvent(battleEvent, data);
						this.recursuionsCount = 0;
						num = 1;
						return;
					}
					Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofyType", "Powerup");
					Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofy", this.activeIcon.PowerUp.DisplayName);
					this.winBonus = this.activeIcon.gameObject;
					this.winBonusType = typeof(FM2_Icon);
					lhs.y = -1.75f;
				}
				else
				{
					this.BattleGermesEvent(battleEvent, data);
					this.recursuionsCount = 0;
					num = 1;
					return;
				}
				break;
			case 4:
			{
				// array has items here, because its weight is zero when empty and the first-battle
				// override checks its length.
				int num5 = this.random.Next() % array.Length;
				this.winBonusType = typeof(OutfitItem);
				OutfitItem outfitItem = array[num5];
				if (Cmp_BattleBonus.isFirstBattle)
				{
					// On the first battle, the configured outfit replaces the random pick when a
					// candidate with the same outfitName exists.
					if (this.outfitForFirstBattle != null)
					{
						foreach (OutfitItem outfitItem3 in array)
						{
							if (this.outfitForFirstBattle.outfitName == outfitItem3.outfitName)
							{
								outfitItem = outfitItem3;
								break;
							}
						}
					}
					Cmp_BattleBonus.isFirstBattle = false;
					PlayerPrefs.SetInt("fbattle", 0);
				}
				// As in case 3, a power-up icon becomes the displayed trophy and goes through the
				// same extra-life check.
				if (this.powerUps.Length > 0)
				{
					this.activeIcon = (FM2_Icon)UnityEngine.Object.Instantiate(this.powerUps[this.random.Next() % this.powerUps.Length]);
					this.activeIcon.renderer.sharedMaterial = FM2_LevelStartMarket.Instance.IconMaterial;
					this.activeIcon.gameObject.layer = LayerMask.NameToLayer("UI_Components");
					if (this.activeIcon.PowerUp is FM2_BonusLife && !(this.activeIcon.PowerUp as FM2_BonusLife).IsSlotsAvailable())
					{
						UnityEngine.Object.Destroy(this.activeIcon.gameObject);
						this.BattleGermesEvent(battleEvent, data);
						this.recursuionsCount = 0;
						num = 1;
						return;
					}
					Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofyType", "Powerup");
					Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofy", this.activeIcon.PowerUp.DisplayName);
					this.winBonus = this.activeIcon.gameObject;
					this.winBonusType = typeof(FM2_Icon);
					lhs.y = -1.75f;
				}
				else
				{
					this.BattleGermesEvent(battleEvent, data);
					this.recursuionsCount = 0;
					num = 1;
					return;
				}
				break;
			}
			case 5:
			{
				// Borrows the pooled cloak pickup only to clone it and then returns it to the
				// pool. The clone is used purely as a visual.
				PlayObject playObject = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_obstacles/bonusCloak", Vector3.zero, Quaternion.identity, null, false);
				GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(playObject.gameObject, Vector3.zero, Quaternion.identity);
				PlayObjectStorage.GetInstance().DeactivatePlayObject(playObject);
				// Removing the pickup behaviour leaves the mesh without its pickup logic while it
				// is shown as a trophy.
				UnityEngine.Object.Destroy(gameObject.gameObject.GetComponent<Cmp_BonusCloak>());
				this.winBonus = gameObject;
				this.winBonusType = typeof(PlayerCloakLife);
				this.winBonus.layer = LayerMask.NameToLayer("UI_Components");
				// true includes inactive children, so every mesh moves to the UI layer and is
				// drawn by the UI camera.
				MeshRenderer[] componentsInChildren = this.winBonus.GetComponentsInChildren<MeshRenderer>(true);
				int i = 0;
				int num7 = componentsInChildren.Length;
				while (i < num7)
				{
					componentsInChildren[i].gameObject.layer = LayerMask.NameToLayer("UI_Components");
					i++;
				}
				Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofyType", "Cape");
				Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofy", "Cape");
				lhs.y = -1.5f;
				break;
			}
			default:
				UnityEngine.Debug.Log("NO BONUS CHOOSED");
				flag = false;
				break;
			}
			// Balances the increment at the top on paths that did not redraw.
			this.recursuionsCount--;
			if (!flag)
			{
				this.ShowAvatar();
			}
			else
			{
				Transform transform = this.bmpTextInterpolator.transform;
				Transform transform2 = this.winBonus.transform;
				transform2.parent = transform;
				// Raises the trophy one unit above the case-specific offset, as a child of the
				// interpolated text so that both move together.
				transform2.localPosition = lhs + new Vector3(0f, 1f);
				transform2.localRotation = Quaternion.identity;
				this.bmpText.gameObject.SetActiveRecursively(true);
				this.bmpTextInterpolator.Speed = 2f;
				this.bmpTextInterpolator.Curve = this.crvCycle;
				// Starts the chain in Loop with the cycle curve; InterpolationEnd takes over from
				// here.
				this.bmpTextInterpolator.SetState(InterpolationState.Loop);
				this.bmpTextInterpolator.Play();
			}
		}
		else if (battleEvent == Cmp_BattleGermesGame.BattleEvent.Lose)
		{
			this.ShowAvatar();
		}
	}

	private void ChanceTester()
	{
		// Draws 20000 times with the configured weights and logs the share of each outcome. The
		// helmet coefficient and cloak condition used in real draws are ignored here.
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		float num5 = 0f;
		float num6 = 20000f;
		int num7 = -1;
		int i = 0;
		int num8 = (int)num6;
		while (i < num8)
		{
			num7 = this.CalculateBonusIndex();
			this.chanceArray[0] = 0f;
			this.chanceArray[1] = this.chanceNONE;
			this.chanceArray[2] = this.chanceBonus;
			this.chanceArray[3] = this.chancePowerUp;
			this.chanceArray[4] = this.chanceHelmet;
			this.chanceArray[5] = this.chanceCloak;
			switch (num7)
			{
			case 1:
				num += 1f;
				break;
			case 2:
				num4 += 1f;
				break;
			case 3:
				num3 += 1f;
				break;
			case 4:
				num2 += 1f;
				break;
			case 5:
				num5 += 1f;
				break;
			}
			i++;
		}
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			"NONE: ",
			num / num6,
			" HELMET: ",
			num2 / num6,
			" POWERUP: ",
			num3 / num6,
			" BONUS: ",
			num4 / num6,
			" CLOACK: ",
			num5 / num6
		}));
	}

	/// <summary>
	/// Picks an index by weight. For example, weights [0, 1, 2, 1, 0, 0] total 4 and become running
	/// sums [0, 1, 3, 4, 4, 4]; a roll of 0.5 misses band 1 (0 to 0.25) and lands in band 2 (0.25
	/// to 0.75). If all weights are zero, every comparison fails and the result is 0.
	/// </summary>
	private int CalculateBonusIndex()
	{
		float num = 0f;
		int i = 0;
		int num2 = this.chanceArray.Length;
		while (i < num2)
		{
			num += this.chanceArray[i];
			i++;
		}
		int j = 1;
		int num3 = this.chanceArray.Length;
		while (j < num3)
		{
			float num4 = this.chanceArray[j];
			this.chanceArray[j] = this.chanceArray[j - 1] + num4;
			j++;
		}
		float num5 = (float)this.random.NextDouble();
		int result = 0;
		int k = 1;
		int num6 = this.chanceArray.Length;
		while (k < num6)
		{
			// Both ends are inclusive, so a roll exactly on a shared edge goes to the lower index.
			// A zero-width band can therefore only win on a tie the band before it already claims.
			if (num5 >= this.chanceArray[k - 1] / num && num5 <= this.chanceArray[k] / num)
			{
				result = k;
				break;
			}
			k++;
		}
		return result;
	}

	private void ShowAvatar()
	{
	}

	/// <summary>
	/// Sequence: Loop ends, then ShowUp toward "to" on the show-up curve. The next ShowUp end finds
	/// that curve and repeats ShowUp slowly on the cycle curve. The following ShowUp end finds the
	/// cycle curve, executes a power-up icon and switches to Hide. Hide ending delivers a magnet or
	/// shield and destroys the trophy.
	/// </summary>
	public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
	{
		if (state == InterpolationState.Loop)
		{
			this.bmpTextInterpolator.SetTo(BmpTextManager.GetLocalToCameraCoord(this.to));
			this.bmpTextInterpolator.Curve = this.crvShowUp;
			this.bmpTextInterpolator.Speed = 2f;
			this.bmpTextInterpolator.SetState(InterpolationState.ShowUp);
			this.bmpTextInterpolator.Play();
		}
		else if (state == InterpolationState.ShowUp)
		{
			if (this.bmpTextInterpolator.Curve == this.crvCycle)
			{
				this.bmpTextInterpolator.Speed = 2f;
				this.bmpTextInterpolator.SetState(InterpolationState.Hide);
				this.bmpTextInterpolator.Curve = this.crvShowUp;
				if (this.winBonusType == typeof(FM2_Icon))
				{
					this.activeIcon.transform.parent = null;
					this.activeIcon.PowerUp.Execute();
					if (this.activeIcon.PowerUp is FM2_BonusLife)
					{
						FM2_AdditionalLifesController.Instance.AddBonusLife(this.activeIcon.transform.position, this.activeIcon, true);
					}
					// The icon is detached above, so this moves it far off screen in world space
					// instead of destroying it.
					this.activeIcon.transform.Translate(-100500f, 0f, 0f);
				}
			}
			else
			{
				this.bmpTextInterpolator.Speed = 0.25f;
				this.bmpTextInterpolator.SetState(InterpolationState.ShowUp);
				this.bmpTextInterpolator.Curve = this.crvCycle;
			}
			this.bmpTextInterpolator.Play();
			// Runs at the end of every ShowUp phase while the trophy is the cloak.
			if (this.winBonusType == typeof(PlayerCloakLife))
			{
				PlayerCloakLife.NewCloak();
			}
		}
		else if (state == InterpolationState.Hide)
		{
			if (this.winBonusType.BaseType == typeof(Bonus))
			{
				// Converts the trophy's UI-camera position to main-camera world space by swapping
				// the two camera origins.
				Vector3 position = this.winBonus.transform.position - UIComponentCamera.GetInstance().transform.position + UnityEngine.Camera.mainCamera.transform.position;
				if (this.winBonusType == typeof(BonusMagnet))
				{
					PlayObjectStorage.GetInstance().CreatePlayObjectByName("_obstacles/bonusMagnet", position, Quaternion.identity, null, true);
					BonusMagnet.Instance.OnCollected();
				}
				if (this.winBonusType == typeof(BonusShield))
				{
					PlayObjectStorage.GetInstance().CreatePlayObjectByName("_obstacles/bonusShield", position, Quaternion.identity, null, true);
					BonusShield.Instance.OnCollected();
				}
			}
			this.DestroyWinBonus();
			this.ShowAvatar();
		}
	}

	private void DestroyWinBonus()
	{
		UnityEngine.Object.Destroy(this.winBonus.gameObject);
		this.winBonus = null;
		this.bmpTextInterpolator.Stop();
		this.bmpTextInterpolator.gameObject.SetActiveRecursively(false);
	}

	public void LevelStart()
	{
		this.isLevelRestarted = true;
		// A level start removes only a pending magnet or shield trophy; other trophy types are
		// left to finish their sequence.
		if (this.winBonus != null && this.winBonusType.BaseType == typeof(Bonus))
		{
			this.DestroyWinBonus();
		}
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
}
