/*
 * Drives level start-up and passes level lifecycle events on to listeners. Awake registers the
 * global instance, stores camera state and subscribes three listeners. Update then counts frames.
 * From the third frame on it holds time at zero and retries pool initialization, and it marks the
 * game ready a fixed number of frames after that succeeds. Once the game is ready and not on hold,
 * StartGame completes the pool, resets per-level state and calls LevelStart on the listeners,
 * after which Update returns at once. The other lifecycle methods are called from outside and
 * forward to every listener.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainThread : MonoBehaviour {
    static MainThread m_instance = null;

    public bool IsLevelPlaying { private set; get; }

    int m_updateCount = 0;
    int m_updateMax = 60;

    List<IMainThread> m_listeners = new List<IMainThread>();

    public static MainThread GetInstance() {
        return m_instance;
    }

    private bool gameStartOnHold = false;
    private bool isReadyToStart = false;
    private bool isInitilized = false;
    private bool levelStarted = false;

    public bool IsInitilized {
        get { return isInitilized; }
    }

    void Awake() {
        IsLevelPlaying = false;
        m_instance = this;

        cmManager = new CameraManager();
        cmManager.StoreCameras();

        AddListener(GameInfo.GetInstance());
        AddListener(RateMe.Instance);
        AddListener(AchievementsListener.Instance);
    }

    void Update() {
        if (levelStarted) {
            return;
        }
        
        m_updateCount++;
        // Initialization is retried every frame until it returns true. On success m_updateMax is
        // pushed out by the current count, so success at count 3 gives 63 and the ready frame
        // comes 60 frames later.
        if (m_updateCount > 2 && !isInitilized) {
            Time.timeScale = 0;
            isInitilized = PlayObjectStorage.GetInstance().Initialize();
            if (isInitilized) {
                m_updateMax += m_updateCount;
            }
        }
        else if (m_updateCount == m_updateMax) {
            // Reached once, because the count keeps rising past the limit. isReadyToStart stays
            // true, so a held start goes ahead as soon as the hold is lifted.
            isReadyToStart = true;
      
            if (LoadingHints.Instance != null) {
                LoadingHints.Instance.MainThreadReady();
            }
        }

        if (isReadyToStart && !gameStartOnHold)
            StartGame();
    }

    /// <summary>
    /// While this is true, Update keeps putting off StartGame even after the ready frame.
    /// </summary>
    public void SetGameStartOnHold(bool val) {
        this.gameStartOnHold = val;
    }
   
    public bool AddListener(IMainThread listener) {
        if (m_listeners.Contains(listener) == false) {
            m_listeners.Add(listener);
            return true;
        }
        return false;
    }

    public void RemoveListener(IMainThread listener) {
        if (m_listeners.Contains(listener) == true) {
            m_listeners.Remove(listener);
        }
    }

    void StartGame() {
        PlayObjectStorage.GetInstance().CompleteInitialization();
        StartNewLevel();
    }

    public void StartNewLevel() {
        Time.timeScale = 1;
        InGamePauseButton.GetInstance().Show();

        PlayerEmotionManager.UnLockEmotion();
        Bonus.ForceDeactivate();
        cmManager.RevertCameras();

        // Set before listeners run, which also stops Update from calling StartGame again.
        levelStarted = true;
        PlayObjectStorage.GetInstance().KillEveryBody(false);
        // Listeners are iterated over a copy, so a callback can add or remove listeners without
        // disturbing the loop.
        List<IMainThread> m_listenersCopy = new List<IMainThread>(m_listeners);
        for (int i = 0; i < m_listenersCopy.Count; ++i) {
            if (null == m_listenersCopy[i])
                continue;
            m_listenersCopy[i].LevelStart();
        }

        IsLevelPlaying = true;
        BonusX.ResetAllPowerUps();
    }

    public void EndLevel() {
        IsLevelPlaying = false;

        List<IMainThread> m_listenersCopy = new List<IMainThread>(m_listeners);
        foreach (IMainThread LT in m_listenersCopy) {
            LT.LevelEnd();
        }
    }

    public void PlayerDeath() {
        List<IMainThread> m_listenersCopy = new List<IMainThread>(m_listeners);
        foreach (IMainThread LT in m_listenersCopy) {
            LT.PlayerDeath();
        }
    }

    public void PlayerDeathStart() {
        List<IMainThread> m_listenersCopy = new List<IMainThread>(m_listeners);
        foreach (IMainThread LT in m_listenersCopy) {
            LT.PlayerDeathStart();
        }
    }

    public void PlayerFinish() {
        List<IMainThread> m_listenersCopy = new List<IMainThread>(m_listeners);
        foreach (IMainThread LT in m_listenersCopy) {
            LT.PlayerFinish();
        }
    }

    private CameraManager cmManager;
}
