/*
 * Pools PlayObjects by key name so spawning reuses deactivated instances. Awake maps each object's
 * key name to its prefab name from m_bindArray. Initialize is then called repeatedly to prewarm
 * instances, and CompleteInitialization moves them into the pool. CreatePlayObjectByName takes
 * from the pool or instantiates, and DeactivatePlayObject returns objects to it, either at once or
 * later through Update. objsInGame tracks handed-out objects so they can all be recalled together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class PlayObjectStorage : MonoBehaviour, IBackgroundListener
{
	private static PlayObjectStorage instance;

	/// <summary>
	/// The inactive objects for each key name, ready to be reused.
	/// </summary>
	private Dictionary<string, List<PlayObject>> m_storage = new Dictionary<string, List<PlayObject>>();

	[SerializeField]
	private string[] m_bindArray;

	private List<string> m_needToLoad;

	/// <summary>
	/// Objects waiting for a delayed deactivation, checked every frame in Update.
	/// </summary>
	private List<PlayObject> deactivateList = new List<PlayObject>();

	/// <summary>
	/// The objects created during prewarming. CompleteInitialization pools them and ClearAllObjects
	/// destroys them.
	/// </summary>
	private List<PlayObject> initList = new List<PlayObject>();

	private Transform selfTransform;

	private List<PlayObject> objsInGame = new List<PlayObject>();

	/// <summary>
	/// While set, created objects are parked under the storage and added to initList instead of
	/// being played.
	/// </summary>
	private bool initialization;

	/// <summary>
	/// Maps a key name to its prefab name. If two prefabs share a key name, the first one in
	/// m_bindArray wins.
	/// </summary>
	private Dictionary<string, string> prefabsAliases = new Dictionary<string, string>();

	private int initObjectCounter;

	private int initObjectPerUpdateCount = 1;

	public string[] BindArray
	{
		get
		{
			return m_bindArray;
		}
		set
		{
			m_bindArray = value;
		}
	}

	public static PlayObjectStorage GetInstance()
	{
		if (instance == null)
		{
			instance = UnityEngine.Object.FindObjectOfType(typeof(PlayObjectStorage)) as PlayObjectStorage;
		}
		return instance;
	}

	private void Awake()
	{
		instance = this;
		initObjectCounter = 0;
		selfTransform = base.transform;
		string[] array = m_bindArray;
		foreach (string text in array)
		{
			string keyName = (PrefabsManager.Instance[text] as GameObject).GetComponent<PlayObject>().GetKeyName();
			if (!prefabsAliases.ContainsKey(keyName))
			{
				prefabsAliases.Add(keyName, text);
			}
		}
	}

	private void Start()
	{
		BackgroundController.Instance.AddListener(this);
	}

	private GameObject GetPrefabByKeyName(string keyName)
	{
		return (GameObject)PrefabsManager.Instance[prefabsAliases[keyName]];
	}

	/// <summary>
	/// Handles initObjectPerUpdateCount prefabs per call, creating GetBufferSize instances of each,
	/// and returns true once every entry of m_bindArray is done. The caller is expected to repeat
	/// the call until it returns true and then call CompleteInitialization.
	/// </summary>
	public bool Initialize()
	{
		initialization = true;
		// Instances are placed far away from play, each 5 units further back on z. For example, a
		// first prefab with a buffer size of 2 gets z values of -110 and -115.
		Vector3 position = new Vector3(0f, -100f, -100f);
		int count = m_bindArray.Length;
		int limit = initObjectCounter + initObjectPerUpdateCount;
		while (initObjectCounter < count && initObjectCounter < limit)
		{
			string name = m_bindArray[initObjectCounter];
			position.z -= 5f;
			Transform transform = ((GameObject)PrefabsManager.Instance[name]).transform;
			PlayObject component = transform.GetComponent<PlayObject>();
			for (int i = 0; i < component.GetBufferSize(); i++)
			{
				position.z -= 5f;
				PlayObject playObject = UnityEngine.Object.Instantiate(component, position, Quaternion.identity) as PlayObject;
				Transform objectTransform = playObject.transform;
				objectTransform.position = position;
				playObject.InitializeWithComponents(true, true);
				objectTransform.parent = selfTransform;
				initList.Add(playObject);
			}
			initObjectCounter++;
		}
		return initObjectCounter >= m_bindArray.Length;
	}

	public void CompleteInitialization()
	{
		initialization = false;
		foreach (PlayObject init in initList)
		{
			DeactivatePlayObject(init);
		}
		List<PlayObject> value = null;
		if (m_storage.TryGetValue("_obstacles/Runner", out value))
		{
			// A Fisher–Yates shuffle, so pooled runners are handed out in random order.
			for (int i = value.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				PlayObject swap = value[i];
				value[i] = value[j];
				value[j] = swap;
			}
		}
		Germes.StartGermes();
		Germes.ForceDisable();
		Germes.ForceEnable();
	}

	/// <summary>
	/// Destroys only the prewarmed objects; the lists in m_storage keep their entries.
	/// </summary>
	public void ClearAllObjects()
	{
		foreach (PlayObject init in initList)
		{
			UnityEngine.Object.Destroy(init.gameObject);
		}
	}

	/// <summary>
	/// True when the pool holds at least one inactive instance for the key.
	/// </summary>
	public bool ObjectIsActive(string keyName)
	{
		List<PlayObject> value = null;
		m_storage.TryGetValue(keyName, out value);
		return value != null && value.Count != 0;
	}

	public PlayObject CreatePlayObjectByName(string keyName, Vector3 position)
	{
		return CreatePlayObjectByName(keyName, position, Quaternion.identity);
	}

	/// <summary>
	/// An unknown key name throws from the dictionary lookup in GetPrefabByKeyName. With an empty
	/// pool, a new object is created only if the prefab allows creating when the buffer is empty
	/// and ChanceToCreate or forceCreate holds. With a non-empty pool, the first pooled object is
	/// reused under the same condition. Otherwise the call tries the prefab's alternative object
	/// without forceCreate, or returns null.
	/// </summary>
	public PlayObject CreatePlayObjectByName(string keyName, Vector3 position, Quaternion rotation, Transform parent = null, bool forceCreate = false)
	{
		PlayObject playObject = null;
		List<PlayObject> value = null;
		m_storage.TryGetValue(keyName, out value);
		Transform transform = null;
		bool createdNew = false;
		if (value == null || value.Count == 0)
		{
			GameObject prefabByKeyName = GetPrefabByKeyName(keyName);
			PlayObject component = prefabByKeyName.GetComponent<PlayObject>();
			if (!component.CreateIfBufferIsEmpty || (!component.ChanceToCreate && !forceCreate))
			{
				if (component.AlternativeObjectCreate && component.AlternativeObjectName != keyName)
				{
					return CreatePlayObjectByName(component.AlternativeObjectName, position, rotation, parent, false);
				}
				return null;
			}
			playObject = ((GameObject)UnityEngine.Object.Instantiate(prefabByKeyName, position, rotation)).GetComponent<PlayObject>();
			createdNew = true;
			transform = playObject.transform;
		}
		else
		{
			PlayObject prefabObject = GetPrefabByKeyName(keyName).GetComponent<PlayObject>();
			if (prefabObject.ChanceToCreate || forceCreate)
			{
				playObject = value[0];
				value.RemoveAt(0);
				transform = playObject.transform;
				transform.position = position;
				transform.rotation = rotation;
			}
			else
			{
				if (prefabObject.AlternativeObjectCreate && prefabObject.AlternativeObjectName != keyName)
				{
					return CreatePlayObjectByName(prefabObject.AlternativeObjectName, position, rotation, parent, false);
				}
				return null;
			}
		}
		// The first argument of InitializeWithComponents is true only for freshly instantiated
		// objects outside initialization; reused pooled objects pass false.
		if (initialization)
		{
			transform.parent = base.transform;
			playObject.InitializeWithComponents(true, true);
			initList.Add(playObject);
		}
		else
		{
			transform.parent = parent;
			playObject.InitializeWithComponents(createdNew, true);
			playObject.Play();
		}
		objsInGame.Add(playObject);
		return playObject;
	}

	/// <summary>
	/// Creates the key's list the first time an object is returned and never adds the same object
	/// twice. Any exception is logged rather than thrown, so callers go on.
	/// </summary>
	public void DeactivatePlayObject(PlayObject obj)
	{
		try
		{
			List<PlayObject> value = null;
			m_storage.TryGetValue(obj.GetKeyName(), out value);
			if (value == null)
			{
				value = new List<PlayObject>();
				m_storage.Add(obj.GetKeyName(), value);
			}
			obj.transform.parent = selfTransform;
			obj.DeactivateWithComponents();
			if (!value.Contains(obj))
			{
				value.Add(obj);
			}
			objsInGame.Remove(obj);
		}
		catch (Exception ex)
		{
			Debug.LogError(ex.ToString());
		}
	}

	/// <summary>
	/// A time of zero or less deactivates at once. Otherwise Update deactivates the object once its
	/// stored deactivate time is earlier than Time.time.
	/// </summary>
	public void DeactivatePlayObject(PlayObject obj, float time)
	{
		if (time <= 0f)
		{
			DeactivatePlayObject(obj);
			return;
		}
		obj.SetDeactivateTime(time);
		deactivateList.Add(obj);
	}

	/// <summary>
	/// Iterates backwards because each deactivation removes the object from objsInGame. Unless fast
	/// is set, it also destroys every LevelBorder in the scene and collects generation 0.
	/// </summary>
	public void KillEveryBody(bool fast = false)
	{
		for (int i = objsInGame.Count - 1; i >= 0; i--)
		{
			DeactivatePlayObject(objsInGame[i]);
		}
		if (!fast)
		{
			LevelBorder[] array = UnityEngine.Object.FindObjectsOfType(typeof(LevelBorder)) as LevelBorder[];
			if (array != null && array.Length > 0)
			{
				for (int j = array.Length - 1; j >= 0; j--)
				{
					UnityEngine.Object.Destroy(array[j].gameObject);
				}
			}
			GC.Collect(0);
		}
	}

	/// <summary>
	/// Keeps the player and the listed bonus types, matched by exact type, so subclasses of those
	/// types are deactivated too. The ground is then placed 5 units behind the player.
	/// </summary>
	public void KillAllObstacles()
	{
		PlayObject player = GameInfo.GetInstance().Player;
		for (int i = objsInGame.Count - 1; i >= 0; i--)
		{
			PlayObject playObject = objsInGame[i];
			Type type = playObject.GetType();
			if (!(player == playObject) && type != typeof(Germes) && type != typeof(BonusMagnet) && type != typeof(BonusTime) && type != typeof(BonusShield) && type != typeof(Cmp_BonusCloak))
			{
				DeactivatePlayObject(playObject);
			}
		}
		if (player != null)
		{
			Ground.GetInstance().InitPos(player.transform.position.x - 5f);
		}
		LevelController.Instance.ClearObjectsPool();
	}

	public void IBackgroundListenerEvent(BackgroundType bgType, BackgroundEvent bgEvent)
	{
		if (bgEvent == BackgroundEvent.Init)
		{
			KillAllObstacles();
			PursuitController.LevelStart();
		}
	}

	/// <summary>
	/// Walks backwards so that RemoveAt does not shift the entries still to be checked.
	/// </summary>
	private void Update()
	{
		int lastIndex = deactivateList.Count - 1;
		if (lastIndex >= 0)
		{
			float time = Time.time;
			for (int i = lastIndex; i >= 0; i--)
			{
				PlayObject playObject = deactivateList[i];
				if (playObject.GetDeactivateTime() < time)
				{
					DeactivatePlayObject(playObject);
					deactivateList.RemoveAt(i);
				}
			}
		}
	}
}
