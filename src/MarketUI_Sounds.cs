/*
 * Plays the market's interface sounds. Each sound is looked up once as a folder index from
 * SoundsManager and played through SoundsPlayer on the shared click AudioSource. Only Open, Close,
 * item selection, category selection, and the Buy and Equip actions play anything; every other
 * event method just calls Log.
 */
using UnityEngine;

public class MarketUI_Sounds : MonoBehaviour {
    /// <summary>
    /// BuyButtonPressed plays a sound only for Buy and Equip. The other values are accepted and
    /// stay silent.
    /// </summary>
    public enum BuyButtonAction {
        Buy,
        CanNotBuy,
        Full,
        Bought,
        Equip,
        Equipped,
        NotEnoughCoins,
    }

    /// <summary>
    /// Folder paths looked up in Awake. They must match folders that SoundsManager knows.
    /// </summary>
    const string OPEN = "Market/Open";
    const string CLOSE = "Market/Close";
    const string SWITCH = "Market/Switch";
    const string CLICK = "Button";
    const string BUYCLICK = "Market/Buy";
    const string EQUIP = "Hero/BonusTake";

    void Log(string eventName) {
    }
    
    
    /// <summary>
    /// -2 marks an index not yet looked up. Because the fields are static, the first Awake resolves
    /// them and later instances reuse the result.
    /// </summary>
    static int openIndex = -2;
    static int closeIndex = -2;
    static int switchIndex = -2;
    static int buttonIndex = -2;
    static int equipIndex = -2;
    static int buyIndex = -2;

    void PlaySound(int index) {
        // All market sounds share one AudioSource and QueueType.NotEnqueueForce, so that mode's
        // handling of overlapping sounds applies to each of them.
        SoundsPlayer.Instance.PlayFolder(UISourcesStorage.Instance.AudioSourceClick, index, QueueType.NotEnqueueForce);
    } 
   
	public void Open() {
        PlaySound(openIndex);
    }
	public void Close() {
        PlaySound(closeIndex);
    }
	public void FoldingStart() {
		Log("FoldingStart");
		throw new System.Exception("this method can not be used");
	}
	public void FoldingFinish() {
		Log("FoldingFinish");
		throw new System.Exception("this method can not be used");
	}
	public void Fold() {
		Log("Fold");
	}
	public void UnFold() {
		Log("UnFold");
		throw new System.Exception("this method can not be used");
	}
	public void SelectFuckingItem(FM_Item item) {
        PlaySound(buttonIndex);
		Log("SelectFuckingItem [" + item.Title + "]");
	}
	public void SelectOutfitItem(OutfitItem item) {
        PlaySound(buttonIndex);
		Log("SelectOutfitItem [" + item.outfitName + "]");
	}
	public void SelectCategory(MarketUI_Pages.PagesCategoryType type) {
		Log("SelectCategory [type = " + type.ToString() + "]");
        PlaySound(switchIndex);
	}
	public void NextPage() {
		Log("NextPage");
	}
	public void PreviousPage() {
		Log("PreviousPage");
	}
    public void BuyButtonPressed(BuyButtonAction action) {
        switch (action) {
            case BuyButtonAction.Buy:
                PlaySound(buyIndex);
                break;
            case BuyButtonAction.Equip:
                PlaySound(equipIndex);
                break;
        }
    }
	public void BuyFailed() {
		Log("BuyFailed");
	}
	public void BuyCanceled() {
		Log("BuyCanceled");
	}
	public void RestorePurchasePressed() {
		Log("RestorePurchasePressed");
	}
	public void RestorePurchaseCompleted() {
		Log("RestorePurchaseCompleted");
	}
	public void RestorePurchaseFailed() {
		Log("RestorePurchaseFailed");
	}
	public void BackButtonPressed() {
		Log("BackButtonPressed");
	}

    /// <summary>
    /// SoundsManager.Instance must exist before this Awake, at least until all six indices have
    /// been resolved.
    /// </summary>
    void Awake() {
        if(openIndex == -2)
            openIndex = SoundsManager.Instance.GetFolderIndex(OPEN);
        if(closeIndex == -2)
            closeIndex = SoundsManager.Instance.GetFolderIndex(CLOSE);
        if(switchIndex == -2)
            switchIndex = SoundsManager.Instance.GetFolderIndex(SWITCH);
        if(equipIndex == -2)
            equipIndex = SoundsManager.Instance.GetFolderIndex(EQUIP);
        if(buttonIndex == -2)
            buttonIndex = SoundsManager.Instance.GetFolderIndex(CLICK);
        if(buyIndex == -2)
            buyIndex = SoundsManager.Instance.GetFolderIndex(BUYCLICK);
    }
}
