/*
 * Drives one mission scroll on the pause and level-end panel, bound by SetMission to one slot of
 * ObjectiveController.Instance.Slots. A MissionScrollState selects what Show displays: the
 * description with progress, the buy-out terms, a confirmation, a thank-you, a not-enough-coins
 * note or a completed mission. Hide sends Terms, Confirm and NoMoney back to Description but keeps
 * ThankYou and Success for the next Show. When Show runs at level end on a Success scroll, Update
 * plays a delayed stamp that shrinks into place, then shows the coin award and plays a stamp
 * sound.
 */
using UnityEngine;

public class inGameScroll : MonoBehaviour, IMainThread
{
    private const string MEGASTAR_NAME = "megastar_for_icons";
    private const string NORMSTAR_NAME = "star_for_icons";
    private const string STAMP_SOUND = "Objectives/Stamp";
    private const int MAX_CHARS_IN_STRING = 30;
    private const float ANIMATION_TIME = 0.12f;
    private const float DELAY = 0.5f;
    [SerializeField]
    private float delayBeforeShowWellDone = 0.25f;

    [SerializeField]
    private IconController icon;
    [SerializeField]
    private InGameScrollProgressBar progressBar;
    [SerializeField]
    private exSpriteFont text;
    [SerializeField]
    private InGameScrollBackButton backButton;
    [SerializeField]
    private exSprite[] starsArray;
    [SerializeField]
    private exSprite wellDoneSprite;
    [SerializeField]
    private InGameScrollTittle tittle;
    [SerializeField]
    private RSCoinResult coinResult;

    private float delayBeforeShowWellDoneValue;

    private int slotId;
    private bool needAnimateWellDone;
    private float animationTime;
    private Vector2 normalWellDoneScale; //благодарности
    private Vector2 bigWellDone;
    private MissionScrollState currentState;
    private bool m_gameEnded;

    private Objective currentObjective
    {
        get
        {
            // Reads the slot on every access, so the scroll follows whatever objective currently
            // sits at slotId and may see null.
            return ObjectiveController.Instance.Slots[slotId];
        }
    }

    public bool Enabled
    {
        get;
        set;
    }

    public MissionScrollState State
    {
        get { return currentState; }
        set { currentState = value; }
    }

    public Objective CurrentObjective
    {
        get { return currentObjective; }
    }

    void Awake()
    {
        MainThread.GetInstance().AddListener(this);
        m_gameEnded = false;
        normalWellDoneScale = wellDoneSprite.scale;
        // Starting scale of the stamp animation, three times the scale set in the scene.
        bigWellDone = normalWellDoneScale * 3f;
    }

    private bool canTittleSwitchVisibility;
    public void SetTittleVisible(bool visible)
    {
        // Ignored while canTittleSwitchVisibility is false, which LevelStart sets.
        if (!canTittleSwitchVisibility)
            return;

        if (visible)
            tittle.Show(ScrollTittleType.Coins, currentObjective.Award.ToString());
        else
            tittle.Hide();
    }

    void Update()
    {
        if (needAnimateWellDone)
        {

            if (delayBeforeShowWellDoneValue > 0)
            {
                // Time.deltaTime is zero when the time scale is zero, so fixedDeltaTime is used
                // instead to keep the animation running on a paused panel.
                delayBeforeShowWellDoneValue -= Time.deltaTime == 0 ? Time.fixedDeltaTime : Time.deltaTime;
                return;
            }
            animationTime += Time.deltaTime == 0 ? Time.fixedDeltaTime : Time.deltaTime;

            int completedCount = 0;
            // Each completed slot before this one adds 0.12 s, so stamps land one after another in
            // slot order. Example: slot 2 with slots 0 and 1 completed waits 0.5 + 0.24 = 0.74 s,
            // then shrinks until 0.86 s.
            for (int i = 0; i < slotId; i++)
                if (ObjectiveController.Instance.Slots[i] != null && ObjectiveController.Instance.Slots[i].Comleated)
                    completedCount++;
            float animDelay = ANIMATION_TIME * completedCount;
            float totalDelay = DELAY + animDelay;

            if (animationTime < totalDelay)
                return;

            // Last frame: set the normal scale, show the award and play the stamp sound once,
            // since needAnimateWellDone is cleared here.
            if (animationTime - totalDelay >= ANIMATION_TIME)
            {
                wellDoneSprite.scale = normalWellDoneScale;

                if (coinResult != null)
                {
                    coinResult.SetText(currentObjective.Award.ToString());
                    coinResult.Show();
                }
                needAnimateWellDone = false;

                SoundsPlayer.Instance.PlayFolder(UISourcesStorage.Instance.AudioSoutceScrolls[slotId],
                    STAMP_SOUND, QueueType.NotEnqueueForce);
            }
            // Vector2.Lerp clamps its factor to 0..1, so the final frame still lands on the normal
            // scale.
            wellDoneSprite.scale = Vector2.Lerp(bigWellDone, normalWellDoneScale, (animationTime - totalDelay) / ANIMATION_TIME);
            wellDoneSprite.ForceUpdateMesh(wellDoneSprite.GetComponent<MeshFilter>().sharedMesh);
        }
    }

    public void LevelStart()
    {
        m_gameEnded = false;
        // Each level starts the scroll on its description and blocks title switching.
        currentState = MissionScrollState.Description;
        canTittleSwitchVisibility = false;
    }

    public void LevelEnd()
    {
        m_gameEnded = true;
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


    public void SetMission(int slotId)
    {
        // Assigned first because currentObjective indexes the slots with it.
        this.slotId = slotId;
        if (currentObjective == null)
        {
            Debug.LogWarning("Petya, Objective = null!");
            Hide();
            return;
        }
        // The scroll's buy-out button takes taps from the time the scroll is given its mission.
        GetComponentInChildren<InGameCancelMissionButton>().Show();
        SetMissionText();
        icon.SetIcon(currentObjective.Icon);
        icon.SetStarsByDifficult(currentObjective.Difficult);
        progressBar.SetProgress(currentObjective.ProgressCoeff);
    }

    public void Show(bool gameEnd = false)
    {
        // The pre-stamp wait restarts on every Show.
        delayBeforeShowWellDoneValue = delayBeforeShowWellDone;
        foreach (var plane in transform.GetComponentsInChildren<exPlane>())
            plane.enabled = true;

        if (currentObjective == null)
        {
            Hide();
            Debug.LogWarning("Petya, Objective = null!");
            return;
        }

        // A completed objective moves to Success unless it is already in ThankYou, which keeps its
        // thank-you text.
        if (currentObjective.Comleated && currentState != MissionScrollState.ThankYou)
        {
            currentState = MissionScrollState.Success;
        }
        icon.SetIcon(currentObjective.Icon);
        progressBar.SetProgress(currentObjective.ProgressCoeff);

        wellDoneSprite.enabled = false;

        // The stamp animates only when shown at game end; otherwise Success shows it at full scale
        // right away.
        needAnimateWellDone = gameEnd && currentState == MissionScrollState.Success;

        animationTime = 0;
        switch (currentState)
        {
            case MissionScrollState.Description:
                icon.EnableIcon();
                icon.SetStarsByDifficult(currentObjective.Difficult);
                SetMissionText();
                backButton.Hide();
                progressBar.Show();
                tittle.Hide();
                break;

            case MissionScrollState.Terms:
                icon.DisableIcon();
                backButton.Show();
                progressBar.Hide();
                SetBuyText();
                icon.SetStarsByDifficult(0);
                tittle.Hide();
                break;

            case MissionScrollState.Confirm:
                icon.DisableIcon();
                backButton.Show();
                progressBar.Hide();
                icon.SetStarsByDifficult(0);
                SetText("你确定吗?");//"are you sure?");
                tittle.Hide();
                break;

            case MissionScrollState.ThankYou:
                icon.EnableIcon();
                icon.SetStarsByDifficult(0);
                backButton.Hide();
                progressBar.Hide();
                SetText("谢谢!");//"thank you!");
                tittle.Hide();
                break;

            case MissionScrollState.NoMoney:
                icon.EnableIcon();
                icon.SetStarsByDifficult(currentObjective.Difficult);
                backButton.Hide();
                progressBar.Hide();
                SetText("亲爱的,金币不足啦!\n自己完成吧!");//"my dear, you have not enough coins!\nTry by yourself!");
                tittle.Hide();
                break;

            case MissionScrollState.Success:
                icon.EnableIcon();
                icon.SetStarsByDifficult(currentObjective.Difficult);
                backButton.Hide();
                progressBar.Hide();
                SetMissionText();
                // Zero scale at game end keeps the stamp invisible until Update starts it at three
                // times its normal size.
                wellDoneSprite.scale = gameEnd ? Vector2.zero : normalWellDoneScale;
                wellDoneSprite.ForceUpdateMesh(wellDoneSprite.GetComponent<MeshFilter>().sharedMesh);
                wellDoneSprite.enabled = true;
                break;
        }
    }

    public void Hide()
    {
        foreach (var plane in transform.GetComponentsInChildren<exPlane>())
            plane.enabled = false;
        GetComponentInChildren<InGameCancelMissionButton>().Hide();
        needAnimateWellDone = false;
        switch (currentState)
        {
            case MissionScrollState.Description:
                break;

            case MissionScrollState.Terms:
                currentState = MissionScrollState.Description;
                break;

            case MissionScrollState.Confirm:
                currentState = MissionScrollState.Description;
                break;
            case MissionScrollState.ThankYou:
                break;
            case MissionScrollState.NoMoney:
                currentState = MissionScrollState.Description;
                break;
            case MissionScrollState.Success:
                break;
        }
        tittle.Hide();
    }

    private void HideStars()
    {
        foreach (var star in starsArray)
            star.enabled = false;
    }

    private void SetMissionText()
    {
        string description = currentObjective != null ? currentObjective.Description : string.Empty;
        // Example: a 40-character description with a space at index 25 and none at 26 to 30 gets
        // its newline at 25; only one break is made, and index 0 is never checked.
        if (description.Length > MAX_CHARS_IN_STRING)
        {
            for (int i = MAX_CHARS_IN_STRING; i > 0; i--)
            {
                if (description[i] != ' ')
                    continue;
                description = description.Remove(i, 1);
                description = description.Insert(i, "\n");
                break;
            }
        }
        // The reward follows ". " on the wrapped second line, or starts a new line after ".\n"
        // when no break was made.
        description += currentObjective != null ? (description.Contains("\n") ? ". " : ".\n") + "奖励: " + currentObjective.Award + " 金币" : string.Empty;
        text.text = description;
    }

    private void SetBuyText()
    {
        // Shows the award and the Ransom cost of skipping, both read from the current objective,
        // which must not be null here.
        text.text =
            "完成任务获得 " + currentObjective.Award + " 金币!\n" +
            "你也可以使用" + currentObjective.Ransom + " 金币跳过此任务.";
    }

    private void SetText(string newText)
    {
        text.text = newText;
    }
}
