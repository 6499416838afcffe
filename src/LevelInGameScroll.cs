/*
 * Shows one mission entry on the level tooltip: its text, a star picture, and a stamp that shrinks
 * into place when a passed level ends. Show arms the stamp, Update animates it frame by frame, and
 * Hide disables the entry and resets its state. Awake registers with MainThread, which is how
 * LevelStart and LevelEnd arrive.
 */
using UnityEngine;

using Random = UnityEngine.Random;

public class LevelInGameScroll : MonoBehaviour, IMainThread
{
    private const string GRAYSTAR_NAME = "megastar_for_icons";

    private const string NORMSTAR_NAME = "star_for_icons";

    private const string STAMP_SOUND = "Objectives/Stamp";

    [SerializeField]
    private int scrollId = 0;

    [SerializeField]
    private GameOverStar starPic;

    [SerializeField]
    private exSpriteFont text;

    [SerializeField]
    private exSprite wellDoneSprite;
    
    private const int MAX_CHARS_IN_STRING = 10;
    /// <summary>
    /// Duration in seconds of the stamp's shrink from three times its size to its normal size.
    /// </summary>
    private const float ANIMATION_TIME = 0.12f;
    
    [SerializeField]
    private float delayBeforeShowWellDone = 0.25f;
    private float delayBeforeShowWellDoneValue = 0;
    /// <summary>
    /// Extra wait in seconds, after the initial delay, before any stamp starts animating.
    /// </summary>
    private const float DELAY = 0.5f;
    
    /// <summary>
    /// Index of this scroll's objective slot. Completed slots below it delay this stamp, and it
    /// selects the audio source for the stamp sound.
    /// </summary>
    private int slotId;
    
    private bool needAnimateWellDone = false;
    private float animationTime = 0;
    private Vector2 normalWellDoneScale;
    private Vector2 bigWellDone;

    public bool Enabled { get; set; }
    
    private MissionScrollState currentState = MissionScrollState.Description;
    public MissionScrollState State
    {
        get
        {
            return currentState;
        }
        set
        {
            currentState = value;
        }
    }
    
    private bool m_gameEnded;

	void Awake()
	{
        MainThread.GetInstance().AddListener(this);

        m_gameEnded = false;

        normalWellDoneScale = wellDoneSprite.scale;
        bigWellDone = normalWellDoneScale * 3;
	}

    void Update()
    {
        if (needAnimateWellDone)
        {
            if (delayBeforeShowWellDoneValue > 0)
            {
                // While the game is paused, deltaTime is 0, so fixedDeltaTime is used instead and
                // the stamp still animates.
                delayBeforeShowWellDoneValue -= Time.deltaTime == 0 ? Time.fixedDeltaTime : Time.deltaTime; 
                return;
            }
            animationTime += Time.deltaTime == 0 ? Time.fixedDeltaTime : Time.deltaTime;
            int completedSlots = 0;
            for (int i = 0; i < slotId; i++)
            {
                if (ObjectiveController.Instance.Slots[i] != null && ObjectiveController.Instance.Slots[i].Comleated)
                {
                    completedSlots++;
                }
            }
            // Stamps play in turn. With two completed earlier slots, this one starts 0.5 + 2 ×
            // 0.12 = 0.74 s after the initial delay and finishes 0.12 s later.
            float timeDelay = ANIMATION_TIME * completedSlots;
            float timeBeforeAnimate = DELAY + timeDelay;

            if (animationTime < timeBeforeAnimate) return;
            if (animationTime - timeBeforeAnimate >= ANIMATION_TIME)
            {
                wellDoneSprite.scale = normalWellDoneScale;
                needAnimateWellDone = false;
                SoundsPlayer.Instance.PlayFolder(UISourcesStorage.Instance.AudioSoutceScrolls[this.slotId], STAMP_SOUND, QueueType.NotEnqueueForce);
            }
            // After the finishing branch above, t is 1 or more; Vector2.Lerp clamps t, so this
            // yields the normal scale.
            wellDoneSprite.scale = Vector2.Lerp(bigWellDone, normalWellDoneScale, (animationTime - timeBeforeAnimate) / ANIMATION_TIME);
            wellDoneSprite.ForceUpdateMesh(wellDoneSprite.GetComponent<MeshFilter>().sharedMesh);
        }
    }

    public void LevelStart()
	{
        this.m_gameEnded = false;
        this.currentState = MissionScrollState.Description;

        // At level 0 the scroll keeps whatever text it already had.
        if (LevelControl.Instance.currentLevel != 0)
        {
            text.text = LevelControl.Instance.GetCurrentMission(scrollId);
        }
	}
	
	public void LevelEnd()
	{
        this.m_gameEnded = true;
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

    public void Show(bool levelEnd, bool isPass)
    {
        delayBeforeShowWellDoneValue = delayBeforeShowWellDone;
        exPlane[] p = this.transform.GetComponentsInChildren<exPlane>();
        foreach (exPlane plane in p)
        {
            plane.enabled = true;
        }
        starPic.Show(isPass);
        wellDoneSprite.enabled = false;
        // The stamp only animates at the end of a passed level; otherwise it stays at zero scale
        // and is never seen.
        needAnimateWellDone = levelEnd && isPass;
        animationTime = 0;
        // Zero scale keeps the stamp invisible until Update grows it; the mesh is rebuilt so the
        // new scale applies before the sprite is re-enabled.
        wellDoneSprite.scale = Vector2.zero;
        wellDoneSprite.ForceUpdateMesh(wellDoneSprite.GetComponent<MeshFilter>().sharedMesh);
        wellDoneSprite.enabled = true;
    }
	
	public void Hide()
	{
        exPlane[] p = this.transform.GetComponentsInChildren<exPlane>();
        foreach(exPlane plane in p)
        {
            plane.enabled = false;
        }
        starPic.Hide();
        needAnimateWellDone = false;

        // Terms, Confirm and NoMoney fall back to Description on hide; Description, ThankYou and
        // Success are kept.
        switch (this.currentState)
        {
            case MissionScrollState.Description:
                break;
            case MissionScrollState.Terms:
                this.currentState = MissionScrollState.Description;
                break;
            case MissionScrollState.Confirm:
                this.currentState = MissionScrollState.Description;
                break;
            case MissionScrollState.ThankYou:
                break;
            case MissionScrollState.NoMoney:
                this.currentState = MissionScrollState.Description;
                break;
            case MissionScrollState.Success:
                break;
        }
    }
}
