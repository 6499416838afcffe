/*
 * Keeps one persistent network client for the app. It owns a NetworkHandler, the player's numeric
 * id and byte secret, social tokens and ids, and in-memory friend sets. Instance lazily builds a
 * GameObject carrying the component, and Awake creates the handler, wires its events and reloads
 * saved tokens. LoadId either restores the stored id and secret and hands them to the handler, or
 * starts registration; the registration event handler then saves and applies the new credentials.
 * Callers that need an id wait in coroutines that poll IsIdLoaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvreRio.Net.Protocol;

public class Client : MonoBehaviour
{
    // Application specific values.
    public static readonly string HOST_NAME = "http://" + ServerAddress.Host;
    // Retry time in seconds
    private const float DEFAULT_RETRY_TIME = 3.0f;

    // Preferences keys.
    private const string PREFS_PID = "srvgp_pid";
    /// <summary>
    /// The secret is saved as a string of a one-character prefix plus one char per byte; LoadId and
    /// UpdateIdFromCloud drop the first char and cast each remaining char back to a byte.
    /// </summary>
    private const string PREFS_SECRET = "srvgp_secret";

    private const string PREFS_TOKEN_APPLE = "srvgp_tknappl";
    private const string PREFS_TOKEN_GOOGLE = "srvgp_tknaggle";
    private const string PREFS_ID_GOOGLE = "srvgp_idggl";
    private const string PREFS_ID_GAMECENTER = "srvgp_idgmcnt";
    private const string PREFS_ID_FACEBOOK = "srvgp_idfbk";
    private const string PREFS_NAME_FACEBOOK = "srvgp_idfbknm";

    private const string PREFS_OLD_PID = "playerid";

    // Fields.
    private static Client instance;

    private ObteTix.Content.NetworkHandler server;
    private int _pid;
    private byte[] _secret;

    private string _appleToken = string.Empty;
    private string _googleToken = string.Empty;
    private string _googleId = string.Empty;
    private string _gamecenterId = string.Empty;
    private string _facebookId = string.Empty;
    private string _facebookName = string.Empty;

    /// <summary>
    /// HashSets make AddFriend ignore a repeated id for the same network; unlike ids and tokens,
    /// these sets are kept only in memory.
    /// </summary>
    private HashSet<string> _gamecenterFriends = new HashSet<string>();
    private HashSet<string> _facebookFriends = new HashSet<string>();
    private HashSet<string> _googleFriends = new HashSet<string>();

    // Properties.
    private static GameObject clientGameObject = null;
    /// <summary>
    /// On first use this creates a GameObject holding this component and marks it
    /// DontDestroyOnLoad, so it survives scene loads. Later calls return the cached component. If
    /// the cached component is null but the GameObject exists, the component is looked up on that
    /// object instead of making a second one.
    /// </summary>
    public static Client Instance
    {
        get
        {
            if (instance == null)
            {
                if (clientGameObject == null)
                {
                    clientGameObject = new GameObject("NetworkClient", new System.Type[1] { typeof(Client) });
                    DontDestroyOnLoad(clientGameObject);
                }

                instance = clientGameObject.GetComponent<Client>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Each public setter below writes its value to PlayerPrefs at once, so LoadStoredData restores
    /// it on the next launch; the getters only read the cached field.
    /// </summary>
    public string appleToken
    {
        get
        {
            return _appleToken;
        }

        set
        {
            _appleToken = value;
            PlayerPrefs.SetString(PREFS_TOKEN_APPLE, value);
        }
    }

    public string googleToken
    {
        get
        {
            return _googleToken;
        }

        set
        {
            _googleToken = value;
            PlayerPrefs.SetString(PREFS_TOKEN_GOOGLE, value);
        }
    }

    public string googleId
    {
        get
        {
            return _googleId;
        }

        set
        {
            _googleId = value;
            PlayerPrefs.SetString(PREFS_ID_GOOGLE, value);
        }
    }

    public string gamecenterId
    {
        get
        {
            return _gamecenterId;
        }

        set
        {
            _gamecenterId = value;
            PlayerPrefs.SetString(PREFS_ID_GAMECENTER, value);
        }
    }

    public string facebookId
    {
        get
        {
            return _facebookId;
        }

        set
        {
            _facebookId = value;
            PlayerPrefs.SetString(PREFS_ID_FACEBOOK, value);
        }
    }

    public string facebookName
    {
        get
        {
            return _facebookName;
        }

        set
        {
            _facebookName = value;
            PlayerPrefs.SetString(PREFS_NAME_FACEBOOK, value);
        }
    }

    /// <summary>
    /// The setter is private: the id changes only in LoadId, UpdateIdFromCloud or the registration
    /// handler, and IsIdLoaded treats only positive values as loaded.
    /// </summary>
    public int pid
    {
        get { return _pid; }
        private set
        {
            _pid = value;
            Debug.Log("Set pid: " + _pid);
        }
    }

    public void AddFriend(FriendType friendType, string friendId)
    {
        switch (friendType)
        {
            case FriendType.GameCenter:
                _gamecenterFriends.Add(friendId);
                break;

            case FriendType.Facebook:
                _facebookFriends.Add(friendId);
                break;

            case FriendType.Google:
                _googleFriends.Add(friendId);
                break;

            default:
                Debug.LogWarning("Unknown friend try adding. Type = " + friendType + " id = " + friendId);
                break;
        }
    }

    public void ClearFriendList(FriendType friendListType)
    {
        switch (friendListType)
        {
            case FriendType.GameCenter:
                _gamecenterFriends.Clear();
                break;

            case FriendType.Facebook:
                _facebookFriends.Clear();
                break;

            case FriendType.Google:
                _googleFriends.Clear();
                break;

            default:
                Debug.LogWarning("Unknown friend try clear list. Type = " + friendListType);
                break;
        }
    }

    // Private properties.
    private byte[] secret
    {
        get
        {
            return _secret;
        }

        // Only the byte count or "null" is logged, never the bytes.
        set
        {
            _secret = value;

            string secretStr = string.Empty;
            if (_secret != null)
            {
                secretStr = _secret.Length + " bytes";
            }
            else
            {
                secretStr = "null";
            }

            Debug.Log("Set secret: " + secretStr);
        }
    }


    // Public methods.
    public void LoadId()
    {
        int storedPid = PlayerPrefs.GetInt(PREFS_PID, 0);
        string storedSecret = PlayerPrefs.GetString(PREFS_SECRET, string.Empty);

        // Cleared first so IsIdLoaded reports false while a registration started below is pending,
        // and waiting coroutines keep waiting.
        pid = 0;
        secret = null;
        // Length > 1 requires the prefix plus at least one byte. For example, "_AB" parses to {65,
        // 66}, while a stored "_" alone counts as no secret and leads to registration again.
        if (storedPid > 0 && !string.IsNullOrEmpty(storedSecret) && storedSecret.Length > 1)
        {
            pid = storedPid;

            byte[] parsedSecret = new byte[storedSecret.Length - 1];
            for(int i = 1; i < storedSecret.Length; i++)
            {
                parsedSecret[i - 1] = (byte)storedSecret[i];
            }

            secret = parsedSecret;

            server.SetPlayerId(pid, secret);
        }
        else
        {
            // Register runs as a coroutine, so LoadId returns before any id exists; the
            // RegistrationDataReceived handler from Awake applies it later.
            StartCoroutine(server.Register());
        }
    }

    public bool IsIdLoaded()
    {
        return (_pid > 0 && _secret != null);
    }

    /// <summary>
    /// Accepts credentials in the same prefixed string form that is kept in PlayerPrefs, applies
    /// them and overwrites the stored pair. If the id is not positive or the string is shorter than
    /// two chars, it only logs a warning and leaves the current id unchanged.
    /// </summary>
    public void UpdateIdFromCloud(int id, string secretStr)
    {
        if (id > 0 && !string.IsNullOrEmpty(secretStr) && (secretStr.Length > 1))
        {
            pid = id;

            byte[] parsedSecret = new byte[secretStr.Length - 1];
            for (int i = 1; i < secretStr.Length; i++)
            {
                parsedSecret[i - 1] = (byte)secretStr[i];
            }

            secret = parsedSecret;

            PlayerPrefs.SetInt(PREFS_PID, pid);
            // The string is saved with its prefix, so LoadId parses it back the same way.
            PlayerPrefs.SetString(PREFS_SECRET, secretStr);

            server.SetPlayerId(pid, secret);

            UpdateProfile();
        }
        else
        {
            Debug.LogWarning("UpdateIdFromCloud() failed. Bad parameters: id = " + id + ", secret length = " + (secretStr != null ? secretStr.Length : 0));
        }
    }

    public void UpdateProfile()
    {
    }

    /// <summary>
    /// A null action is ignored. Otherwise a coroutine waits until IsIdLoaded and then calls the
    /// action once; there is no timeout.
    /// </summary>
    public void DoAfterReceiveId(System.Action action)
    {
        if (action != null)
        {
            StartCoroutine(_DoAfterReceiveId(action));
        }
    }

    /// <summary>
    /// Sends game result - score
    /// </summary>
    public void SubmitResult(int scores)
    {
        StartCoroutine(_SubmitResult(scores));
    }

    /// <summary>
    /// Returns server time
    /// </summary>
    /// <param name="onTimeReceive">Callback that is executed with server time as parameter</param>
    public void GetServerTime(System.Action<System.DateTime> onTimeReceive)
    {
        if (onTimeReceive == null)
        {
            return;
        }
        
        // The variable is declared as null first so the lambda can refer to itself and unsubscribe
        // after the first TimeReceived event. The logging handler from Awake stays subscribed.
        System.EventHandler<ObteTix.Net.TimeReceivedEventArgs> receiver = null;
        receiver = (arg1, arg2) =>
        {
            onTimeReceive(arg2.ReceivedTime);
            server.TimeReceived -= receiver;
        };

        server.TimeReceived += receiver;
        StartCoroutine(server.RequestServerTime());
    }

    // Private methods.
    void Awake()
    {
        server = new ObteTix.Content.NetworkHandler(HOST_NAME);

        server.ErrorOccured += (sender, e) =>
        {
            Debug.Log("Error " + e.ErrorDescription);
        };

        server.TimeReceived += (sender, e) =>
        {
            Debug.Log("Time " + e.ReceivedTime);
        };

        // Each byte becomes one char behind a "_" prefix; for example, SecureId {65, 66} becomes
        // "_AB", the form LoadId expects. The id and string are then saved, the fields updated and
        // the handler given the credentials.
        server.RegistrationDataReceived += (sender, e) =>
        {
            // Save secure id.
            string storedSecretStr = "_";
            for (int i = 0; i < e.SecureId.Length; i++)
            {
                storedSecretStr += (char)e.SecureId[i];
            }

            PlayerPrefs.SetInt(PREFS_PID, e.PlayerId);
            PlayerPrefs.SetString(PREFS_SECRET, storedSecretStr);

            pid = e.PlayerId;
            secret = e.SecureId;

            server.SetPlayerId(pid, secret);

        };

        // Only social ids and tokens are loaded here; the player id and secret wait for an
        // explicit LoadId call.
        LoadStoredData();
    }

    private void Start()
    {
    }

    private void LoadStoredData()
    {
        // GetString without a default returns an empty string for a missing key. The fields are
        // assigned directly so the setters don't write the same values back.
        _appleToken = PlayerPrefs.GetString(PREFS_TOKEN_APPLE);
        _googleToken = PlayerPrefs.GetString(PREFS_TOKEN_GOOGLE);
        _googleId = PlayerPrefs.GetString(PREFS_ID_GOOGLE);
        _gamecenterId = PlayerPrefs.GetString(PREFS_ID_GAMECENTER);
        _facebookId = PlayerPrefs.GetString(PREFS_ID_FACEBOOK);
        _facebookName = PlayerPrefs.GetString(PREFS_NAME_FACEBOOK);

        UpdateProfile();
    }

    private IEnumerator _UpdateProfile(string appleToken, string googleToken, string facebookId, string facebookName)
    {
        while (!IsIdLoaded())
        {
            yield return new WaitForSeconds(DEFAULT_RETRY_TIME);
        }
    }

    private IEnumerator _DoAfterReceiveId(System.Action action)
    {
        while (!IsIdLoaded())
        {
            yield return new WaitForSeconds(DEFAULT_RETRY_TIME);
        }

        action();
    }

    private IEnumerator _SubmitResult(int scores)
    {
        while (!IsIdLoaded())
        {
            yield return new WaitForSeconds(DEFAULT_RETRY_TIME);
        }
    }
}
