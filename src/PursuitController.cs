/*
 * Tracks runners chasing the player and notifies listeners. Adding, removing and moving runners
 * keeps an ordered list, gives each runner a target x from its place, and switches Enabled as the
 * list fills or empties. Events are broadcast with the current runner count, and a battle-game
 * listener clears the runners on Steady. The file also defines Objective, a quest record built
 * from JSON, with clamped progress and a save format holding only the id, progress and active
 * flag.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public static class PursuitController
{
	public enum EventType
	{
		PursuitStart,
		PursuitEnd,
		RunnerAdd,
		RunnerRemove,
        SolrizoHeadRotate
	}

	public interface Listener
	{
		void Listen (EventType type, int runnersCount);
	}

	public static bool Enabled
	{
		get { return enabled; }
		set
		{
			if (enabled != value)
			{
				// The assignment inside the condition stores the new value. Switching on sends
				// PursuitStart and switching off sends PursuitEnd; setting the same value sends
				// nothing.
				if (enabled = value)
				{
					// Each new pursuit re-arms CanSayNotAlive.
					notAliveSound = true;
					SendEvent (EventType.PursuitStart);
				}
				else
				{
					SendEvent (EventType.PursuitEnd);
				}
			}
		}
	}

	public static bool CanSayNotAlive
	{
		get { return notAliveSound; }
		set { notAliveSound = value; }
	}

	public static void AddListener (Listener listener)
	{
		if (!listeners.Contains (listener))
			listeners.Add (listener);
	}

	public static void RemoveListener (Listener listener)
	{
		listeners.Remove (listener);
	}

	/// <summary>
	/// Clear also drops every listener; LevelStart keeps them and subscribes the battle listener.
	/// Neither sends events.
	/// </summary>
	public static void Clear ()
	{
		enabled = notAliveSound = false;
		listeners.Clear ();
		oRunners.Clear ();
	}

	public static void LevelStart ()
	{
		enabled = notAliveSound = false;
		oRunners.Clear ();

        Cmp_BattleGermesGame.Instance.AddListener(battleGermesListener);
	}

    private class BattleGermesListener : IBattleGermesListener
    {
        public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data)
        {
            switch (battleEvent)
            {
                case Cmp_BattleGermesGame.BattleEvent.Steady:
                    PursuitController.ClearOvertakeRunners();
                    break;
            }
        }
    }

    private static readonly BattleGermesListener battleGermesListener = new BattleGermesListener();

	public static bool CanAddOvertakeRunner
	{ get { return oRunners.Count < maxOvertakeRunners; } }

    private static void HeadReverseEvent ()
    {
    }

    /// <summary>
    /// Does not check CanAddOvertakeRunner itself. The new runner's target is Count*2 after adding,
    /// so a third runner gets 6. Only the first runner switches Enabled on, and PursuitStart
    /// reaches listeners before RunnerAdd.
    /// </summary>
    public static void AddOvertakeRunner (OvertakeRunner runner)
	{
		oRunners.Add (runner);
		runner.StartOvertake ();
		runner.SetTargetX (oRunners.Count * 2);
		Enabled = true;
		SendEvent (EventType.RunnerAdd);

		if (PlayerEmotionManager.GetCurrentEmotion () != PlayerEmotions.ANGRY)
		{
			Cmp_PlayerHeadModel.ReverseHead (1.25f, 1.1f, HeadReverseEvent);
		}
	}

	/// <summary>
	/// Remaining runners are re-spaced as index*2 from 0. When the list empties, listeners get
	/// PursuitEnd before RunnerRemove with a count of 0.
	/// </summary>
	public static void DelOvertakeRunner (OvertakeRunner runner)
	{
		oRunners.Remove (runner);
		for (int i = 0; i < oRunners.Count; i++)
		{
			oRunners [i].SetTargetX (i * 2);
		}

		if (oRunners.Count < 1)
			Enabled = false;
		SendEvent (EventType.RunnerRemove);
	}

	/// <summary>
	/// Moves a known runner to the back, re-spaces all targets, and turns the player's head half
	/// the time unless the player is angry.
	/// </summary>
	public static void ToBackOvertakeRunner (OvertakeRunner runner)
	{
		if (oRunners.Contains (runner))
		{
			oRunners.Remove (runner);
			oRunners.Add (runner);

			for (int i = 0; i < oRunners.Count; i++)
				oRunners [i].SetTargetX (i * 2);

			if (UnityEngine.Random.value > 0.5f && PlayerEmotionManager.GetCurrentEmotion () != PlayerEmotions.ANGRY)
			{
				Cmp_PlayerHeadModel.ReverseHead (0.8f, 0, HeadReverseEvent);
			}
		}
	}

	/// <summary>
	/// Sends every runner away but leaves Enabled unchanged and sends no event.
	/// </summary>
	public static void ClearOvertakeRunners ()
	{
		for (int i = 0; i < oRunners.Count; i++)
			oRunners [i].GoAway ();

		oRunners.Clear ();
	}

	/// <summary>
	/// Нормированность преследователей.
	/// </summary>
	/// <value>0 - некому преследовать; 1 - потенциально полностью красная атмосфера.</value>
	public static float PursuitWeight
	{
		// For example, 3 runners give 3/6 = 0.5; the cap at 1 matters because adding never stops
		// at 6.
		get { return Mathf.Min (1.0f, oRunners.Count / (1.0f * maxOvertakeRunners)); }
		
	}


	private const int maxOvertakeRunners = 6;
	private const float minTargetDistance = 0, deltaTargetDistance = 2;
	private static bool enabled = false, notAliveSound = false;

	private static List <Listener> listeners = new List <Listener> ();
	private static void SendEvent (EventType type)
	{
		// Iterating backwards lets null entries be removed in place without skipping any listener.
		for (int i = listeners.Count - 1; i >= 0; i--)
		{
			if (listeners [i] != null)
				listeners [i].Listen (type, oRunners.Count);
			else
				listeners.RemoveAt (i);
		}
	}

	private static List <OvertakeRunner> oRunners = new List<OvertakeRunner> (maxOvertakeRunners);
}
/// <summary>
/// Quest record: the constructor substitutes the target into the description. Progress is clamped
/// by its setter, and SaveJSNON and LoadProgressFromJSON round-trip only the progress and the
/// active flag.
/// </summary>
public class Objective 
{
	public const string KEY_ID               = "i";
	private const string KEY_GROUP_ID     = "gid";
	private const string KEY_NAME             = "n";
	private const string KEY_DESCRIPTION      = "d";
	private const string KEY_PROGRESS         = "p";
	private const string KEY_PROGRESS_MAX     = "pm";
	private const string KEY_GLOBAL          = "g";
	private const string KEY_PERIODICAL      = "pr";
	private const string KEY_OBJECTIVE          = "o";
	private const string KEY_NEED_COMPLETED   = "nc";
	private const string KEY_ACTIVE           = "a";
	private const string KEY_AWARD            = "aw";
	private const string KEY_RANSOM          = "r";
	private const string KEY_DIFFICULT        = "df";
	/// <summary>
	/// The icon's own key. KEY_PRIORYTY shares "pr" with KEY_PERIODICAL.
	/// </summary>
	private const string KEY_ICON             = "ic";
    private const string KEY_PRIORYTY = "pr";

	private string m_id;
	private string m_groupId;
	private string m_name;
	private string m_description;
	private string[] m_needCompleated;
	private float m_progress;
	private float m_progressMaxValue;
	private bool m_isGlobal;
	private bool m_isPeriodical;
	private bool m_isActive;
	private int m_award;
	private int m_ransom;
	private int m_difficult;
    private int m_priority;
	private IconType m_icon;

	private const string NUMBER_REGEX = "%n%";

	public Objective(
		string id,
		string groupId,
		string name,
		string description,
		float progress,
		float maxProgress,
		string[] needCompleated,
		int award,
		int ransom,
		bool isGlobal,
		bool isPeriodical,
		bool active,
		int difficult,
		IconType icon,
        int priority = -1)
	{
		m_id                  = id;
		m_groupId             = groupId;
		Name                  = name;
		
		try
		{
			// Replaces each %n% with the target, e.g. "Run %n%" with 500 becomes "Run 500". A null
			// description throws inside the try and is stored unchanged.
			Description  = description.Replace (NUMBER_REGEX, maxProgress.ToString());
		}
		catch
		{
			Description  = description;
		}

		//if you enable them - FIRST TIME (or after reset) they will be complited
		if( isGlobal || progress >= maxProgress )
		{
			m_progress = progress;
		}
		else
		{
			m_progress = 0;
		}

		m_progressMaxValue    = maxProgress;
		m_needCompleated      = needCompleated;
		m_award               = award;
		m_ransom              = ransom;
		m_isGlobal            = isGlobal;
		m_isPeriodical        = isPeriodical;
		m_isActive            = active;
		m_difficult			  = difficult;
		m_icon                = icon;
        m_priority = priority;
	}

	public string ID
	{
		get
		{
			return m_id;
		}
	}
	
	public string GroupID
	{
		get
		{
			return m_groupId;
		}
	}

	public string Name
	{
		get
		{
			return m_name;
		}
		
		set
		{
			m_name = value;
		}
	}

	public string Description
	{
		get
		{
			return m_description;
		}
		
		set
		{
			m_description = value;
		}
	}

	public float Progress
	{
		get
		{
			return m_progress;
		}
		set
		{
			// Values at or above the maximum are stored as the maximum, so Comleated becomes true.
			if( value < m_progressMaxValue )
			{
				m_progress = value;
			}
			else
			{
				m_progress = m_progressMaxValue;
			}
		}
	}

	public float ProgressMaxValue
	{
		get
		{
			return m_progressMaxValue;
		}
		
		set
		{
			m_progressMaxValue = value;
		}
	}

	public float ProgressCoeff
	{
		get
		{
			return m_progress/m_progressMaxValue;
		}
	}

	public bool Comleated
	{
		get
		{
			return m_progress >= m_progressMaxValue;
		}
	}

	public string[] NeedCompleated
	{
		get
		{
			return m_needCompleated;
		}
	}

	public bool Global
	{
		get
		{
			return m_isGlobal;
		}
	}

	public bool Active
	{
		get
		{
			return m_isActive;
		}
		
		set
		{
			m_isActive = value;
		}
	}

	public int Award
	{
		get
		{
			return m_award;
		}
	}

	public int Ransom
	{
		get
		{
			return m_ransom;
		}
	}

	public int Difficult
	{
		get
		{
			return m_difficult;
		}
	}

	public IconType Icon
	{
		get
		{ 
			return m_icon;
		}
	}
	public bool Periodical
	{
		get
		{
			return m_isPeriodical;
		}
	}

    public int Priority
    {
        get { return m_priority; }
        set { m_priority = value; }
    }

	/// <summary>
	/// Forces to set the completed status, should be used to provide upper backward compatibility
	/// </summary>
	public void ForceSetComplete ()
	{
		m_progress = m_progressMaxValue;
	}

	public void ResetObjective()
	{
		m_progress = 0;
	}

	/// <summary>
	/// Incomplete non-global objectives are saved as 0, so their progress does not persist.
	/// Completed ones save the maximum, and global ones save their actual progress.
	/// </summary>
	public JSONObject SaveJSNON()
	{
		JSONObject obj = new JSONObject();
		obj.type = JSONObject.Type.OBJECT;
		
		obj.AddField(KEY_ID, m_id);
		
		if(m_isGlobal)
		{
			if(Comleated)
			{
				obj.AddField(KEY_PROGRESS, m_progressMaxValue);
			}
			else
			{
				obj.AddField(KEY_PROGRESS, m_progress);
			}
		}
		else if(Comleated)
		{
			obj.AddField(KEY_PROGRESS, m_progressMaxValue);
		}
		else
		{
			obj.AddField(KEY_PROGRESS, 0.0f);
		}

		obj.AddField(KEY_ACTIVE, m_isActive ? 1 : 0);
		
		return obj;
	}

	public void LoadProgressFromJSON(JSONObject json)
	{
		// Goes through the clamping setter; Active is true only when the stored number is exactly
		// 1.
		Progress = (float)json.GetField(KEY_PROGRESS).n;
		Active = json.GetField(KEY_ACTIVE).n == 1;
	}

	/// <summary>
	/// Only UnityException is caught, which is logged and returns null; other exceptions reach the
	/// caller. Priority is not read, so it stays -1.
	/// </summary>
	public static Objective LoadJSON(JSONObject data)
	{
		Objective obj = null;

		try
		{
			JSONObject needCompleatedJSONObject = data.GetField(KEY_NEED_COMPLETED);

			string[] needCompleated = new string[needCompleatedJSONObject.list.Count];
			for(int i = 0; i < needCompleated.Length; i++)
			{
				needCompleated[i] = needCompleatedJSONObject[i].str;
			}

			obj = new Objective(
				data.GetField(KEY_ID).str,
				data.GetField(KEY_GROUP_ID).str,
				data.GetField(KEY_NAME).str,
				data.GetField(KEY_DESCRIPTION).str,
				(float)data.GetField(KEY_PROGRESS).n,
				(float)data.GetField(KEY_PROGRESS_MAX).n,
				needCompleated,
				(int)data.GetField(KEY_AWARD).n,
				(int)data.GetField(KEY_RANSOM).n,
				data.GetField(KEY_GLOBAL).b,
				data.GetField(KEY_PERIODICAL).b,
				data.GetField(KEY_ACTIVE).b,
				(int)data.GetField(KEY_DIFFICULT).n,
				(IconType)(int)data.GetField(KEY_ICON).n);

		}
		catch(UnityEngine.UnityException e)
		{
			Debug.Log("exception in LoadJSON: " + e.StackTrace);
		}

		return obj;
	}

} // Class Objective
