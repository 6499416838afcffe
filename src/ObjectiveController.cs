/*
 * Keeps the catalogue of player objectives, three slots holding the objectives currently in play,
 * and their saved state in PlayerPrefsWrapper. LevelStart builds the built-in catalogue unless one
 * is already loaded, applies saved progress from the "Missions" key, restores slot IDs from the
 * "Slot_" keys, and then fills each empty or completed slot through SetNewObjective.
 * SetNewObjective chooses by prerequisites, slot kind and priority order, and otherwise at random.
 * During play, ChangeProgressByName and ChangeProgressByGroup feed AddProgress, which notifies
 * registered IObjectiveEvent listeners when an objective becomes completed. SaveObjectivesProgress
 * pays rewards for completed slots, BuyObjectiveSlot completes a slot for its ransom in coins, and
 * Save or LevelEnd write the slots and catalogue back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Single scene component reached through Instance; it implements IMainThread and registers itself
/// with MainThread in Awake.
/// </summary>
public class ObjectiveController : MonoBehaviour, IMainThread
{
	#region Singleton
	/// <summary>
	/// Set by Awake and null until then; a later Awake on another instance replaces it.
	/// </summary>
	private static ObjectiveController m_instance = null;
	#endregion

	#region Constants
	/// <summary>
	/// PlayerPrefsWrapper key for the JSON array of every objective's saved state; SaveObjectives
	/// writes it, and LoadOrRestoreObjectives and GetObjectives read it.
	/// </summary>
	private const string OBJECTIVES_KEY = "Missions";
	/// <summary>
	/// Each slot key is this prefix plus the slot index, so with MAX_ACTIVE at 3 the keys are
	/// Slot_0, Slot_1 and Slot_2, each holding one objective ID.
	/// </summary>
	private const string SLOT_PREFIX = "Slot_";
	/// <summary>
	/// Number of slots. SetNewObjective also assumes exactly three: it sizes its list of the other
	/// slots' groups at two and treats slots 1 and 2 as a pair.
	/// </summary>
	public const int MAX_ACTIVE = 3;
	public const float MULTY_START = 1.2f; 
	#endregion

	/// <summary>
	/// Slot 0 takes non-global objectives and slots 1 and 2 take global ones (see SetNewObjective).
	/// An entry may be null, or may hold a completed objective until it is refilled.
	/// </summary>
	private Objective[] m_slots = new Objective[MAX_ACTIVE];
	/// <summary>
	/// The full catalogue, filled once by RestoreObjectives or replaced as a whole by
	/// LoadObjectives. Slots hold references into this list, and every lookup by ID scans it from
	/// the start.
	/// </summary>
	private List<Objective> m_objectives = new List<Objective>();
	/// <summary>
	/// Receivers of ObjectiveCompleated, called in registration order. AddListener does not check
	/// for duplicates, so a listener added twice is called twice.
	/// </summary>
	private List<IObjectiveEvent> m_listeners = new List<IObjectiveEvent>();

	/// <summary>
	/// Coin rewards by tier, indexed 0 to 3 in RestoreObjectives; the Trial tables hold lower
	/// amounts at the same tier.
	/// </summary>
	private static readonly int[] awardHit = new int[] { 100, 250, 500, 1000 };
	private static readonly int[] awardHitTrial = new int[] { 50, 100, 250, 500 };
	/// <summary>
	/// Coin prices by tier, which reach BuyObjectiveSlot through each objective's Ransom.
	/// RestoreObjectives pairs each price with the award table entry at the same index.
	/// </summary>
	private static readonly int[] ransomHit = new int[] { 200, 500, 1000, 2000 };
	private static readonly int[] ransomHitTrial = new int[] { 100, 200, 500, 1000 };

	#region Accessors
	public static ObjectiveController Instance
	{
		get
		{
			return m_instance;
		}
	}

	/// <summary>
	/// Returns the live slot array, not a copy, so writes by callers change the slots directly;
	/// entries can be null.
	/// </summary>
	public Objective[] Slots
	{
		get
		{
			return m_slots;
		}
	} 
	#endregion

	#region Awake(), LevelStart(), LevelEnd(), SaveObjectivesProgress(), SetNewObjecive()
	void Awake()
	{
		m_instance = this;
		// Registration calls a method on MainThread.GetInstance(), so that instance must already
		// exist when this component awakes.
		MainThread.GetInstance().AddListener(m_instance);
	}

	// Загрузка(восстановление) задач
	// Назначение новых задач пустым или выполненным слотам
	public void LevelStart()
	{
		// Order matters here. The catalogue must exist with saved progress applied before
		// TryLoadSlots resolves slot IDs against it, and the slots must be restored before the
		// loop decides which ones need a new objective.
		LoadOrRestoreObjectives();
		TryLoadSlots();

		// A slot is refilled when it is empty (no saved ID, or an ID not in the catalogue) or
		// completed. Slots go in index order, so slot 1 sees slot 0's choice and slot 2 sees both;
		// each SetNewObjective call also rewrites the slot keys.
		for (int i = 0; i < m_slots.Length; i++)
		{
			if (m_slots[i] == null || m_slots[i].Comleated)
			{
				SetNewObjective(i);
			}
		}
	}

	public void LevelEnd() {
		Save();
	}

	/// <summary>
	/// Writes the slot IDs first and then the whole catalogue, under separate keys.
	/// </summary>
	public void Save() {
		// Сохранение занятых слотов
		SaveSlotsInfo();
		SaveObjectives();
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

	// Выполнение завершенных задач
	public void SaveObjectivesProgress()
	{
		// Rewards are paid only outside practice and only on level 0, the same level AddProgress
		// requires before progress counts.
		if ((LevelControl.isParctice)||(LevelControl.Instance.currentLevel!=0))
			return;
		// Pays for every slot whose objective is completed at this moment. It does not refill the
		// slots, so those objectives stay in place until LevelStart or SetNewObjective replaces
		// them.
		foreach (Objective objective in this.Slots)
		{
			if (objective.Comleated)
			{
				// Награда за задачу
				int award = objective.Award;

                // Adds the award to the coin total and also to the separate tally of coins earned
                // from objectives.
                GameInfo.SetTotalCoin(GameInfo.GetTotalCoin() + award);
                GameInfo.GetInstance().AddTotalCoinObjectives(award);

				// Добавление звезды за выполнение сложных заданий
				GameInfo.MissionStars += objective.Difficult;

				// Persistent count of completed objectives: it is read, incremented, written back
				// and then submitted as a stat, so a stored 4 becomes 5.
				int mission_max = PlayerPrefsWrapper.GetInt("mission_max", 0);
				mission_max++;
				PlayerPrefsWrapper.SetInt("mission_max", mission_max);
				KongregateSDK.Instance.SubmitStat("mission_max", mission_max);

                AchievementsListener.AddProgress("ACHIEVEMENT_ID_PLACEHOLDER_1", 3.3333333333333335);

				AchievementsListener.AddProgress("ACHIEVEMENT_ID_PLACEHOLDER_2", 1.0/3);
			}
		}
	}
	
	/**
	 * Назначение одной задачи определенному слоту
	 **/
	public void SetNewObjective(int slotId) {
		// An out-of-range slot ID is ignored and nothing changes.
		if (slotId < 0 || slotId >= m_slots.Length) {
			return;
		}

		// The outgoing objective is kept so the scan can exclude it and ChangeObjective can
		// deactivate it later. Its Active flag stays as it is until then.
		Objective txObj = m_slots[slotId];
		m_slots[slotId] = null;

		List<Objective> objectives = new List<Objective>(); // Список возможных новых задач, не занятых до сих пор
		// Slot 0 takes only objectives whose Global is false; slots 1 and 2 take only those whose
		// Global is true.
		bool globalSlot = slotId != 0; // первый слот всегда групповой
		// Lowest Difficult among the candidates, capped at 5. The first random pool below uses it
		// to keep picks at the easiest level available.
		int minDifficult = 5;
		int complGroups = 0; // кол-во выполнений всех групповых задач
		int complGlobal = 0; // кол-во выполнений всех глобальных задач

		Dictionary<int, Objective> priority = new Dictionary<int, Objective>();

		// A single pass counts completions of each kind and builds the candidate list. A candidate
		// is not yet completed (or is Periodical), is not in any slot (Active is false), has its
		// prerequisites completed, is the right kind for this slot and is not the outgoing
		// objective.
		foreach (Objective objective in m_objectives) {
			if (objective.Comleated) {
				if (objective.Global) {
					complGlobal++;
				} else {
					complGroups++;
				}
			}

			// если задача периодическая, то она может появлятся несколько раз в сохранениях
			if (!objective.Comleated || objective.Periodical) {
				if (!objective.Active && IsAvailable(objective) && objective.Global == globalSlot) {
					if (txObj == null || objective.ID != txObj.ID) {
						objectives.Add(objective);
						// For each non-negative Priority, only the first candidate in catalogue
						// order is kept; later ones with the same Priority are dropped.
						if (objective.Priority >= 0 && !priority.ContainsKey(objective.Priority)) {
							priority.Add(objective.Priority, objective);
						}
						if (objective.Difficult < minDifficult) {
							minDifficult = objective.Difficult;
						}
					}
				}
			}
		}

		// Both counts become one-based, each naming the completion about to be earned; with no
		// global objective completed, complGlobal becomes 1.
		complGlobal++;
		complGroups++;

		// First global assignment: while no global objective is completed and a priority-0
		// candidate exists, slot 2 gets the priority-1 objective if there is one, and slot 1 gets
		// priority 0. The two global slots therefore start with different scripted objectives.
		if (globalSlot && complGlobal == 1 && priority.ContainsKey(0)) {
			if (priority.ContainsKey(1)) {
				ChangeObjective(slotId, slotId == 2 ? priority[1] : priority[0], txObj);
			} else {
				ChangeObjective(slotId, priority[0], txObj);
			}
            return;
        } else {
            if (globalSlot) {
                // Back to the plain completed count. If the other global slot (2 for slot 1, 1 for
                // slot 2) or the outgoing objective already has that priority, the next priority
                // is used instead. E.g. with 2 completed and slot 2 holding priority 2, slot 1
                // looks for priority 3.
                complGlobal--;
                int id = slotId == 2 ? 1 : 2;
                if ((Slots[id] != null && Slots[id].Priority == complGlobal) || (txObj != null && txObj.Priority == complGlobal)) {

                    complGlobal++;
                }
            }

            // Scripted order: a candidate whose Priority equals the computed count wins. For slot
            // 0 the count is completed non-global objectives plus one, so with none completed it
            // looks for priority 1.
            if (priority.ContainsKey(globalSlot ? complGlobal : complGroups)) {
                ChangeObjective(slotId, priority[globalSlot ? complGlobal : complGroups], txObj);
                return;
            }
        }

		Debug.Log("Random objective, completed = " + (globalSlot ? complGlobal : complGroups));
		Objective objectiveNew;

		// Group IDs of the other two slots, empty for an empty slot, so a random pick never shares
		// a group with either. Two entries match MAX_ACTIVE at 3.
		string[] otherObjectives = new string[2];

		int last = 0;
		for (int i = 0; i < MAX_ACTIVE; ++i) { // Задачи в других слотах, для них не подходят
			if (i != slotId) {
				otherObjectives[last] = m_slots[i] == null ? string.Empty : m_slots[i].GroupID;
				last++;
			}
		}
		// Copy of the full candidate list. The list named objectives is then rebuilt as the
		// filtered pool, and each later pool starts again from this copy.
		List<Objective> objectives4 = new List<Objective>(objectives);

		// выбирается объект с difficult не больше вычисленного minDifficult
		objectives = new List<Objective>();
		foreach (Objective objective in objectives4) {
			// First pool: a different group, Difficult no higher than minDifficult, and no
			// positive Priority, so positive-priority objectives are reached only through the
			// priority path above. E.g. candidates with Difficult 2, 3 and 4 give minDifficult 2,
			// and only the Difficult 2 ones qualify.
			if (objective.GroupID != otherObjectives[0] && objective.GroupID != otherObjectives[1] && objective.Difficult <= minDifficult && objective.Priority <= 0) {
				objectives.Add(objective);
			}

		}

		// Second pool, used when the first is empty: any difficulty is allowed, but only
		// objectives with a negative Priority.
		if (objectives.Count == 0) {
			// случай, когда прошли всё
			objectives = new List<Objective>();
			foreach (Objective objective in objectives4) {
				if (objective.GroupID != otherObjectives[0] && objective.GroupID != otherObjectives[1] && objective.Priority < 0) {
					objectives.Add(objective);
				}
			}
		}

		// Third pool: every catalogue objective not in a slot with Priority at most 0, regardless
		// of completion, slot kind, group or prerequisites.
		if (objectives.Count == 0) { // Случай при котором объект/объекты находятся в 2 других слотах
			objectives = new List<Objective>();
			foreach (Objective objective in m_objectives) {
				if (!objective.Active && objective.Priority <= 0) {
					objectives.Add(objective);
				}
			}
			Debug.Log("NO OBJECTIVES!! USE ALL ACTIVE");
		}
		// UnityEngine.Random.Range with int arguments excludes its upper bound, so the index runs
		// from 0 to Count-1.
		int rand = objectives.Count;

		if (rand > 0) {
			int id = UnityEngine.Random.Range(0, rand);
			objectiveNew = objectives[id];
		} else {
			// Last resort: picks from the whole catalogue, including objectives already in slots.
			objectiveNew = m_objectives[UnityEngine.Random.Range(0, m_objectives.Count)];
			Debug.Log("NO OBJECTIVES!!");
		}

		ChangeObjective(slotId, objectiveNew, txObj);
	}

	/// <summary>
	/// Commits a choice. The old objective leaves the active set, the new one restarts from zero
	/// progress and is marked active, and the slot keys are rewritten at once. The reset progress
	/// reaches storage only with the next SaveObjectives.
	/// </summary>
	private void ChangeObjective(int slotId, Objective newObjective, Objective oldObjective) {
		if (oldObjective != null) {
			oldObjective.Active = false;
		}
		newObjective.Progress = 0;

		newObjective.Active = true;

		m_slots[slotId] = newObjective;

		SaveSlotsInfo();
	}

	/// <summary>
	/// Finds the slot holding this exact object, compared by reference, and refills it; returns
	/// false when the object is in no slot.
	/// </summary>
	public bool SetNewObjective(Objective ob) {
		for (int i = 0; i < m_slots.Length; i++) {
			if (m_slots[i] == ob) {
				SetNewObjective(i);
				return true;
			}
		}
		return false;
	}
	#endregion

	#region SetZeroProgressByName(), SetZeroProgressByGroup()
	/// <summary>
	/// Resets the progress of uncompleted slot objectives with this ID; calls outside survival mode
	/// or with no level playing are ignored. Completed objectives keep their progress.
	/// </summary>
	public void SetZeroProgressByName(string objectiveID) {
        // Только для выживления и во время уровня
		if (!GameInfo.GetInstance().IsSurvival || !MainThread.GetInstance().IsLevelPlaying) {
			return;
		}

		for (int i = 0; i < m_slots.Length; i++) {
			if (m_slots[i] != null && m_slots[i].ID == objectiveID && !m_slots[i].Comleated) {
				m_slots[i].Progress = 0;
			}
		}
	}

	/// <summary>
	/// Same as SetZeroProgressByName but matched on GroupID, so each uncompleted slot objective in
	/// the group is reset.
	/// </summary>
	public void SetZeroProgressByGroup(string objectiveGroup) {
        // Только для выживления и во время уровня
		if (!GameInfo.GetInstance().IsSurvival || !MainThread.GetInstance().IsLevelPlaying) {
			return;
		}

		for (int i = 0; i < m_slots.Length; i++) {
			if (m_slots[i] != null && m_slots[i].GroupID == objectiveGroup && !m_slots[i].Comleated) {
				m_slots[i].Progress = 0;
			}
		}
	} 
	#endregion

	#region ChangeProgressByName(), ChangeProgressByGroup(), AddProgress(), CompleateObjective()
	/// <summary>
	/// Adds deltaProgress to each uncompleted slot objective with this ID. force skips the survival
	/// and level-playing check and saves right afterwards; without force nothing is saved here.
	/// Even when forced, AddProgress applies progress only on level 0.
	/// </summary>
	public void ChangeProgressByName(string objectiveID, float deltaProgress, bool force = false) {
		if (!force) {
			if (!GameInfo.GetInstance().IsSurvival || !MainThread.GetInstance().IsLevelPlaying) {
				return;
			}
		}

		for (int i = 0; i < m_slots.Length; i++) {
			if (m_slots[i] != null && m_slots[i].ID == objectiveID && !m_slots[i].Comleated) {
				AddProgress(i, deltaProgress);
			}
		}
		if (force) {
			Save();
		}
	}

	/// <summary>
	/// Group version of ChangeProgressByName. deltaProgress defaults to 1, so a plain call counts
	/// one event for each uncompleted slot objective in the group.
	/// </summary>
	public void ChangeProgressByGroup(string objectiveGroup, float deltaProgress = 1f, bool force = false) {
		if (!force) {
			if (!GameInfo.GetInstance().IsSurvival || !MainThread.GetInstance().IsLevelPlaying) {
				return;
			}
		}

		for (int i = 0; i < m_slots.Length; i++) {
			if (m_slots[i] != null && m_slots[i].GroupID == objectiveGroup && !m_slots[i].Comleated) {
				AddProgress(i, deltaProgress);
			}
		}
		if (force) {
			Save();
		}
	}

	/// <summary>
	/// Completion is checked right after the increment, so listeners hear of it on the call that
	/// makes Comleated true. Callers skip slots that are already completed, so it is not reported
	/// again. The UI slot flashes on each applied change, before the check.
	/// </summary>
	private void AddProgress(int slotId, float deltaProgress) {
		if (LevelControl.Instance.currentLevel == 0) {
			
			m_slots[slotId].Progress += deltaProgress;
            
			ObjectivesUI.Instance.Flash(slotId);
			if (m_slots[slotId].Comleated) {
				CompleateObjective(m_slots[slotId]);
			}
		}
	}

	/// <summary>
	/// Only notifies listeners. Rewards come from SaveObjectivesProgress and storage from Save.
	/// </summary>
	private void CompleateObjective(Objective obj) {
		foreach (IObjectiveEvent listener in m_listeners) {
			listener.ObjectiveCompleated(obj);
		}
	} 
	#endregion

	#region BuyObjectiveSlot()

	// Покупка нового объективa
	public bool BuyObjectiveSlot(int slotId) {
		// An out-of-range slot fails without any charge. PurchaseForCoin decides whether the
		// ransom can be paid; if it returns false, nothing else changes.
		if (slotId < 0 || slotId >= m_slots.Length) {
			return false;
		}
		if (!GameInfo.PurchaseForCoin(m_slots[slotId].Ransom)) {
			return false;
		}
		// The ransom is also added to this level's total of spent coins.
		GameInfo.GetInstance().LevelUseCoins += m_slots[slotId].Ransom;

		// Мгновенное завершение задания
		m_slots[slotId].ForceSetComplete();
		// Stars are added here, at purchase time. Only the catalogue is saved: the slot key keeps
		// its ID until the next SaveSlotsInfo, and the completed objective stays in its slot until
		// it is replaced.
		GameInfo.MissionStars += m_slots[slotId].Difficult;
		SaveObjectives();
		return true;
	}

	/// <summary>
	/// Finds the slot by reference and buys it; returns false when the object is in no slot or the
	/// purchase fails.
	/// </summary>
	public bool BuyObjectiveSlot(Objective ob) {
		for (int i = 0; i < m_slots.Length; i++) {
			if (m_slots[i] == ob) {
				return BuyObjectiveSlot(i);
			}
		}
		return false;
	} 
	#endregion

	#region SaveSlotsInfo(), TryLoadSlots()
	/// <summary>
	/// Only uncompleted slots are stored. An empty or completed slot loses its key, so the next
	/// LevelStart refills it instead of restoring it.
	/// </summary>
	private void SaveSlotsInfo() {
		for (int i = 0; i < m_slots.Length; i++) {
			if (m_slots[i] != null && !m_slots[i].Comleated) {
				PlayerPrefsWrapper.SetString(SLOT_PREFIX + i, m_slots[i].ID);
			} else {
				PlayerPrefsWrapper.DeleteKey(SLOT_PREFIX + i);
			}
		}
	}

	private void TryLoadSlots() {
		for (int i = 0; i < m_slots.Length; i++) {
			// A null default marks a missing key, keeping an absent key apart from a stored ID.
			string slot = PlayerPrefsWrapper.GetString(SLOT_PREFIX + i, null);
			if (slot != null) {
				Objective temp = null;
				// The first catalogue entry with a matching ID wins; an ID that is not found
				// leaves the slot as it was.
				foreach (Objective ob in m_objectives) {
					if (ob.ID == slot) {
						temp = ob;
						break;
					}
				}
				if (temp != null) {
					m_slots[i] = temp;
                    // A restored uncompleted objective is marked Active, so SetNewObjective will
                    // not offer it to another slot.
                    if (!m_slots[i].Comleated)
                    {
                        m_slots[i].Active = true;
                    }
				}
			}
		}
	}
	#endregion

	#region LoadProgress(), LoadOrRestoreObjectives()
	// Загрузка всего прогресса.
	private void LoadProgress(string textJSON) {

		// Saved entries are matched to catalogue objectives by their "i" field, and each match
		// loads its own progress. Unknown IDs are skipped, and catalogue objectives without a
		// saved entry receive no saved progress. The parsed root is forced to array type before it
		// is read.
		try {
			JSONObject root = new JSONObject(textJSON);
			root.type = JSONObject.Type.ARRAY;
			// Пройтись по списку задач и выполнить загрузку.
			for (int i = 0; i < root.list.Count; i++) {
				string id = root[i].GetField("i").str;
				Objective ob = null;
				foreach (Objective obj in m_objectives) {
					obj.Active = false;
					if (obj.ID == id) {
						ob = obj;
						break;
					}
				}
				if (ob != null) {
					ob.LoadProgressFromJSON(root[i]);
				}
			}
		} catch(UnityException e) {
			// Only UnityException is caught here: its stack trace is logged, and the entries after
			// the failing one are not loaded.
			Debug.Log("exception in LoadProgress: " + e.StackTrace);
		}
	}

	private void LoadOrRestoreObjectives() {
		// The catalogue comes first so LoadProgress has objects to match. An empty saved string
		// means there is no progress to apply.
		RestoreObjectives();
		string saveStr = PlayerPrefsWrapper.GetString(OBJECTIVES_KEY, string.Empty);
		if (saveStr != string.Empty) {
			LoadProgress(saveStr);
		}
	}

	private void RestoreObjectives() {
		// A list that is already built, or that LoadObjectives has set, is kept.
		if (m_objectives.Count > 0) {
			return;
		}

		// After the first entry of a chain, each entry names the previous entry's ID as its only
		// prerequisite, so IsAvailable offers a later tier only once the earlier one is completed.
		// The index into the award and ransom tables is the tier minus one: 1_3 uses index 2.
		m_objectives.Add(new Objective("1_1", "RunnerHit", string.Empty, "在一次追逐中 %n% 次踩翻其他跑步选手", 0, 5, new string[0], awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.Runners, -1));
		m_objectives.Add(new Objective("1_2", "RunnerHit", string.Empty, "在一次追逐中 %n% 次踩翻其他跑步选手", 0, 15, new string[]{"1_1"}, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.Runners, -1));
		m_objectives.Add(new Objective("1_3", "RunnerHit", string.Empty, "在一次追逐中 %n% 次踩翻其他跑步选手", 0, 30, new string[]{"1_2"}, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.Runners, -1));
		m_objectives.Add(new Objective("1_4", "RunnerHit", string.Empty, "在一次追逐中 %n% 次踩翻其他跑步选手", 0, 60, new string[]{"1_3"}, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.Runners, -1));

		m_objectives.Add(new Objective("2_1", "RunnerHit", string.Empty, "%n% 次踩翻其他跑步选手", 0, 25, new string[0], awardHit[0], ransomHit[0], true, false, false, 1, IconType.Runners, -1));
		m_objectives.Add(new Objective("2_2", "RunnerHit", string.Empty, "%n% 次踩翻其他跑步选手", 0, 50, new string[]{"2_1"}, awardHit[1], ransomHit[1], true, false, false, 2, IconType.Runners, -1));
		m_objectives.Add(new Objective("2_3", "RunnerHit", string.Empty, "%n% 次踩翻其他跑步选手", 0, 250, new string[]{"2_2"}, awardHit[2], ransomHit[2], true, false, false, 3, IconType.Runners, -1));
		m_objectives.Add(new Objective("2_4", "RunnerHit", string.Empty, "%n% 次踩翻其他跑步选手", 0, 375, new string[]{"2_3"}, awardHit[3], ransomHit[3], true, true, false, 4, IconType.Runners, -1));

		m_objectives.Add(new Objective("3_1", "SheepHit", string.Empty, "在一次追逐中 %n% 次骑上绵羊", 0, 3, new string[0], awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.Sheeps, -1));
		m_objectives.Add(new Objective("3_2", "SheepHit", string.Empty, "在一次追逐中 %n% 次骑上绵羊", 0, 5, new string[]{"3_1"}, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.Sheeps, -1));
		m_objectives.Add(new Objective("3_3", "SheepHit", string.Empty, "在一次追逐中 %n% 次骑上绵羊", 0, 10, new string[]{"3_2"}, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.Sheeps, -1));
		m_objectives.Add(new Objective("3_4", "SheepHit", string.Empty, "在一次追逐中 %n% 次骑上绵羊", 0, 25, new string[]{"3_3"}, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.Sheeps, -1));

		m_objectives.Add(new Objective("4_1", "SheepHit", string.Empty, "在一次追逐中 %n% 次骑上绵羊", 0, 15, new string[0], awardHit[0], ransomHit[0], true, false, false, 1, IconType.Sheeps, -1));
		m_objectives.Add(new Objective("4_2", "SheepHit", string.Empty, "骑上绵羊 %n% 次", 0, 25, new string[]{"4_1"}, awardHit[1], ransomHit[1], true, false, false, 2, IconType.Sheeps, -1));
		m_objectives.Add(new Objective("4_3", "SheepHit", string.Empty, "骑上绵羊 %n% 次", 0, 75, new string[]{"4_2"}, awardHit[2], ransomHit[2], true, false, false, 3, IconType.Sheeps, -1));
		m_objectives.Add(new Objective("4_4", "SheepHit", string.Empty, "骑上绵羊 %n% 次", 0, 100, new string[]{"4_3"}, awardHit[3], ransomHit[3], true, true, false, 4, IconType.Sheeps, -1));

		m_objectives.Add(new Objective("5_1", "BarrierHit", string.Empty, "在一次追逐中 %n% 次跨越障碍", 0, 1, new string[0], awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.Barriers, -1));
		m_objectives.Add(new Objective("5_2", "BarrierHit", string.Empty, "在一次追逐中 %n% 次跨越障碍", 0, 5, new string[]{"5_1"}, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.Barriers, -1));
		m_objectives.Add(new Objective("5_3", "BarrierHit", string.Empty, "在一次追逐中 %n% 次跨越障碍", 0, 10, new string[]{"5_2"}, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.Barriers, -1));
		m_objectives.Add(new Objective("5_4", "BarrierHit", string.Empty, "在一次追逐中 %n% 次跨越障碍", 0, 15, new string[]{"5_3"}, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.Barriers, -1));

		m_objectives.Add(new Objective("6_1", "BarrierHit", string.Empty, "跨越障碍 %n% 次", 0, 5, new string[0], awardHit[0], ransomHit[0], true, false, false, 1, IconType.Barriers, -1));
		m_objectives.Add(new Objective("6_2", "BarrierHit", string.Empty, "跨越障碍 %n% 次", 0, 15, new string[]{"6_1"}, awardHit[1], ransomHit[1], true, false, false, 2, IconType.Barriers, -1));
		m_objectives.Add(new Objective("6_3", "BarrierHit", string.Empty, "跨越障碍 %n% 次", 0, 40, new string[]{"6_2"}, awardHit[2], ransomHit[2], true, false, false, 3, IconType.Barriers, -1));
		m_objectives.Add(new Objective("6_4", "BarrierHit", string.Empty, "跨越障碍 %n% 次", 0, 75, new string[]{"6_3"}, awardHit[3], ransomHit[3], true, true, false, 4, IconType.Barriers, -1));

		m_objectives.Add(new Objective("7_1", "PowerLifterHit", string.Empty, "一次追逐中 %n% 次踩翻举重运动员", 0, 3, new string[0], awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.PowerLifters, -1));
		m_objectives.Add(new Objective("7_2", "PowerLifterHit", string.Empty, "一次追逐中 %n% 次踩翻举重运动员", 0, 6, new string[]{"7_1"}, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.PowerLifters, -1));
		m_objectives.Add(new Objective("7_3", "PowerLifterHit", string.Empty, "一次追逐中 %n% 次踩翻举重运动员", 0, 10, new string[]{"7_2"}, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.PowerLifters, -1));
		m_objectives.Add(new Objective("7_4", "PowerLifterHit", string.Empty, "一次追逐中 %n% 次踩翻举重运动员", 0, 20, new string[]{"7_3"}, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.PowerLifters, -1));

		m_objectives.Add(new Objective("8_1", "PowerLifterHit", string.Empty, "踩翻举重运动员 %n% 次", 0, 7, new string[0], awardHit[0], ransomHit[0], true, false, false, 1, IconType.PowerLifters, -1));
		m_objectives.Add(new Objective("8_2", "PowerLifterHit", string.Empty, "踩翻举重运动员 %n% 次", 0, 15, new string[]{"8_1"}, awardHit[1], ransomHit[1], true, false, false, 2, IconType.PowerLifters, -1));
		m_objectives.Add(new Objective("8_3", "PowerLifterHit", string.Empty, "踩翻举重运动员 %n% 次", 0, 40, new string[]{"8_2"}, awardHit[2], ransomHit[2], true, false, false, 3, IconType.PowerLifters, -1));
		m_objectives.Add(new Objective("8_4", "PowerLifterHit", string.Empty, "踩翻举重运动员 %n% 次", 0, 100, new string[]{"8_3"}, awardHit[3], ransomHit[3], true, true, false, 4, IconType.PowerLifters, -1));

		m_objectives.Add(new Objective("9_1", "RoperHit", string.Empty, "一次追逐中 %n% 次踩翻拉绳奴隶", 0, 2, new string[0], awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.Ropers, -1));
		m_objectives.Add(new Objective("9_2", "RoperHit", string.Empty, "一次追逐中 %n% 次踩翻拉绳奴隶", 0, 5, new string[]{"9_1"}, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.Ropers, -1));
		m_objectives.Add(new Objective("9_3", "RoperHit", string.Empty, "一次追逐中 %n% 次踩翻拉绳奴隶", 0, 10, new string[]{"9_2"}, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.Ropers, -1));
		m_objectives.Add(new Objective("9_4", "RoperHit", string.Empty, "一次追逐中 %n% 次踩翻拉绳奴隶", 0, 17, new string[]{"9_3"}, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.Ropers, -1));

		m_objectives.Add(new Objective("a_1", "RoperHit", string.Empty, "踩翻拉绳奴隶 %n% 次", 0, 7, new string[0], awardHit[0], ransomHit[0], true, false, false, 1, IconType.Ropers, -1));
		m_objectives.Add(new Objective("a_2", "RoperHit", string.Empty, "踩翻拉绳奴隶 %n% 次", 0, 15, new string[]{"a_1"}, awardHit[1], ransomHit[1], true, false, false, 2, IconType.Ropers, -1));
		m_objectives.Add(new Objective("a_3", "RoperHit", string.Empty, "踩翻拉绳奴隶 %n% 次", 0, 30, new string[]{"a_2"}, awardHit[2], ransomHit[2], true, false, false, 3, IconType.Ropers, -1));
		m_objectives.Add(new Objective("a_4", "RoperHit", string.Empty, "踩翻拉绳奴隶 %n% 次", 0, 50, new string[]{"a_3"}, awardHit[3], ransomHit[3], true, true, false, 4, IconType.Ropers, -1));

		m_objectives.Add(new Objective("b_1", "BullmanHit", string.Empty, "一次追逐中 %n% 次踩翻捧着牛的小哥", 0, 1, new string[0], awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.BullMans, -1));
		m_objectives.Add(new Objective("b_2", "BullmanHit", string.Empty, "一次追逐中 %n% 次踩翻捧着牛的小哥", 0, 3, new string[]{"b_1"}, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.BullMans, -1));
		m_objectives.Add(new Objective("b_3", "BullmanHit", string.Empty, "一次追逐中 %n% 次踩翻捧着牛的小哥", 0, 7, new string[]{"b_2"}, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.BullMans, -1));
		m_objectives.Add(new Objective("b_4", "BullmanHit", string.Empty, "一次追逐中 %n% 次踩翻捧着牛的小哥", 0, 10, new string[]{"b_3"}, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.BullMans, -1));

		m_objectives.Add(new Objective("c_1", "BullmanHit", string.Empty, "踩翻捧着牛的小哥 %n% 次", 0, 5, new string[0], awardHit[0], ransomHit[0], true, false, false, 1, IconType.BullMans, -1));
		m_objectives.Add(new Objective("c_2", "BullmanHit", string.Empty, "踩翻捧着牛的小哥 %n% 次", 0, 15, new string[]{"c_1"}, awardHit[1], ransomHit[1], true, false, false, 2, IconType.BullMans, -1));
		m_objectives.Add(new Objective("c_3", "BullmanHit", string.Empty, "踩翻捧着牛的小哥 %n% 次", 0, 30, new string[]{"c_2"}, awardHit[2], ransomHit[2], true, false, false, 3, IconType.BullMans, -1));
		m_objectives.Add(new Objective("c_4", "BullmanHit", string.Empty, "踩翻捧着牛的小哥 %n% 次", 0, 50, new string[]{"c_3"}, awardHit[3], ransomHit[3], true, true, false, 4, IconType.BullMans, -1));

		m_objectives.Add(new Objective("d_1", "DeathOnMeters", string.Empty, "在300米至400米之间挂掉", 0, 1, new string[0], awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.Death, -1));
		m_objectives.Add(new Objective("d_2", "DeathOnMeters", string.Empty, "在1000米至1100米之间挂掉", 0, 1, new string[]{"d_1"}, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.Death, -1));
		m_objectives.Add(new Objective("d_3", "DeathOnMeters", string.Empty, "在2000米至2100米之间挂掉", 0, 1, new string[]{"d_2"}, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.Death, -1));
		m_objectives.Add(new Objective("d_4", "DeathOnMeters", string.Empty, "在3000米至3100米之间挂掉", 0, 1, new string[]{"d_3"}, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.Death, -1));

		m_objectives.Add(new Objective("e_1", "Combo", string.Empty, "取得4连击", 0, 1, new string[0], awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.Combo, -1));
		m_objectives.Add(new Objective("e_2", "Combo", string.Empty, "取得7连击", 0, 1, new string[]{"e_1"}, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.Combo, -1));
		m_objectives.Add(new Objective("e_3", "Combo", string.Empty, "取得10连击", 0, 1, new string[]{"e_2"}, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.Combo, -1));
		m_objectives.Add(new Objective("e_4", "Combo", string.Empty, "取得13连击", 0, 1, new string[]{"e_3"}, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.Combo, -1));

		m_objectives.Add(new Objective("f_1", "ComboSheep", string.Empty, "骑着绵羊取得3连击", 0, 1, new string[0], awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.SheepCombo, -1));
		m_objectives.Add(new Objective("f_2", "ComboSheep", string.Empty, "骑着绵羊取得4连击", 0, 1, new string[]{"f_1"}, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.SheepCombo, -1));
		m_objectives.Add(new Objective("f_3", "ComboSheep", string.Empty, "骑着绵羊取得6连击", 0, 1, new string[]{"f_2"}, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.SheepCombo, -1));
		m_objectives.Add(new Objective("f_4", "ComboSheep", string.Empty, "骑着绵羊取得9连击", 0, 1, new string[]{"f_3"}, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.SheepCombo, -1));

		// Some chains start above tier 1 with no prerequisite, such as g_2, h_2, j_2, k_3, l_4,
		// m_3 and n_3, so they are available from the start.
		m_objectives.Add(new Objective("g_2", "Cloak", string.Empty, "在一次追逐中获得两次披风", 0, 2, new string[0], awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.Cloak, -1));
		m_objectives.Add(new Objective("g_3", "Cloak", string.Empty, "在一次追逐中获得 %n% 次披风", 0, 3, new string[]{"g_2"}, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.Cloak, -1));
		m_objectives.Add(new Objective("g_4", "Cloak", string.Empty, "在一次追逐中获得 %n% 次披风", 0, 5, new string[]{"g_3"}, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.Cloak, -1));

		m_objectives.Add(new Objective("h_2", "Cloak", string.Empty, "获得 %n% 次披风", 0, 5, new string[0], awardHit[1], ransomHit[1], true, false, false, 2, IconType.Cloak, -1));
		m_objectives.Add(new Objective("h_3", "Cloak", string.Empty, "获得 %n% 次披风", 0, 10, new string[]{"h_2"}, awardHit[2], ransomHit[2], true, false, false, 3, IconType.Cloak, -1));
		m_objectives.Add(new Objective("h_4", "Cloak", string.Empty, "获得 %n% 次披风", 0, 15, new string[]{"h_3"}, awardHit[3], ransomHit[3], true, true, false, 4, IconType.Cloak, -1));

		m_objectives.Add(new Objective("i_1", "CoinsTrial", string.Empty, "在一次追逐中获得 %n% 金币", 0, 100, new string[0], awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.Coin, -1));
		m_objectives.Add(new Objective("i_2", "CoinsTrial", string.Empty, "在一次追逐中获得 %n% 金币", 0, 300, new string[]{"i_1"}, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.Coin, -1));
		m_objectives.Add(new Objective("i_3", "CoinsTrial", string.Empty, "在一次追逐中获得 %n% 金币", 0, 1000, new string[]{"i_2"}, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.Coin, -1));
		m_objectives.Add(new Objective("i_4", "CoinsTrial", string.Empty, "在一次追逐中获得 %n% 金币", 0, 3000, new string[]{"i_3"}, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.Coin, -1));

		m_objectives.Add(new Objective("j_2", "HermesCatch", string.Empty, "在追逐中抓住赫尔墨斯", 0, 1, new string[0], awardHit[1], ransomHit[1], false, false, false, 2, IconType.HermesRun, -1));
		m_objectives.Add(new Objective("j_3", "HermesCatch", string.Empty, "在一次追逐中2次抓住赫尔墨斯", 0, 2, new string[]{"j_2"}, awardHit[2], ransomHit[2], false, false, false, 3, IconType.HermesRun, -1));
		m_objectives.Add(new Objective("j_4", "HermesCatch", string.Empty, "在一次追逐中 %n% 次抓住赫尔墨斯", 0, 3, new string[]{"j_3"}, awardHit[3], ransomHit[3], false, true, false, 4, IconType.HermesRun, -1));

		m_objectives.Add(new Objective("k_3", "HermesCatch", string.Empty, "抓住赫尔墨斯 %n% 次", 0, 5, new string[0], awardHit[2], ransomHit[2], true, false, false, 3, IconType.HermesRun, -1));
		m_objectives.Add(new Objective("k_4", "HermesCatch", string.Empty, "抓住赫尔墨斯 %n% 次", 0, 10, new string[]{"k_3"}, awardHit[3], ransomHit[3], true, true, false, 4, IconType.HermesRun, -1));

		m_objectives.Add(new Objective("l_4", "WinHermesNoDamage", string.Empty, "击败赫尔墨斯且不受到伤害", 0, 1, new string[0], awardHit[3], ransomHit[3], false, true, false, 4, IconType.HermesFight, -1));

		m_objectives.Add(new Objective("m_3", "WinHermes", string.Empty, "在一次追逐中击败赫尔墨斯", 0, 1, new string[0], awardHit[2], ransomHit[2], false, false, false, 3, IconType.HermesFight, -1));
		m_objectives.Add(new Objective("m_4", "WinHermes", string.Empty, "在一次追逐中击败赫尔墨斯 %n% 次", 0, 3, new string[]{"m_3"}, awardHit[3], ransomHit[3], false, true, false, 4, IconType.HermesFight, -1));

		m_objectives.Add(new Objective("n_3", "WinHermes", string.Empty, "击败赫尔墨斯 %n% 次", 0, 5, new string[0], awardHit[2], ransomHit[2], true, false, false, 3, IconType.HermesFight, -1));
		m_objectives.Add(new Objective("n_4", "WinHermes", string.Empty, "击败赫尔墨斯 %n% 次", 0, 10, new string[]{"n_3"}, awardHit[3], ransomHit[3], true, true, false, 4, IconType.HermesFight, -1));

		m_objectives.Add(new Objective("o_1", "SheepRunTrial", string.Empty, "连续骑着绵羊奔跑 %n% 米", 0, 100, new string[0], awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.SheepRider, -1));
		m_objectives.Add(new Objective("o_2", "SheepRunTrial", string.Empty, "连续骑着绵羊奔跑 %n% 米", 0, 250, new string[]{"o_1"}, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.SheepRider, -1));
		m_objectives.Add(new Objective("o_3", "SheepRunTrial", string.Empty, "连续骑着绵羊奔跑 %n% 米", 0, 500, new string[]{"o_2"}, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.SheepRider, -1));
		m_objectives.Add(new Objective("o_4", "SheepRunTrial", string.Empty, "连续骑着绵羊奔跑 %n% 米", 0, 1000, new string[]{"o_3"}, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.SheepRider, -1));

		m_objectives.Add(new Objective("p_1", "SheepRun", string.Empty, "骑着绵羊奔跑 %n% 米", 0, 500, new string[0], awardHit[0], ransomHit[0], true, false, false, 1, IconType.SheepRider, -1));
		m_objectives.Add(new Objective("p_2", "SheepRun", string.Empty, "骑着绵羊奔跑 %n% 米", 0, 1500, new string[]{"p_1"}, awardHit[1], ransomHit[1], true, false, false, 2, IconType.SheepRider, -1));
		m_objectives.Add(new Objective("p_3", "SheepRun", string.Empty, "骑着绵羊奔跑 %n% 米", 0, 3000, new string[]{"p_2"}, awardHit[2], ransomHit[2], true, false, false, 3, IconType.SheepRider, -1));
		m_objectives.Add(new Objective("p_4", "SheepRun", string.Empty, "骑着绵羊奔跑 %n% 米", 0, 5000, new string[]{"p_3"}, awardHit[3], ransomHit[3], true, true, false, 4, IconType.SheepRider, -1));

		m_objectives.Add(new Objective("r_1", "NoGround", string.Empty, "不接触地面时前进 %n% 米", 0, 50, new string[0], awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.OffGround, -1));
		m_objectives.Add(new Objective("r_2", "NoGround", string.Empty, "不接触地面时前进 %n% 米", 0, 150, new string[]{"r_1"}, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.OffGround, -1));
		m_objectives.Add(new Objective("r_3", "NoGround", string.Empty, "不接触地面时前进 %n% 米", 0, 300, new string[]{"r_2"}, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.OffGround, -1));
		m_objectives.Add(new Objective("r_4", "NoGround", string.Empty, "不接触地面时前进 %n% 米", 0, 500, new string[]{"r_3"}, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.OffGround, -1));

		m_objectives.Add(new Objective("s_1", "NoGround", string.Empty, "在一次追逐中不接触地面前进 %n% 米", 0, 150, new string[0], awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.OffGround, -1));
		m_objectives.Add(new Objective("s_2", "NoGround", string.Empty, "在一次追逐中不接触地面前进 %n% 米", 0, 300, new string[]{"s_1"}, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.OffGround, -1));
		m_objectives.Add(new Objective("s_3", "NoGround", string.Empty, "在一次追逐中不接触地面前进 %n% 米", 0, 500, new string[]{"s_2"}, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.OffGround, -1));
		m_objectives.Add(new Objective("s_4", "NoGround", string.Empty, "在一次追逐中不接触地面前进 %n% 米", 0, 1000, new string[]{"s_3"}, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.OffGround, -1));

		m_objectives.Add(new Objective("t_1", "NoGround", string.Empty, "飞行 %n% 米", 0, 500, new string[0], awardHit[0], ransomHit[0], true, false, false, 1, IconType.OffGround, -1));
		m_objectives.Add(new Objective("t_2", "NoGround", string.Empty, "飞行 %n% 米", 0, 1000, new string[]{"t_1"}, awardHit[1], ransomHit[1], true, false, false, 2, IconType.OffGround, -1));
		m_objectives.Add(new Objective("t_3", "NoGround", string.Empty, "飞行 %n% 米", 0, 3000, new string[]{"t_2"}, awardHit[2], ransomHit[2], true, false, false, 3, IconType.OffGround, -1));
		m_objectives.Add(new Objective("t_4", "NoGround", string.Empty, "飞行 %n% 米", 0, 5000, new string[]{"t_3"}, awardHit[3], ransomHit[3], true, true, false, 4, IconType.OffGround, -1));

	}
	#endregion

	/// <summary>
	/// Adds a completion receiver; no method here removes one.
	/// </summary>
	public void AddListener(IObjectiveEvent me)
	{
		m_listeners.Add(me);
	}

	#region SaveObjectives(), GetObjectives(), SetObjectives(), LoadObjectives(), IsAvailable()
	/// <summary>
	/// Serialises every catalogue objective, active or not, into one JSON array under
	/// OBJECTIVES_KEY, overwriting the earlier value.
	/// </summary>
	private void SaveObjectives()
	{
		JSONObject root = new JSONObject();
		root.type = JSONObject.Type.ARRAY;
		foreach (Objective ob in m_objectives) {
			root.Add(ob.SaveJSNON());
		}
		PlayerPrefsWrapper.SetString(OBJECTIVES_KEY, root.print());
	}

	/// <summary>
	/// Static access to the raw saved string. It needs no instance and returns the same value that
	/// LoadOrRestoreObjectives reads.
	/// </summary>
	public static string GetObjectives() {
		return PlayerPrefsWrapper.GetString(OBJECTIVES_KEY, string.Empty);
	}

	/// <summary>
	/// Overwrites the saved string directly. The new value is applied at the next
	/// LoadOrRestoreObjectives, not at once.
	/// </summary>
	public static void SetObjectives(string text) {
		PlayerPrefsWrapper.SetString(OBJECTIVES_KEY, text);
	}

	/// <summary>
	/// Replaces the whole catalogue with objectives built from the JSON, each marked inactive.
	/// m_slots is not touched, so objects already in slots are no longer members of m_objectives.
	/// Because the list is then non-empty, RestoreObjectives keeps it on the next LevelStart.
	/// </summary>
	public void LoadObjectives(string textJSON) {
		m_objectives = new List<Objective>();

		JSONObject root = new JSONObject(textJSON);
		root.type = JSONObject.Type.ARRAY;
		for (int i = 0; i < root.list.Count; i++) {
			Objective ob = Objective.LoadJSON(root[i]);
			ob.Active = false;
			m_objectives.Add(ob);
		}
	}

	private bool IsAvailable(Objective objective) {
		// Returns true when every listed prerequisite is completed; an empty NeedCompleated array
		// makes the objective available. A prerequisite ID missing from the catalogue does not
		// block, and when IDs repeat, the last match decides.
		for (int i = 0; i < objective.NeedCompleated.Length; i++) {
			Objective o = null;
			foreach (Objective obj in m_objectives) {
				if (obj.ID == objective.NeedCompleated[i]) {
					o = obj;
				}
			}
			if (o != null && !o.Comleated) {
				return false;
			}
		}
		return true;
	}
	#endregion
}
