/*
 * Plays market sounds by folder index through the shared sounds player, on the click audio source.
 * Awake publishes the instance and looks up each folder name. The indices are static, and -2 means
 * not yet looked up, so later instances reuse the earlier results. Upgrade and Buy share the buy
 * sound, and SelectItem uses the plain button sound.
 */
using UnityEngine;


public sealed class MarketGUI_Sounds : MonoBehaviour
{
	static MarketGUI_Sounds instance;
	
	const string OPEN = "Market/Open";
	const string CLOSE = "Market/Close";
	const string SWITCH = "Market/Switch";
	const string CLICK = "Button";
	const string BUYCLICK = "Market/Buy";
	const string EQUIP = "Hero/BonusTake";
	
	static int openIndex = -2;
	static int closeIndex = -2;
	static int switchIndex = -2;
	static int buttonIndex = -2;
	static int equipIndex = -2;
	static int buyIndex = -2;
	
    private float musicVolume = 1f;	

    public void PlaySound(int index)
    {
        SoundsPlayer.Instance.PlayFolder(UISourcesStorage.Instance.AudioSourceClick, index, QueueType.NotEnqueueForce);
    }

	public void Open() { PlaySound(openIndex); }
	public void Close() { PlaySound(closeIndex); }
	public void SelectItem() { PlaySound(buttonIndex); }
	public void SelectCategory() { PlaySound(switchIndex); }

	public enum BuyButtonAction 
	{
		Upgrade,
		Buy,
		Equip
	}
	
	public void BuyButtonPressed(BuyButtonAction action)
	{
		switch (action)
		{
		case BuyButtonAction.Upgrade:
            PlaySound(buyIndex);
			break;
		case BuyButtonAction.Buy:
            PlaySound(buyIndex);
			break;
		case BuyButtonAction.Equip:
            PlaySound(equipIndex);
			break;
		}
	}
	
	/// <summary>
	/// Null until some instance's Awake has run; there is no lazy lookup.
	/// </summary>
	public static MarketGUI_Sounds Instance
	{
		get {
			return instance;
		}
	}
	
    private void Awake()
	{
		instance = this;	
		if (openIndex == -2)
            openIndex = SoundsManager.Instance.GetFolderIndex(OPEN);
		if (closeIndex == -2)
            closeIndex = SoundsManager.Instance.GetFolderIndex(CLOSE);
		if (switchIndex == -2)
            switchIndex = SoundsManager.Instance.GetFolderIndex(SWITCH);
		if (equipIndex == -2)
            equipIndex = SoundsManager.Instance.GetFolderIndex(EQUIP);
        if (buttonIndex == -2)
            buttonIndex = SoundsManager.Instance.GetFolderIndex(CLICK);
        if (buyIndex == -2)
            buyIndex = SoundsManager.Instance.GetFolderIndex(BUYCLICK); 
	}
}
