/*
 * Runs the revival flow after the player falls. StartTransferCoins saves coin stats, shows the
 * market on level 0, and then either flies five coins toward it or moves on at once. The first
 * coin's end callback, or the no-coin branch, runs ContinueResurrect. That waits for the market
 * view to close, then offers the save-me menu with a countdown and a sheep sacrifice, or invokes
 * resurrectFeedback instead. Resurrect enables this component for a single Update, which counts
 * the revival, spawns lightning and starts WaitRevival to swap the fallen player for the revival
 * animation.
 */
using System.Collections;
using UnityEngine;

public class PlayerRevival : MonoBehaviour {
    private static PlayerRevival instance = null;
    public static PlayerRevival Instance {
        get {
            // Found in the scene on first use, then cached.
            if (instance == null)
                instance = (PlayerRevival) FindObjectOfType(typeof(PlayerRevival));
            return instance;
        }
    }

    public float StartSpeed;

    [SerializeField]
    private Transform Sled;
    
    public Transform SledTransform {
        get { return Sled; }
        set { Sled = value; }
    }

    public bool ResurrectEnabled = true;
    public float CameraSpeed = 10f;
    public float PlayerAccel = 10f;
    public float ResurrectTime = 5f;
    public int ResurrectLimit = 100500;
    public float IconOpacity = 0.6f;
    public float MaxDistance = 12000f;

    public float PowerCount = 2f;
    public float SpeedCount = 600f;
    public float PowerDistance = 1.1f;
    public float SpeedRange = 30f;

    private int resurrectCount;
    public int ResurrectCount { get { return resurrectCount; } }

    private bool resurrectEnabledInGame = true;
    public bool ResurrectEnabledInGame {
        get { return resurrectEnabledInGame; }
        set { resurrectEnabledInGame = value; }
    }

    public int GetResurrectCost() {
        // The cost is 190 plus resurrectCount to the power PowerCount times SpeedCount, plus
        // (capped run divided by SpeedRange) to the power PowerDistance. It is then raised to the
        // next multiple of 100, even when already exact (800 becomes 900), capped at 255000, and
        // reduced by the discount value. With defaults, count 0 and run 0 give 200; count 1 and
        // run 300 give about 802.6, which becomes 900.
        float count = 190f + Mathf.Pow(resurrectCount, PowerCount) * SpeedCount;

        float run = Mathf.Min(GameInfo.GetInstance().GetRun(), MaxDistance);
        count += Mathf.Pow(run / SpeedRange, PowerDistance);
        count = ((int) (count / 100f) + 1) * 100f;

        count = Mathf.Min(count, 255000f);
        return (int) count - PropertiesResolverStartMarket.ValueDiscountPercent;
    }

    public void Resurrect() {
        enabled = true;

        SacrificeDevilSheepAnim.GetInstance().KickSheep();
        AchievementsListener.AddProgress("YOUR_ACHIEVEMENT_ID", 10d);

        RevivalTimer321.Instance.Stop(true);
    }

    public void ResetResurrectCount() {
        resurrectCount = 0;
    }

    public bool CanResurrect() {
        return (resurrectCount < ResurrectLimit) && ResurrectEnabled &&
            resurrectEnabledInGame;
    }

    private void Start() {
        // Kept disabled until Resurrect turns it on; Update disables it again, so each revival
        // runs Update for one frame.
        enabled = false;
    }

    private void Update() {
        // Each revival raises the next cost and moves toward ResurrectLimit.
        ++resurrectCount;

        PlayerVelocityInfo.Instance.SetLastCoef(StartSpeed / 100f);

        playerFall = GameInfo.GetInstance().Player;
        playerPos = playerFall.transform.position;

        lightning = (RevivalLightningAnim)PlayObjectStorage.GetInstance().CreatePlayObjectByName("revivalLightning", playerPos, Quaternion.identity, null);
        Vector3 startPos = playerPos;

        startPos.x -= 15f;
        startPos.y += 18f;

        var sheepPos = SacrificeDevilSheepAnim.GetInstance().finishPos;
        sheepPos.x -= 3;

        lightning.StartLighting(startPos, sheepPos);
        StartCoroutine(WaitRevival());

        Bonus.ForceDeactivate();

        BonusX.ResetAllPowerUps();
        enabled = false;
    }

    RevivalLightningAnim lightning;
    Vector3 playerPos;
    PlayObject playerFall;

    IEnumerator WaitRevival() {
        // After a short delay the fallen player goes back to the pool and the revival animation
        // becomes GameInfo's Player.
        yield return new WaitForSeconds(0.25f);
        PlayObjectStorage.GetInstance().DeactivatePlayObject(playerFall);

        PlayerRevivalAnimation anim = (PlayerRevivalAnimation)PlayObjectStorage.GetInstance().CreatePlayObjectByName("_solrizo/StartRevival", playerPos, Quaternion.identity, null);
        anim.Play(playerPos);
        GameInfo.GetInstance().Player = anim;

        Vector3 lpos = playerPos;
        lpos.x -= 10f;
        lpos.y += 17f;
        lightning.StartLighting(lpos, playerPos);

        RevivalSmokeAnim smokeAnim = (RevivalSmokeAnim)PlayObjectStorage.GetInstance().CreatePlayObjectByName("revivalSmoke", playerPos, Quaternion.identity, null);
        Vector3 spos = playerPos;
        spos.y -= 7f;
        spos.x -= 0.3f;
        smokeAnim.Play(spos);

        // The sled is placed at the revival point offset by 0.1 in z and -0.5 in y.
        playerPos.z += 0.1f;
        playerPos.y -= 0.5f;
        Sled.position = playerPos;
    }

    /// <summary>
    /// -2 means the sound index has not been looked up yet. If the lookup itself returns -2, no
    /// sound is played.
    /// </summary>
    int coinsSound = -2;
    [SerializeField]
    CoinControl coinGermesPrefab;
    [SerializeField]
    ParticleSystem effectInEnd;

    public System.Action resurrectFeedback;

    Vector3 playerFallPositionStored;

    public void StartTransferCoins(Vector3 playerFallPosition) {
        var GI = GameInfo.GetInstance();
        GI.SaveCoinsStats();
        // Objective coins are taken out of the total only while the market badges refresh, then
        // added back.
        GameInfo.TotalCoin -= GI.GetTotalCoinObjectives();
        MarketVisualModel.Instance.UpdateBadges();
        GameInfo.TotalCoin += GI.GetTotalCoinObjectives();

        playerFallPositionStored = playerFallPosition;
        // Coins held before this run: the total, minus objective coins, minus coins collected in
        // the run.
        int previousCoins = GameInfo.GetTotalCoin() - GI.GetTotalCoinObjectives() - GI.GetCurrentCoinInRun();
        if (LevelControl.Instance.currentLevel == 0) {
            MarketPlace.Instance.Show(previousCoins);
        }
        if (InGamePauseButton.GetInstance())
            InGamePauseButton.GetInstance().Hide();

        if (coinsSound == -2)
            coinsSound = SoundsPlayer.Instance.GetFoldexIndex("Objects/Coin/TakeSuper");
        if (GameInfo.GetInstance().GetCoin() > 0) {
            if (coinsSound != -2)
                SoundsPlayer.Instance.PlayFolder(HermesSourcesStorage.Instance.Game, coinsSound, QueueType.NotEnqueueForce);
            // Only the first coin carries the end callback, the sound and a fixed start velocity.
            // The other four get random velocities, so the flow continues when the first coin
            // lands.
            for (int i = 0; i < 5; i++) {
                CoinControl coinGermes = (CoinControl)Instantiate(coinGermesPrefab);
                if (coinGermes != null) {
                    coinGermes.targetTransform = MarketPlace.Instance.transform;
                    coinGermes.targetTransformOffset = -new Vector3(1.8f, 1f, 8);
                    coinGermes.fadeCoef = 0.05f;
                    coinGermes.smooth = false;

                    Vector3 p = InfoPanel.GetInstance().transform.position + new Vector3(2.25f, -0.5f);
                    p.z = MarketPlace.Instance.transform.position.z - 8f;

                    coinGermes.startOffset = p;
                    coinGermes.endEffect = effectInEnd;
                    if (i == 0) {
                        coinGermes.OnEndAnimation += EndTransferCoins;
                        coinGermes.soundIndex = coinsSound;

                        coinGermes.startVelocity = new Vector3(0.6f, 0.03f);
                    }
                    else {
                        coinGermes.startVelocity = new Vector3(Random.Range(0f, 2f) * 0.3f, Random.Range(-2f, 0.5f) * 0.3f);
                    }
                }
            }
            // Clears the on-screen counter as the coins fly off.
            InfoPanel.GetInstance().SetCoin(0, true);
        }
        else {
            StartCoroutine(ContinueResurrect(playerFallPositionStored));
        }
    }

    public void EndTransferCoins() {
        MarketPlace.Instance.SetCoin(GameInfo.GetInstance().GetCurrentCoinInRun(), true);
        StartCoroutine(ContinueResurrect(playerFallPositionStored));
    }

    IEnumerator ContinueResurrect(Vector3 playerFallPosition) {
        // Checked once per frame until the market view is hidden.
        while (MarketVisualModel.Instance.Showed)
            yield return null;
        if (Instance.CanResurrect()) {
            // Equivalent to level 0 or the tooltip not passed. When revival is allowed but this is
            // false, nothing is shown and resurrectFeedback is not called.
            if (LevelControl.Instance.currentLevel != 0 && !LevelInGameTooltip.isPass || LevelControl.Instance.currentLevel == 0) {
                SaveMeMenu.GetInstance().ShowMenu();
                RevivalTimer321.Instance.Play();
                PlayObjectStorage.GetInstance().CreatePlayObjectByName("_minigame/SacrificeDevilSheep", playerFallPosition, Quaternion.identity, null);
                SacrificeDevilSheepAnim.GetInstance().Play();
            }
        }
        else if (resurrectFeedback != null)
            resurrectFeedback();
        else
            Debug.LogWarning("Resurrect feedback action is NULL.");
    }
}
