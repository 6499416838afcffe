/*
 * Manages one panel object that shows either another user's info or a not-enough-money hint,
 * together with a shared back/close button. The first instance becomes the static instance and
 * hides all three parts in Awake. Each opener enables the NGUI camera on MainmenuMethods.instance
 * and sets its SDKIsOn flag. CloseOnce and GoToGoldMarket clear the flag, disable the camera and
 * deactivate the whole panel.
 */
using UnityEngine;

public class LevelUserInfo : MonoBehaviour {
    public GameObject FreindInfoInGame;
    public OtherUserAccount OtherUserPannel;
    public GameObject PanelOfStoreHint;

    public static LevelUserInfo instance;
    public GameObject ThisGameObject;
    public GameObject BackAndCloseBtn;
    
	public void Awake () 
    {
        if (instance == null)
        {
            instance = this;
            ThisGameObject = this.gameObject;
            FreindInfoInGame.SetActiveRecursively(false);
            PanelOfStoreHint.SetActiveRecursively(false);
            BackAndCloseBtn.SetActiveRecursively(false);
        }
	}
    /// <summary>
    /// 从大厅那点个人消息用此方法打开的界面
    /// </summary>
    public void CloseOnce()
    {
        ThisGameObject.SetActiveRecursively(false);


        MainmenuMethods.instance.SDKIsOn = false;
        if(MainmenuMethods.instance.NGUICam.enabled)
        {
            MainmenuMethods.instance.NGUICam.enabled = false;
        }
    }
    /// <summary>
    /// 正常用户信息打开方法
    /// </summary>
    /// <param name="Uid">用户ID</param>
    public void OpenUserInfo(string Uid)
    {
        if(!MainmenuMethods.instance.NGUICam.enabled)
        {
            MainmenuMethods.instance.NGUICam.enabled = true;
        }
        MainmenuMethods.instance.SDKIsOn = true;

        // Deactivating the whole tree and then reactivating only the root hides whichever child
        // panel was shown last. After that, only the friend info and the close button are switched
        // back on.
        ThisGameObject.SetActiveRecursively(false);
        ThisGameObject.active = true;

        FreindInfoInGame.SetActiveRecursively(true);
        BackAndCloseBtn.SetActiveRecursively(true);
        Connect.instance.GetUserInfoOfOthers(Uid);
    }
    /// <summary>
    /// 钱不足时打开的界面
    /// </summary>
    public void OpenNoMoney()
    {
        // In scene index 3, current levels 4 and 5 refuse to open the store hint and show a toast
        // instead. In every other case the hint opens.
        if (Application.loadedLevel == 3)
        {
            if (LevelControl.Instance.currentLevel == 4 || LevelControl.Instance.currentLevel == 5)
            {
                EtceteraAndroid.showToast("关卡内无法购买", true);
                return;
            }
        }

        if (!MainmenuMethods.instance.NGUICam.enabled)
        {
            MainmenuMethods.instance.NGUICam.enabled = true;
        }
        MainmenuMethods.instance.SDKIsOn = true;

        ThisGameObject.SetActiveRecursively(false);
        ThisGameObject.active = true;

        PanelOfStoreHint.SetActiveRecursively(true);
        BackAndCloseBtn.SetActiveRecursively(true);
    }
    /// <summary>
    /// 跳往钻石兑换界面
    /// </summary>
    public void GoToGoldMarket()
    {
        MainmenuMethods.instance.SDKIsOn = false;

        ThisGameObject.SetActiveRecursively(false);
        if (MainmenuMethods.instance.NGUICam.enabled)
        {
            MainmenuMethods.instance.NGUICam.enabled = false;
        }


        MarketVisualModel.Instance.gotoShop();//先跳到商店
    }

}
