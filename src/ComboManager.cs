/*
 * Tracks consecutive jump-on hits as a combo outside missions, shows the running count on a shared
 * Combo effect object, and pays out coins and records statistics in GameInfo when the combo ends.
 * AddPoint raises the counter and cancels any pending end. EndCombo arms a short timer that Update
 * counts down before DropCombo settles the result. Update also fades the stadium audio over
 * STADIUM_SILENCE_TIME seconds of StadiumTime. GetInstance returns whichever instance ran Awake
 * last.
 */
using UnityEngine;

public class ComboManager : MonoBehaviour
{
	const int MIN_COMBO = 1;

	static ComboManager instance = null;

	/// <summary>
	/// Shared by every ComboManager; it holds the on-screen effect that both the running count and
	/// the final coin number are written to.
	/// </summary>
	static Combo combo = null;

	const float STADIUM_SILENCE_TIME = 9f;

	bool isActive;

	/// <summary>
	/// A negative value means no end is pending, and Update counts down only while it is zero or
	/// more; the initial 0 makes the first Update call DropCombo once, which does nothing with an
	/// empty counter.
	/// </summary>
	float endComboTimeOut = 0f;

	int counter;

	int point;

	public static ComboManager GetInstance()
	{
		return ComboManager.instance;
	}

	void Awake()
	{
		ComboManager.instance = this;
	}

	void Start()
	{
		if (LevelController.IsMission)
		{
			this.Disable();
		}
		else
		{
			this.Enable();
		}
	}

	public void AddPoint()
	{
		// The jump count is recorded even while combos are disabled, before the active check.
		GameInfo.GetInstance().JumpOnCount++;

		if (!this.isActive)
		{
			return;
		}

		// Cancels a countdown armed by EndCombo, so a hit within 0.1 s of it keeps the same combo
		// going.
		this.endComboTimeOut = -1f;
		this.counter++;
		// The first hit only starts a chain: counter 1 gives point 0 and nothing is shown, and the
		// second hit gives point 1.
		this.point = this.counter - 1;

		if (this.point > 0)
		{
			this.SpawCombo(this.point);
			ProcessComboObjectives(this.point);
			MultiplierManager.ComboComplete(this.counter);
		}
	}

	public int GetPoint()
	{
		return this.point;
	}

	public void EndCombo()
	{
		this.endComboTimeOut = 0.1f;
	}

	/// <summary>
	/// Stats and coins are settled only when point is above zero. Only counter is reset, so
	/// GetPoint and IsCombo keep reporting the finished combo until the next AddPoint sets point
	/// back to 0.
	/// </summary>
	void DropCombo()
	{
		if (this.counter > 0)
		{
			if (this.point > 0)
			{
				if (GameInfo.GetInstance().ComboMax < this.point)
				{
					GameInfo.GetInstance().ComboMax = this.point;
				}

				if (this.point >= 15.0)
				{
					AchievementsListener.AddProgress("ACHIEVEMENT_ID_COMBO_15", 100.0);
				}

				GameInfo.GetInstance().ComboCount++;
				GameInfo.GetInstance().ComboSum += this.point;

				int coins = GetCoinsForCombo(this.point);
				// Relies on combo having been created by SpawCombo, which AddPoint called during
				// this same combo because point was above zero.
				SpawEndCombo(coins);
				GameInfo.GetInstance().AddCoin(coins);
				GameInfo.GetInstance().ComboCoinCount += coins;

				// Per-character totals are kept only for the Player and PlayerSheepRider types;
				// any other player type updates only the overall totals above.
				if (GameInfo.GetInstance().Player != null)
				{
					if (GameInfo.GetInstance().Player is Player)
					{
						if (GameInfo.GetInstance().ComboMaxPlayer < this.point)
						{
							GameInfo.GetInstance().ComboMaxPlayer = this.point;
						}
						GameInfo.GetInstance().ComboCountPlayer++;
						GameInfo.GetInstance().ComboSumPlayer += this.point;
					}
					else if (GameInfo.GetInstance().Player is PlayerSheepRider)
					{
						if (GameInfo.GetInstance().ComboMaxSheep < this.point)
						{
							GameInfo.GetInstance().ComboMaxSheep = this.point;
						}
						GameInfo.GetInstance().ComboCountSheep++;
						GameInfo.GetInstance().ComboSumSheep += this.point;
					}
				}
			}
			this.counter = 0;
		}
	}

	public bool IsCombo()
	{
		return this.point > 0;
	}

	public void SpawCombo(int a)
	{
		// The shared effect is reused while its object is still active; otherwise a fresh one is
		// created under the UI camera.
		if (combo == null)
		{
			this.GetComboPref();
		}
		else if (!combo.gameObject.active)
		{
			this.GetComboPref();
		}

		combo.UpdateComboNumber(a);
	}

	void GetComboPref()
	{
		combo = (Combo)PlayObjectStorage.GetInstance().CreatePlayObjectByName
			(
			"_effects/Combo", 
			Vector3.zero, 
			Quaternion.identity, 
			UIComponentCamera.GetInstance().transform,
			false);
	}

	public void SpawEndCombo(int a)
	{
		combo.UpdateCointNumber(a);
	}

	/// <summary>
	/// Example: a combo of 3 gives (3 + 1) * 5 = 20 before the multiplier. The base amount caps at
	/// 100, which is reached from point 19 on.
	/// </summary>
	int GetCoinsForCombo(int a)
	{
		int value = 0;
		value = (a + 1) * 5;

		return (value >= 100 ? 100 : value) * PropertiesResolverCoins.ValuePerComboMultiplier;
	}

	public void Enable()
	{
		this.isActive = true;
	}

	public void Disable()
	{
		this.isActive = false;
	}

	public float StadiumTime
	{
		get;set;
	}

	/// <summary>
	/// The values must match exactly, so each objective advances once per combo, on the hit that
	/// brings the count to that value.
	/// </summary>
	private void ProcessComboObjectives(int point)
	{
		switch (point)
		{
		case 2:
			ObjectiveController.Instance.ChangeProgressByName("ac_1", 1f, false);
			break;
		case 3:
			ObjectiveController.Instance.ChangeProgressByName("e_1", 1f, false);
			break;
		case 6:
			ObjectiveController.Instance.ChangeProgressByName("e_2", 1f, false);
			break;
		case 9:
			ObjectiveController.Instance.ChangeProgressByName("e_3", 1f, false);
			break;
		case 12:
			ObjectiveController.Instance.ChangeProgressByName("e_4", 1f, false);
			break;
		}
		
		if (GameInfo.GetInstance().Player is PlayerSheepRider)
		{
			switch (point)
			{
			case 2:
				ObjectiveController.Instance.ChangeProgressByName("f_1", 1f, false);
				break;
			case 3:
				ObjectiveController.Instance.ChangeProgressByName("f_2", 1f, false);
				break;
			case 5:
				ObjectiveController.Instance.ChangeProgressByName("f_3", 1f, false);
				break;
			case 8:
				ObjectiveController.Instance.ChangeProgressByName("f_4", 1f, false);
				break;
			}
		}
	}

	void Update()
	{
		// Falls back to fixedDeltaTime when deltaTime is zero, so the fade keeps advancing.
		this.StadiumTime += Time.deltaTime == 0 ? Time.fixedDeltaTime : Time.deltaTime;
		// Volume falls linearly from 1 to 0. At a StadiumTime of 4.5 s it is 0.5, and from 9 s on
		// it stays 0. Setting StadiumTime back to 0 restores full volume.
		ObjectsSourcesStorage.Instance.AudioSourceStadium.volume = Mathf.Lerp(1f, 0f, Mathf.Min(1f, this.StadiumTime / STADIUM_SILENCE_TIME));

		// This countdown uses deltaTime alone, so it does not progress in frames where deltaTime
		// is zero.
		if (this.endComboTimeOut >= 0)
		{
			this.endComboTimeOut -= Time.deltaTime;
			if (this.endComboTimeOut <= 0)
			{
				this.DropCombo();
			}
		}
	}
}
