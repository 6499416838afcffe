/*
 * Owns the game's backdrops and switches between them. Entry 0 of backgroundArray is used in
 * place, and entries 1 and 2 are instantiated later on timers and added to a type-keyed
 * dictionary. A switch stores the target in bgNext and asks the current BgBase to fade out. The
 * backdrop reports back through BackgroundInEvent, and its Hided event activates bgNext. Every
 * lifecycle event goes to permanent listeners and to one-shot listeners, which are dropped once a
 * backdrop reports Showed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BackgroundController : MonoBehaviour, IMainThread {

    [SerializeField] Material RunnerMaterial;
    [SerializeField] Texture zombie, runner;
    [SerializeField] BackgroundType startBackground = BackgroundType.NONE;

    BgBase bgCurrent = null;
    BgBase bgNext = null;
    bool bgNextRestart = false;

    Texture2D bgTexture;

    [SerializeField]
    private BgBase[] backgroundArray;

    Dictionary<BackgroundType, BgBase> backgroundDic;

    HashSet<IBackgroundListener> permanentListeners;
    /// <summary>
    /// Snapshot of permanentListeners, rebuilt by SendEvent only when the modified flag is set.
    /// Listeners added or removed during dispatch therefore do not change the array being walked.
    /// </summary>
    IBackgroundListener[] permanentListenersArray;
    bool isPermanentListenerModified;

    /// <summary>
    /// One-shot listeners passed to SwitchBackground. They receive every event until the next
    /// Showed, and then the list is cleared.
    /// </summary>
    List<IBackgroundListener> tempListenerList;

    static BackgroundController instance;

    public static BackgroundController Instance 
    {
        get 
        {
            return instance; 
        }
    }

    public BackgroundType CurrentBG 
    {
        get
        {
            if (this.bgCurrent == null)
            {
                return BackgroundType.NONE;
            }
            return this.bgCurrent.bgType;
        }
    }

    public BackgroundType NextBG 
    {
        get
        {
            if (this.bgNext == null)
            {
                return BackgroundType.NONE;
            }
            return this.bgNext.bgType;
        }
    }

    void Awake() {
        instance = this;

        backgroundDic = new Dictionary<BackgroundType, BgBase>();
        bgTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);

        // Only the first entry is used as the scene object itself. The others are instantiated in
        // loadBGFrozen and loadBGInferno, so until then the dictionary holds one backdrop.
        BgBase bg = backgroundArray[0];
        backgroundDic.Add(bg.BgType, bg);
        
        permanentListeners = new HashSet<IBackgroundListener>();
        isPermanentListenerModified = true;

        tempListenerList = new List<IBackgroundListener>();
    }

    void Start()
    {
        MainThread.GetInstance().AddListener(this);
        // Loading is staggered: entry 1 is added 3 seconds after Start and entry 2 two seconds
        // later.
        Invoke("loadBGFrozen", 3.0f);
    }

    void loadBGFrozen()
    {
        BgBase bg = (BgBase)Instantiate(backgroundArray[1]);       
        backgroundDic.Add(bg.BgType, bg);
        Invoke("loadBGInferno", 2.0f);
    }

    void loadBGInferno()
    {
        BgBase bg = (BgBase)Instantiate(backgroundArray[2]);
        backgroundDic.Add(bg.BgType, bg);
    }

    public SkyState CurrentNychthemeron()
    {
        if (bgCurrent != null)
            return bgCurrent.GetNychthemeron();
        return SkyState.Day;
    }

    public void SwitchBackground() {
        // Until loadBGFrozen has run there is only one backdrop, so cycling does nothing.
        if (backgroundDic.Count < 2)
            return;
        BackgroundType nowBG = this.bgCurrent.BgType;
        // Starts one below Int32.MaxValue so that, if the current type is not in the array, the
        // increment gives Int32.MaxValue, which is past the end and wraps to 0. For example, with
        // three entries and the current one at index 2, gIndex becomes 3 and also wraps to 0.
        int gIndex = Int32.MaxValue - 1;
        for (int i = 0, len = backgroundArray.Length; i < len; i++)
        {
            if (backgroundArray[i].bgType == nowBG)
                gIndex = i;
        }
        gIndex++;
        if (gIndex >= backgroundArray.Length)
            gIndex = 0;
        // May pick an entry not yet loaded, in which case the overload below falls back to the
        // current type.
        SwitchBackground(backgroundArray[gIndex].bgType, false, false, null);
    }

    public void SwitchBackground(BackgroundType type, bool restart, IBackgroundListener bgListener)
    {
        SwitchBackground(type, restart, false, bgListener);
    }

    /// <summary>
    /// Either restart or deactivateImmediately makes the current backdrop hide without fading, and
    /// restart is also passed to the next backdrop's Activate. When bgListener is given, it
    /// receives events from this switch onward.
    /// </summary>
    public void SwitchBackground(BackgroundType type, bool restart, bool deactivateImmediately, IBackgroundListener bgListener = null)
    {
        if(type == BackgroundType.STADION)
        {
            RunnerMaterial.mainTexture = runner;

            // kada niz nivo 2 na kraju se aktivira stadion, to je vrlo bitno stadion=kraj=pobeda
            if (LevelControl.Instance.currentLevel == 2  && Cmp_BattleGermesGame.Instance.battleCount == 2 && GameInfo.GetInstance().GetRun() > 100.0f)
            {
                // When this flag is set, the stadium switch is abandoned: no listener is added and
                // the current backdrop stays.
                if (LevelInGameTooltip.isPass)
                    return;

                StadionFinish.Instance.SetFinishLine(GameInfo.GetInstance().Player.transform.position.x + 100.0f);
                LevelGenerator.Instance.isBack = true;
            }
        }

        if (type == BackgroundType.INFERNO)
        {
            /*
             * slike za normalnog runnera i za zombija ucitati kao teksture u editoru.*/
            RunnerMaterial.mainTexture = zombie;
            if (LevelControl.Instance.currentLevel == 3)
            {
                Debug.Log("ymmmm");
                StadionFinish.Instance.SetFinishLineInferno(GameInfo.GetInstance().Player.transform.position.x + 300.0f);
            }
        }
        // A type that is not loaded yet becomes the current one (entry 0 while none is current),
        // so the current backdrop fades out and back in.
        if(!this.backgroundDic.ContainsKey(type)){
            type = this.bgCurrent != null ? this.bgCurrent.BgType : backgroundArray[0].BgType;
        }
        if (bgListener != null) {
            this.tempListenerList.Add(bgListener);
        }

        this.bgNext = this.backgroundDic[type];
        this.bgNextRestart = restart;
        // With a current backdrop the change is asynchronous: Deactivate fades it out, then its
        // Hided event reaches BackgroundInEvent, which activates bgNext. With immediate
        // deactivation all of this happens before Deactivate returns.
        if (this.bgCurrent != null)
        {
            this.SendEvent(this.bgCurrent.bgType, BackgroundEvent.OnDeactivation);
            this.bgCurrent.Deactivate(restart || deactivateImmediately);
        }
        else 
        {
            // On the first switch every loaded backdrop is hidden and the target is activated at
            // once with restart forced to true.
            foreach (KeyValuePair<BackgroundType, BgBase> v in this.backgroundDic) 
            {
                BgBase b = v.Value;
                b.gameObject.SetActiveRecursively(false);
            }

            
            this.ActivateBackground(this.backgroundDic[type], true);
        }
    }

    public void BackgroundInEvent(BgBase backGround, BackgroundEvent bgEvent)
    {
        switch(bgEvent)
        {
            // Hided is sent for the outgoing backdrop before the incoming one is activated. bgNext
            // is cleared only after ActivateBackground has used it.
            case BackgroundEvent.Hided:
            {
                this.SendEvent(backGround.bgType, bgEvent);
                this.ActivateBackground(this.bgNext, this.bgNextRestart);
                this.bgNext = null;
            } break;
            default:
            {
                this.SendEvent(backGround.bgType, bgEvent);
            } break;
        }
    }

    void ActivateBackground(BgBase bg, bool restart)
    {
        // The backdrop is centred on the camera's x at depth 50, with y reset to 0.
        Vector3 newPos = Vector3.zero;
        newPos.z = 50.0f;
        newPos.x = Camera.main.transform.position.x;
        bg.transform.position = newPos;
        bg.Activate(restart);
        this.bgCurrent = bg;
        this.SendEvent(bg.bgType, BackgroundEvent.Activated);

        // Each activation gives the player 3 seconds of invulnerability, if a player exists.
        if (GameInfo.GetInstance().Player != null)
        {
            GameInfo.GetInstance().Player.SetInvulnerableTime(3.0f);
        }
    }

    /// <summary>
    /// Does nothing while no backdrop is current, for example before the first switch.
    /// </summary>
    public static void SetColor(Color color, float changeTime, IMaterialColorControllerListener tempListener, int eventID)
    {
        if (BackgroundController.Instance.bgCurrent == null)
            return;
        BackgroundController.Instance.bgCurrent.SetColor(color, changeTime, tempListener, eventID);
    }

    void SendEvent(BackgroundType bgType, BackgroundEvent bgEvent)
    {
        if (isPermanentListenerModified)
        {
            permanentListenersArray = new IBackgroundListener[permanentListeners.Count];
            permanentListeners.CopyTo(permanentListenersArray, 0);
            isPermanentListenerModified = false;
        }
        // Permanent listeners are notified before one-shot listeners, and null one-shot entries
        // are skipped.
        for(int i = 0, len = permanentListenersArray.Length; i < len; i++)
        {
            permanentListenersArray[i].IBackgroundListenerEvent(bgType, bgEvent);
        }
        for (int i = 0, len = tempListenerList.Count; i < len; i++)
        {
            IBackgroundListener listener = tempListenerList[i];
            if (listener != null)
            {
                 listener.IBackgroundListenerEvent(bgType, bgEvent);
            }
        }
        // Showed ends a switch, so one-shot listeners registered with it stop receiving events
        // here.
        if (bgEvent == BackgroundEvent.Showed)
        {
            tempListenerList.Clear();
        }
    }

    public void LevelStart()
    {
        // With NONE as the start type nothing is switched, and CurrentBG stays NONE until another
        // switch.
        if (startBackground != BackgroundType.NONE)
        {
            SwitchBackground(startBackground, true, true, null);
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

    public void AddListener(IBackgroundListener listener)
    {
        // Duplicates are ignored and do not force the snapshot to be rebuilt.
        if (!permanentListeners.Contains(listener))
        {
            permanentListeners.Add(listener);
            isPermanentListenerModified = true;
        }
    }

    public void RemoveListener(IBackgroundListener listener)
    {
        permanentListeners.Remove(listener);
        // Marks the snapshot stale even if the listener was never registered.
        isPermanentListenerModified = true;
    }
}
