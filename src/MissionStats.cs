/*
 * Runs the end of a mission: it scores collected coins as stars, shows an animated result text and
 * reloads the scene. Before completion, LateUpdate can hold the player's speed coefficient fixed.
 * It also treats a main camera that has not moved for one second as the player's death, which
 * triggers MissionComplete. After completion it animates the text for five seconds while keeping
 * the player invulnerable, then reloads the current level.
 */
using UnityEngine;

public class MissionStats : MonoBehaviour
{
    private bool missionComplete = false;
    private bool playerIsDead = false;
    private int stars;
    private float time;
    private int coinsCount;
    private float speed;
    private bool freezeSpeed;
    private Vector3 oldCamPos = Vector3.zero;
    private float camStay = 0f;


    public void SetCoinsCount(int coins)
    {
        coinsCount = coins;
    }

    public bool IsSurvival()
    {
        return PlayerPrefsWrapper.GetString(LevelLoader.MISSION_PARAMETR, "Survival") == "Survival";
    }

    public void MissionStart(float speedValue, bool freezeSpeed = true)
    {
        speed = speedValue;
        this.freezeSpeed = freezeSpeed;
        PlayerVelocityInfo.Instance.VelocityCoef = speed;
    }

    public void MissionComplete()
    {
        // The share of coins collected is scaled to three and rounded: 7 of 10 gives 2.1, so 2
        // stars, and 9 of 10 gives 2.7, so 3. A level with no coins scores 0.
        stars = coinsCount > 0 ? Mathf.RoundToInt((float)GameInfo.GetInstance().GetCoin() / (float)coinsCount * 3f) : 0;

        // A death overrides the score text, and a level with no coins shows a plain completion
        // message.
        guiText.text = playerIsDead ? "Perseus died.." : (coinsCount > 0 ? (stars + " Stars") : "Level Complete");
        missionComplete = true;
        time = 0f;
        DeveloperMenu developerMenu = (DeveloperMenu)FindObjectOfType(typeof(DeveloperMenu));
        if (developerMenu != null)
        {
            developerMenu.enabled = false;
        }
        Debug.Log("Collected " + GameInfo.GetInstance().GetCoin() + " of " + coinsCount + " coins");
    }

    private void Awake()
    {
        if (guiText != null)
        {
            // Each hiding step is wrapped separately, so a failure in one still lets the other
            // run.
            try
            {
                guiText.material.color = new Color(0f, 0f, 0f, 0f);
            }
            catch (System.Exception)
            { }
            try
            {
                guiText.fontSize = 0;
            }
            catch (System.Exception)
            { }
        }
        string missionName = PlayerPrefsWrapper.GetString(LevelLoader.MISSION_PARAMETR, "Survival");
        // Survival and mission-off runs start without holding the speed fixed.
        if (missionName == LevelLoader.MISSIONOFF_NAME || missionName == "Survival")
        {
            freezeSpeed = false;
        }
    }

    private void LateUpdate()
    {
        if (Application.isPlaying && Time.timeScale != 0)
        {
            if (missionComplete)
            {
                GameInfo.GetInstance().Player.SetInvulnerableTime(10f);
                // Font size grows linearly over five seconds, scaled to screen width: at 2.5 s on
                // a 1024-pixel-wide screen it is 35.
                float fontSize = Screen.width / 1024f * 70f * time / 5f;
                guiText.fontSize = (int)fontSize;
                guiText.material.color = Color.Lerp(guiText.material.color, Color.red, Time.deltaTime);
                // The fraction of time rises during even seconds and falls during odd ones, so
                // line spacing swings back and forth between -1 and 2.
                guiText.lineSpacing = Mathf.Lerp(-1f, 2f, Mathf.FloorToInt(time) % 2 == 0 ? time % 1f : 1f - (time % 1f));
                if (time >= 5f)
                {
                    Application.LoadLevel(Application.loadedLevel);
                }
                time += Time.deltaTime;
            }
            else
            {
                if (freezeSpeed)
                {
                    // Reapplied every frame, so any change made elsewhere to the speed coefficient
                    // is overwritten while speed is held.
                    PlayerVelocityInfo.Instance.VelocityCoef = speed;
                }
                if (oldCamPos != Camera.mainCamera.transform.position)
                {
                    oldCamPos = Camera.mainCamera.transform.position;
                    camStay = 0;
                }
                else
                {
                    camStay += Time.deltaTime;
                    if (camStay >= 1f)
                    {
                        playerIsDead = true;
                        MissionComplete();
                    }
                }
            }
        }
    }
}
