/*
 * Resurrect button on the save-me menu. Show registers it with BoxButtonListener, clears the
 * resurrect flag and plays its animation, dimmed when the player cannot afford the cost. Spendable
 * coins are the total minus those counted by GetTotalCoinObjectives. Click spends coins and
 * revives the player when the spendable coins cover the resurrect cost, and otherwise opens the
 * market dialog with the shortfall. While shown, Update turns off the shared button listener
 * whenever the market is open or time is nearly stopped.
 */
using UnityEngine;


[RequireComponent(typeof(GlowWaveObject))]
public class SaveMeButton : BoxButton {
    const string BUYCLICK = "Market/Buy";

    /// <summary>
    /// Sound folder index for the buy click, resolved once in Awake.
    /// </summary>
    private static int buyIndex;

    [SerializeField]
    private ResurrectButtonAnim resurrectButtonAnim;

    protected static SaveMeButton instance = null;
    private bool showed;

    /// <summary>
    /// Static, so it is shared by every instance. Resurrect sets it, Show clears it, and Click
    /// ignores taps while it is set.
    /// </summary>
    private static bool isResurrect;
    public bool IsResurrect { get { return isResurrect; } }

    void Awake() {
        instance = this;

        showed = false;
        Hide();

        buyIndex = SoundsManager.Instance.GetFolderIndex(BUYCLICK);
    }

    public static SaveMeButton GetInstance() {
        return instance;
    }

    public void Show() {
        showed = true;
        isResurrect = false;

        BoxButtonListener.GetInstance().AddButton(this, 1);
        if (resurrectButtonAnim != null) {
            resurrectButtonAnim.gameObject.SetActiveRecursively(true);
            resurrectButtonAnim.Play();
        }

        // Example: a total of 120, 20 reserved and a cost of 150 give 100 < 150, so the icon uses
        // PlayerRevival's dimmed opacity.
        if (GameInfo.GetTotalCoin() - GameInfo.GetInstance().GetTotalCoinObjectives() < PlayerRevival.Instance.GetResurrectCost())
        {
            resurrectButtonAnim.SetOpacity(PlayerRevival.Instance.IconOpacity);
        }
        else
        {
            resurrectButtonAnim.SetOpacity(1f);
        }
    }

    public void Hide() {
        showed = false;
        BoxButtonListener buttonListener = BoxButtonListener.GetInstance();
        if (buttonListener != null) {
            buttonListener.RemoveButton(this);
        }
        if (resurrectButtonAnim != null) {
            resurrectButtonAnim.Hide();
        }
    }

    public override void Down() {
        resurrectButtonAnim.Press();
    }

    /// <summary>
    /// Plays the buy sound, marks the resurrection, revives the player and hides the menu, which
    /// hides the market after a second.
    /// </summary>
    public void Resurrect() {
        SoundsPlayer.Instance.PlayFolder(UISourcesStorage.Instance.AudioSourceClick, buyIndex, QueueType.NotEnqueueForce);

        isResurrect = true;
        PlayerRevival.Instance.Resurrect();

        SaveMeMenu.GetInstance().HideMenu();
    }

    public override void Click() {
        resurrectButtonAnim.Release();

        if (isResurrect) {
            return;
        }
        if( GameInfo.GetTotalCoin() - GameInfo.GetInstance().GetTotalCoinObjectives() >= PlayerRevival.Instance.GetResurrectCost()) 
        {
            // The new balance is total minus cost minus reserved coins, for example 300 - 150 - 20
            // = 130.
            MarketPlace.Instance.SetCoin(
                GameInfo.GetTotalCoin() -
				PlayerRevival.Instance.GetResurrectCost() -
                GameInfo.GetInstance().GetTotalCoinObjectives(),
                false);
            GameInfo.GetInstance().LevelUseCoins += PlayerRevival.Instance.GetResurrectCost() + GameInfo.GetInstance().GetTotalCoinObjectives();
            GameInfo.PurchaseForCoin(PlayerRevival.Instance.GetResurrectCost());
            // Lowers the start-of-level coin total if spending left the balance below it.
            if (GameInfo.GetInstance().GetTotalCoinInStart() > GameInfo.GetTotalCoin())
                GameInfo.GetInstance().SetTotalCoinInStart(GameInfo.GetTotalCoin());
            Resurrect();

        }
        else {
            // The shortfall passed to the dialog is cost - total + reserved, for example 150 - 120
            // + 20 = 50.
            MarketDialog.Instance.Show(PlayerRevival.Instance.GetResurrectCost() - GameInfo.GetTotalCoin() + GameInfo.GetInstance().GetTotalCoinObjectives());
        }
    }

    public override void Out() {
        resurrectButtonAnim.Release();
    }

    void Update() {
        if (showed) {
            // Blocks all box buttons while the market is up or the time scale is below 0.1, and
            // re-enables them otherwise.
            if (MarketVisualModel.Instance.Showed || Time.timeScale < 0.1) {
                BoxButtonListener.GetInstance().enabled = false;
            }
            else {
                BoxButtonListener.GetInstance().enabled = true;
            }
        }
    }
}
