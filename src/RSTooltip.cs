/*
 * Result-screen missions panel. On its first Show it enables its sprites, binds each scroll to a
 * mission and resets positions, then slides up into view. Later Show calls only slide the plate
 * and scrolls back in. HideAndShowLeaderboard arms a staggered slide-out that Update carries out:
 * the plate moves left off screen, and each scroll is swapped for a mission icon and moves left.
 * When slide-ups finish, InterpolationEnd schedules a switch to the leaderboard after 5 seconds,
 * and any key press during that wait cancels the switch. The IMainThread callbacks record the
 * mission stars and rank at level start and re-arm the switch at level end.
 */
using UnityEngine;

public class RSTooltip : MonoBehaviour, IInterpolationListener, IMainThread {
    /// <summary>
    /// Static countdown in seconds. While it is positive, Update decrements it. The first visible
    /// frame it is not positive triggers RSManager.AfterFirstDelay and the coin move, and the value
    /// is then parked at -100500 so that step runs once until the value changes again.
    /// </summary>
    public static float delayBeforeShowLeaderboard;
    public GameObject MK;

    [SerializeField]
    private RSStatistics statisticsPrefab;
    RSStatistics statScores;
    RSStatistics statOther;

    /// <summary>
    /// Delays in seconds after arming, for the plate (index 0) and the three scrolls (indices
    /// 1..3). All entries are equal, so every element moves on the same frame once time passes the
    /// value.
    /// </summary>
    readonly float[] hideIntervals = new float[] { 0.1f, 0.1f, 0.1f, 0.1f };
    readonly float[] showIntervals = new float[] { 0.2f, 0.2f, 0.2f, 0.2f };

    [SerializeField]
    private RSCoinResult[] coinsResult;

    [SerializeField]
    private inGameScroll[] scrolls;
    [SerializeField]
    private exSprite top;
    [SerializeField]
    private exSprite bottom;
    [SerializeField]
    private exSprite middle;
    [SerializeField]
    private Transform sheeps;
    [SerializeField]
    private exSpriteFont mainText;
    [SerializeField]
    private Transform plate;
    [SerializeField]
    private Transform header;
    private Vector3 plateNormalPos;
    private Vector3[] scrollsNormalPos;
    private Interpolator interShow;
    /// <summary>
    /// Index 0 drives the plate and indices 1..3 drive the scrolls. hided uses the same indexing to
    /// record which elements are slid out.
    /// </summary>
    private Interpolator[] inters = new Interpolator[4];
    private SheepWingsTooltip[] wings;
    private InGameToolTipHead head;
    private Vector3 normalPos;
    private float time;
    private bool[] hided = new bool[4];
    /// <summary>
    /// delay runs the slide-out in Update and showDelay runs the slide-back. Each flag clears
    /// itself after the last element moves.
    /// </summary>
    private bool delay;
    private bool showDelay;
    /// <summary>
    /// Set when the full rise starts and cleared by ForceHide. Show rebuilds the panel only while
    /// this is false.
    /// </summary>
    private bool visible;

    /// <summary>
    /// Lets the coin results move to their target only once per full Show.
    /// </summary>
    bool canCoinsMoved = true;


    private static RSTooltip instance;
    public static RSTooltip Instance { get { return instance; } }

    Interpolator headerInterpolator;

    [SerializeField]
    private Interpolator switchToMissionsInterpolator;
    [SerializeField]
    private Interpolator switchToLeaderBoardInterpolator;

    [SerializeField]
    private RSProgress progressBar;

    /// <summary>
    /// invokeabort blocks the delayed leaderboard switch. startcount marks the 5 s wait as running,
    /// so that any key press sets invokeabort.
    /// </summary>
    bool invokeabort;
    bool startcount;
    /// <summary>
    /// Snapshot taken in LevelStart and handed to the progress bar, so it can show the change since
    /// the level began.
    /// </summary>
    int missionStarsInStart;
    GloryRank rankInStart;
    public void Show() {
        MK.GetComponent<MainMenuMKButton>().ShowDelay();

        // Cancels any slide-out or slide-back in progress; the else branch re-arms the slide-back.
        delay = false;
        showDelay = false;
        if (!visible) {
            foreach (exSprite sprite in top.transform.GetComponentsInChildren<exSprite>()) {
                sprite.enabled = true;
            }

            foreach (exSprite sprite in bottom.transform.GetComponentsInChildren<exSprite>()) {
                sprite.enabled = true;
            }

            foreach (exSprite sprite in middle.transform.GetComponentsInChildren<exSprite>()) {
                sprite.enabled = true;
            }

            for (int i = 0; i < scrolls.Length; i++) {
                // Each scroll is bound to the mission with its own index before it is shown.
                scrolls[i].SetMission(i);
                scrolls[i].Show(true);
            }

            // Scrolls and plate return to the positions captured in Awake, undoing any earlier
            // slide-out.
            for (int i = 0; i < scrolls.Length; i++) {
                scrolls[i].transform.localPosition = scrollsNormalPos[i];
            }

            plate.localPosition = plateNormalPos;

            head.Text = "任务";

            if (progressBar != null) {
                progressBar.oldRank = rankInStart;
                progressBar.oldMissions = missionStarsInStart;
                progressBar.Show();
            }

            mainText.text = "爬起来再跑!";
            mainText.ForceUpdateMesh(mainText.transform.GetComponent<MeshFilter>().mesh);

            foreach (exSprite sprite in sheeps.GetComponentsInChildren<exSprite>()) {
                sprite.enabled = true;
            }

            head.Show();

            mainText.enabled = true;

            // Wing control is turned off during the rise and handed back in InterpolationEnd when
            // interShow finishes.
            wings[0].NeedTooltipControl = false;

            interShow.SetTo(normalPos);
            // The panel starts 12 units below its resting position, and interShow moves it up to
            // normalPos.
            transform.localPosition = normalPos - new Vector3(0, 12, 0);
            interShow.SetFrom(transform.localPosition);

            interShow.SetState(InterpolationState.ShowUp);
            interShow.Play();
            visible = true;

            canCoinsMoved = true;
        }
        else {
            // Already visible, so only the plate and scrolls slide back in.
            AnimateShow();
        }
    }

    /// <summary>
    /// Arms the staggered slide-out. Update moves each element once time reaches its hideIntervals
    /// entry.
    /// </summary>
    public void HideAndShowLeaderboard() {
        MK.GetComponent<MainMenuMKButton>().HideDelay();

        showDelay = false;
        delay = true;
        time = 0;
        for (int i = 0; i < hided.Length; i++) {
            hided[i] = false;
        }
    }

    /// <summary>
    /// Immediate hide with no animation. It disables every sprite group, the scrolls, head, text,
    /// coin results, statistics and progress bar, and stops all four element interpolators. It also
    /// marks the panel invisible, so Update and InterpolationEnd do nothing apart from key
    /// tracking.
    /// </summary>
    public void ForceHide() {
        MK.GetComponent<MainMenuMKButton>().HideDelay();

        delay = false;
        showDelay = false;

        foreach (exSprite sprite in top.transform.GetComponentsInChildren<exSprite>()) {
            sprite.enabled = false;
        }

        foreach (exSprite sprite in bottom.transform.GetComponentsInChildren<exSprite>()) {
            sprite.enabled = false;
        }

        foreach (exSprite sprite in middle.transform.GetComponentsInChildren<exSprite>()) {
            sprite.enabled = false;
        }

        foreach (exSprite sprite in sheeps.GetComponentsInChildren<exSprite>()) {
            sprite.enabled = false;
        }

        foreach (inGameScroll scroll in scrolls) {
            scroll.Hide();
        }

        foreach (exSprite sprite in sheeps.GetComponentsInChildren<exSprite>()) {
            sprite.enabled = false;
        }

        head.Hide();

        mainText.enabled = false;

        visible = false;

        foreach (Interpolator inter in inters) {
            inter.Stop();
        }

        if (coinsResult != null) {
            foreach (RSCoinResult res in coinsResult) {
                res.Hide(true);
            }
        }

        if (statScores != null) {
            statScores.gameObject.SetActiveRecursively(false);
        }

        if (statOther != null) {
            statOther.gameObject.SetActiveRecursively(false);
        }

        if (progressBar != null) {
            progressBar.Hide();
        }
    }

    void showLeaderboardDelay() {
        // Runs through Invoke 5 s after a ShowUp ends. A key press during the wait, or an earlier
        // switch, suppresses it. Several invokes can be pending at once, and setting invokeabort
        // makes the later ones do nothing.
        if (!invokeabort && RSManager.curState != ResultScreenState.ShowLeaderBoard) {
            RSManager.SwitchState(ResultScreenState.ShowLeaderBoard);
            invokeabort = true;
            startcount = false;
        }

    }

    /// <summary>
    /// Listener callback for interShow and for the scroll interpolators that register themselves in
    /// Update. It is ignored while the panel is hidden.
    /// </summary>
    public void InterpolationEnd(InterpolationState state, Interpolator interpolator) {
        if (!visible) {
            return;
        }

        switch (state) {
            case InterpolationState.ShowUp:
                if (interpolator == interShow) {
                    wings[0].NeedTooltipControl = true;

                    // The slide-out starts straight away only if the static delay has already
                    // expired.
                    if (delayBeforeShowLeaderboard <= 0)
                        HideAndShowLeaderboard();
                }
                else if (interpolator == inters[3]) {
                    RSMissionIconManager.Instance.AllIconsOpened();
                }

                // Every ShowUp end that gets here, whichever interpolator sent it, schedules
                // another delayed check.
                Invoke("showLeaderboardDelay", 5.0f);
                startcount = true;
                break;

            case InterpolationState.Hide:
                if (interpolator == interShow) {
                    wings[0].NeedTooltipControl = true;
                }
                else if (interpolator == inters[3]) {
                    RSManager.MissionAnimationEnd(true);
                }

                break;
        }
    }

    private void ShowMissionIcon(int pos, IconType icon, bool compleated) {
        RSMissionIconManager.Instance.Show(pos, icon, compleated);
    }

    void AnimateShow() {
        showDelay = true;
        time = 0;

        wings[0].NeedTooltipControl = false;
    }

    void Update() {
        // This runs before the visibility check, so a key pressed while hidden also cancels the
        // pending leaderboard switch.
        if (startcount && Input.anyKey) invokeabort = true;
        if (!visible) {
            return;
        }

        if (delayBeforeShowLeaderboard > 0) {
            delayBeforeShowLeaderboard -= Time.deltaTime;
        }
        else if (delayBeforeShowLeaderboard != -100500) {
            RSManager.AfterFirstDelay();

            if (coinsResult != null && canCoinsMoved) {
                foreach (RSCoinResult res in coinsResult) {
                    res.MoveToTarget();
                }

                canCoinsMoved = false;
            }

            delayBeforeShowLeaderboard = -100500;
        }

        if (delay) {
            time += Time.deltaTime;

            if (!hided[0] && time >= hideIntervals[0]) {
                wings[0].NeedTooltipControl = false;

                hided[0] = true;
                Interpolator inter = inters[0];
                inter.SetFrom(plateNormalPos);
                // The plate slides left by the camera width plus 6.65, which takes it off screen.
                // The header plays the ShowUp range set in Awake.
                inter.SetTo(plateNormalPos - new Vector3(UIComponentCamera.cameraWidth + 6.65f, 0));
                inter.SetState(InterpolationState.ShowUp);
                inter.Play();

                if (headerInterpolator) {
                    headerInterpolator.SetState(InterpolationState.ShowUp);
                    headerInterpolator.Play();
                }
            }

            // This is called on every frame while the slide-out is armed, not just once.
            RSManager.MissionAnimationEnd();

            for (int i = 1; i < hided.Length; i++) {
                if (!hided[i] && time >= hideIntervals[i]) {
                    // The scroll's title is hidden and a mission icon showing its objective and
                    // completion appears in slot i-1. The scroll then slides left by the camera
                    // width plus 2.65.
                    scrolls[i - 1].SetTittleVisible(false);
                    ShowMissionIcon(i - 1, scrolls[i - 1].CurrentObjective.Icon, scrolls[i - 1].CurrentObjective.Comleated);
                    hided[i] = true;
                    Interpolator inter = inters[i];
                    inter.SetFrom(scrollsNormalPos[i - 1]);
                    inter.SetTo(scrollsNormalPos[i - 1] - new Vector3(UIComponentCamera.cameraWidth + 2.65f, 0));
                    inter.SetState(InterpolationState.ShowUp);
                    inter.Play();
                    // The last scroll ends the slide-out. Setting the listener lets its ShowUp end
                    // reach InterpolationEnd.
                    if (i == hided.Length - 1) {
                        delay = false;
                    }
                    inter.SetListener(this);
                }
            }
        }

        if (showDelay) {
            time += Time.deltaTime;

            // The slide-back moves only elements marked in hided, so it has an effect only after a
            // slide-out. It plays the Hide state on the same interpolators that carried the
            // elements out.
            if (hided[0] && time >= showIntervals[0]) {
                if (headerInterpolator) {
                    headerInterpolator.SetState(InterpolationState.Hide);
                    headerInterpolator.Play();
                }
                hided[0] = false;
                Interpolator inter = inters[0];
                inter.SetState(InterpolationState.Hide);
                inter.Play();
            }

            for (int i = 1; i < hided.Length; i++) {
                if (hided[i] && time >= showIntervals[i]) {
                    hided[i] = false;
                    scrolls[i - 1].SetTittleVisible(true);
                    Interpolator inter = inters[i];
                    // As the scroll returns and its title reappears, the mission icon for its slot
                    // is hidden.
                    RSMissionIconManager.Instance.Hide(i - 1);
                    inter.SetState(InterpolationState.Hide);
                    inter.Play();
                    if (i == hided.Length - 1) {
                        showDelay = false;
                    }
                    inter.SetListener(this);
                }
            }
        }
    }

    /// <summary>
    /// Captures the resting positions of the panel, plate and scrolls before anything moves them.
    /// The header range runs from its current position to 2 units right. inters has four entries
    /// and both Update and ForceHide use all of them, so the panel expects exactly three scrolls.
    /// </summary>
    void Awake() {
        instance = this;
        head = GetComponentInChildren<InGameToolTipHead>();
        interShow = GetComponent<Interpolator>();
        interShow.SetListener(this);
        normalPos = transform.localPosition;
        wings = sheeps.GetComponentsInChildren<SheepWingsTooltip>();
        foreach (SheepWingsTooltip wing in wings) {
            wing.NeedTooltipControl = false;
        }
        plateNormalPos = plate.transform.localPosition;
        scrollsNormalPos = new Vector3[scrolls.Length];
        inters[0] = plate.GetComponent<Interpolator>();
        for (int i = 0; i < scrolls.Length; i++) {
            scrollsNormalPos[i] = scrolls[i].transform.localPosition;
            inters[i + 1] = scrolls[i].transform.GetComponent<Interpolator>();
        }
        if (header != null) {
            headerInterpolator = header.GetComponent<Interpolator>();
            if (headerInterpolator != null) {
                headerInterpolator.SetFrom(header.transform.localPosition);
                headerInterpolator.SetTo(header.transform.localPosition + new Vector3(2.0f, 0));
            }
        }
        // Registers for the IMainThread callbacks below. ForceHide then makes the panel start
        // hidden.
        MainThread.GetInstance().AddListener(this);

        ForceHide();
    }

    /// <summary>
    /// Records the stars and rank at level start for the progress bar on the result screen.
    /// </summary>
    public void LevelStart() {
        missionStarsInStart = GameInfo.MissionStars;
        rankInStart = Glory.CurrentRank;
        
        MK.GetComponent<MainMenuMKButton>().Hide();
    }

    public void LevelEnd() {
        // Re-arms the delayed leaderboard switch for the next result screen.
        invokeabort = false;
        startcount = false;
    }

    public void PlayerDeath() {
    }

    public void PlayerFinish() {
    }

    public void PlayerDeathStart() {
    }
}
