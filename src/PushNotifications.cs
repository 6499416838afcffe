/*
 * Keeps the player's id and push token in step with the game server. LoadPlayerID uses the saved
 * id or asks the server for one. SuccessResponse and ErrorResponse match replies by the stored
 * request ids, retry once on SERVER_URL2 and finally fall back to a random GUID. Every assignment
 * to PlayerID saves the id and reports platform and device model, and Update sends the token once
 * both id and token are known.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PushNotifications : MonoBehaviour, WebRequest.IWebRequestListener
{
	const string LOCAL_NOTIFY_MESSAGE = "Sheepocalypse is here again! Help Perseus!";
	const string LOCAL_NOTIFY_SOUND_NAME = "record.wav";
	/// <summary>
	/// The two base URLs differ only by the slash before the query; SERVER_URL2 is used solely for
	/// the single retry in ErrorResponse.
	/// </summary>
	static readonly string SERVER_URL = "http://" + ServerAddress.Host + "/?";
	static readonly string SERVER_URL2 = "http://" + ServerAddress.Host + "?";
	
	private bool tokenSent;
	private string token;
	private static string playerID;
	
	private static PushNotifications instance;
	
	private bool enabledNotifications = true;
	
	/// <summary>
	/// It is -1 until GetUniqueID first runs, 0 once a local id exists, and 1 after the PlayerID
	/// setter has sent user_created for it.
	/// </summary>
	private static int local_pid = -1;
	/// <summary>
	/// These hold the ids of the pending server id requests, first and retry; -1 means none is
	/// pending.
	/// </summary>
	private static long getIdRequestId = -1;
	private static long getIdRequestId2 = -1;
	private static string versionLink = string.Empty;
	
	/// <summary>
	/// Lazily creates a GameObject that is kept across scene loads to host the singleton; being a
	/// separate nested type, it is not the one WebRequest uses.
	/// </summary>
	protected static class StaticGameObject
	{
		static GameObject go = null;
		
		public static GameObject gameObject
		{
			get
			{
				if(go == null)
				{
					go = new GameObject();
					DontDestroyOnLoad(go);
				}
				return go;
			}
		}
	}
	
	public string Token
	{
		get
		{
			return token;
		}
	}
	
	public static string PlayerID
	{
		get
		{
			return playerID;
		}
		// Runs on every assignment, even of an unchanged id; an empty id is still saved, but
		// SendPlatform skips it.
		set
		{
			playerID = value;
			Debug.Log("Set Player Id to " + playerID);
			PlayerPrefsWrapper.SetString("playerid", playerID);
			SendPlatform(playerID);
			if (local_pid == 0)
			{
				NewUserId();
				local_pid = 1;
			}
		}
	}
	
	public static string GetUniqueID()
	{
		string uniqueID = Guid.NewGuid().ToString();
		if (local_pid == -1)
		{
			local_pid = 0;
		}
		return uniqueID;
	}
	
	public string GetUnknownName()
	{
		return GetUniqueID();
	}
	
	/// <summary>
	/// Example: a reply of "id=42\n" sets the id 42. A reply without "id=", or an empty one, falls
	/// back to a local GUID. A server id leaves local_pid at -1, so user_created is sent here
	/// rather than by the setter.
	/// </summary>
	public void SuccessResponse(string response, long requestID)
	{
		if (requestID == getIdRequestId || requestID == getIdRequestId2)
		{
			if (!string.IsNullOrEmpty(response))
			{
				string id = response;
				Debug.Log("Server returns id: " + id);
				if (id.Contains("id="))
				{
					id = id.Replace("id=", string.Empty);
					id = id.Replace("\n", string.Empty);
					PlayerID = id;
					NewUserId();
				}
				else
				{
					Debug.Log("Server not returns value for ID.");
					PlayerID = GetUnknownName();
				}
			}
			else
			{
				Debug.Log("Server not returns value for ID.");
				PlayerID = GetUnknownName();
			}
			// Clearing both ids means any later reply to them is ignored.
			getIdRequestId = -1;
			getIdRequestId2 = -1;
		}
	}
	
	public void ErrorResponse(string error, long requestID)
	{
		// A failed retry ends with a local GUID; a failed first request starts the single retry.
		if (requestID == getIdRequestId2)
		{
			Debug.Log("Server not returns value for ID.");
			PlayerID = GetUnknownName();
			getIdRequestId2 = -1;
		}
		if (requestID == getIdRequestId)
		{
			Debug.Log("Server not returns value for ID. Try another again...");
			WebRequest.Instance.GET(SERVER_URL2 + "id=1", this);
			// GET has already advanced RequestID, and the listener is only called after the
			// coroutine's yield, so this id is stored before the reply arrives.
			getIdRequestId2 = WebRequest.Instance.RequestID;
			getIdRequestId = -1;
		}
	}
	
	public static void SendPlatform(string playerid)
	{
		if (string.IsNullOrEmpty(playerid))
			return;
		
		string platform = "1";
		string deviceName = SystemInfo.deviceModel;
		WebRequest.Instance.GET(SERVER_URL + "myid=" + Uri.EscapeUriString(playerid) + "&myplatform=" + Uri.EscapeUriString(platform) + "&myname=" + Uri.EscapeUriString(deviceName), null);
	}
	
	public void LoadPlayerID()
	{
		playerID = PlayerPrefsWrapper.GetString("playerid", string.Empty);
		// Skips a second fetch while one is pending; in that case the else branch reassigns the
		// empty id.
		if (string.IsNullOrEmpty(playerID) && getIdRequestId < 0)
		{
			Debug.Log("Player ID is NULL. Request from server.");
			WebRequest.Instance.GET(SERVER_URL + "id=1", this);
			getIdRequestId = WebRequest.Instance.RequestID;
		}
		else
		{
			Debug.Log("Player ID exists = " + playerID);
			PlayerID = playerID;
		}
	}
	
	public bool EnableNotifications
	{
		get
		{
			enabledNotifications = PlayerPrefsWrapper.GetInt("notify", 1) > 0;
			return enabledNotifications;
		}
		set
		{
			enabledNotifications = value;
			PlayerPrefsWrapper.SetInt("notify", value ? 1 : 0);
		}
	}
	
	public static PushNotifications Instance
	{
		get
		{
			if(instance == null)
			{
				instance = StaticGameObject.gameObject.GetComponent<PushNotifications>();
				if(instance == null)
				{
					instance = StaticGameObject.gameObject.AddComponent<PushNotifications>();
				}
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Returns -1 when v1 is higher, 1 when v2 is higher, and 0 otherwise, including when either
	/// input is empty. Numeric parts compare by value ("1.10" vs "1.9" gives -1) and differing
	/// non-numeric parts compare by length. When all shared parts match, the longer version wins
	/// ("1.2" vs "1.2.1" gives 1).
	/// </summary>
	public int VersionCompare(string v1, string v2)
	{
		if (string.IsNullOrEmpty(v1) || string.IsNullOrEmpty(v2))
			return 0;
		
		string[] parts1 = v1.Split('.');
		string[] parts2 = v2.Split('.');
		for (int i = 0, count = Mathf.Min(parts1.Length, parts2.Length); i < count; i++)
		{
			int num1 = 0;
			int num2 = 0;
			if (int.TryParse(parts1[i], out num1) && int.TryParse(parts2[i], out num2))
			{
				if (num1 != num2)
				{
					return num1 > num2 ? -1 : 1;
				}
			}
			else if (parts1[i] != parts2[i])
			{
				return parts1[i].Length > parts2[i].Length ? -1 : 1;
			}
		}
		if (parts1.Length != parts2.Length)
		{
			return parts1.Length > parts2.Length ? -1 : 1;
		}
		return 0;
	}
	
	private IEnumerator VersionLoader()
	{
		yield break;
	}
	
	private void OnVersionDialogResponse(string button)
	{
		if (button == "Update" && !string.IsNullOrEmpty(versionLink))
		{
			EtceteraAndroidManager.alertButtonClickedEvent -= OnVersionDialogResponse;
			Application.OpenURL(versionLink);
		}
		if (button == "Later")
		{
			EtceteraAndroidManager.alertButtonClickedEvent -= OnVersionDialogResponse;
		}
	}
	
	public void CheckForUpdate()
	{
		StartCoroutine(VersionLoader());
	}
	
	public void Initialize()
	{
	}
	
	public void SendLocalNotification(string message, string sound, DateTime date, int badgeNumber, bool now = false)
	{
	}
	
	void Start()
	{
		tokenSent = false;
		ClearNotifications();
	}
	
	private void ReceiveGSMToken(string gcmToken)
	{
		token = gcmToken;
	}
	
	void Update()
	{
		// tokenSent is cleared on pause, so the token is sent again after each resume.
		if (!tokenSent && !string.IsNullOrEmpty(playerID) && !string.IsNullOrEmpty(token))
		{
			Debug.Log("GCM token received");
			Client.Instance.googleToken = token;
			WebRequest.Instance.GET(SERVER_URL + "id=" + Uri.EscapeUriString(playerID) + "&token=" + Uri.EscapeUriString(token), null);
			tokenSent = true;
		}
	}
	
	private void ClearNotifications()
	{
	}
	
	public static void NewUserId()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("is_reset", false);
		Keen.Send("user_created", data);
	}
	
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			tokenSent = false;
		}
		else
		{
			ClearNotifications();
		}
	}
}
