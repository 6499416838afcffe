/*
 * Drives a purchase panel. Each Pay* handler stores which of eight items is chosen in NowItem and
 * calls RefreshBtn. RefreshBtn writes the item's amount to PayText, checks its toggle, and places
 * and scales the two payment buttons. PayOfAPay or PayOfSMS then sends a code built from NowItem.
 * Items 1 to 4 show both buttons with one enlarged, while items 5 to 8 show only ButtonApay,
 * centred. A user channel found in a small lookup table then overrides that layout so only one
 * button shows, centred at normal scale; Awake applies the same override at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelOfPay : MonoBehaviour
{
	public UIButton ButtonApay;

	public UIButton ButtonSMS;

	/// <summary>
	/// Set only by the first Awake to run; later panels leave it pointing at the first one.
	/// </summary>
	public static PanelOfPay instance;

	/// <summary>
	/// Chosen item, 1 to 8. RefreshBtn indexes AllToggleBtn with NowItem - 1, so the array needs at
	/// least eight entries; values outside 1..8 match no case there and change nothing.
	/// </summary>
	public int NowItem;

	public UIToggle[] AllToggleBtn;

	public UILabel PayText;

	private Vector3 LeftPos;

	private Vector3 MidPos;

	private Vector3 RightPos;

	/// <summary>
	/// Both tables map the same four channel strings to 0..3. They are static, so each is built
	/// once on first use and shared by every panel.
	/// </summary>
	private static Dictionary<string, int> AwakeChannelIndex;

	private static Dictionary<string, int> RefreshChannelIndex;

	public PanelOfPay()
	{
	}

	/// <summary>
	/// Reads Connect.instance, so Connect must already exist when the panel wakes. NowItem starts
	/// at 1 only on the panel that becomes the singleton. Only the channel override runs here;
	/// RefreshBtn is not called.
	/// </summary>
	public void Awake()
	{
		this.RightPos = new Vector3(98.87f, -78f, 0f);
		this.MidPos = new Vector3(0f, -78f, 0f);
		this.LeftPos = new Vector3(-114f, -78f, 0f);
		if (PanelOfPay.instance == null)
		{
			PanelOfPay.instance = this;
			this.NowItem = 1;
		}
		string userchannel = Connect.instance.Userchannel;
		if (userchannel != null)
		{
			if (PanelOfPay.AwakeChannelIndex == null)
			{
				Dictionary<string, int> strs = new Dictionary<string, int>(4)
				{
					{ "2000", 0 },
					{ "2005", 1 },
					{ "2006", 2 },
					{ "2011", 3 }
				};
				PanelOfPay.AwakeChannelIndex = strs;
			}
			int num = 0;
			if (PanelOfPay.AwakeChannelIndex.TryGetValue(userchannel, out num))
			{
				// Index 0 keeps only ButtonApay and indexes 1 to 3 keep only ButtonSMS, both
				// centred at scale 1. A null or unlisted channel leaves both buttons as they were
				// placed in the scene.
				switch (num)
				{
					case 0:
					{
						this.ButtonApay.transform.localPosition = this.MidPos;
						this.ButtonApay.transform.localScale = new Vector3(1f, 1f, 1f);
						this.ButtonApay.gameObject.SetActiveRecursively(true);
						this.ButtonSMS.gameObject.SetActiveRecursively(false);
						return;
					}
					case 1:
					case 2:
					case 3:
					{
						this.ButtonSMS.transform.localPosition = this.MidPos;
						this.ButtonSMS.transform.localScale = new Vector3(1f, 1f, 1f);
						this.ButtonSMS.gameObject.SetActiveRecursively(true);
						this.ButtonApay.gameObject.SetActiveRecursively(false);
						return;
					}
					default:
					{
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Each Pay* handler maps a button to an item number, and the names do not follow item order:
	/// Pay12 selects item 3, while Pay3 selects item 1.
	/// </summary>
	public void Pay12()
	{
		this.NowItem = 3;
		this.RefreshBtn();
	}

	public void Pay128()
	{
		this.NowItem = 7;
		this.RefreshBtn();
	}

	public void Pay198()
	{
		this.NowItem = 8;
		this.RefreshBtn();
	}

	public void Pay3()
	{
		this.NowItem = 1;
		this.RefreshBtn();
	}

	public void Pay30()
	{
		this.NowItem = 4;
		this.RefreshBtn();
	}

	public void Pay6()
	{
		this.NowItem = 2;
		this.RefreshBtn();
	}

	public void Pay68()
	{
		this.NowItem = 5;
		this.RefreshBtn();
	}

	public void Pay98()
	{
		this.NowItem = 6;
		this.RefreshBtn();
	}

	public void PayOfAPay()
	{
		// The code is "00" followed by NowItem, so item 8 gives "008".
		Connect.instance.ApayForGold(string.Concat("00", this.NowItem.ToString()));
	}

	public void PayOfSMS()
	{
		// Only items 1 to 4 are passed to MainmenuMethods.Billing, with the same "00"-prefixed
		// code. Higher items only show a toast, and nothing is billed.
		if (this.NowItem <= 4)
		{
			MainmenuMethods.Billing(string.Concat("00", this.NowItem.ToString()));
			return;
		}
		EtceteraAndroid.showToast("对不起，暂不支持高额支付", true);
	}

	public void RefreshBtn()
	{
		// Hiding ButtonSMS first means items 5 to 8, whose cases never show it again, end with
		// ButtonSMS hidden.
		this.ButtonSMS.gameObject.SetActiveRecursively(false);
		this.ButtonApay.transform.localPosition = new Vector3(98.87f, -78f, 0f);
		// Example: NowItem 4 sets the label to 26250, moves ButtonApay to LeftPos at scale 1.3 and
		// ButtonSMS to RightPos at 0.8, and checks AllToggleBtn[3]. Items 1 to 3 swap those sides
		// and scales.
		switch (this.NowItem)
		{
			case 1:
			{
				this.PayText.text = "2500";
				this.ButtonSMS.gameObject.SetActiveRecursively(true);
				this.ButtonApay.transform.localPosition = this.RightPos;
				this.ButtonSMS.transform.localPosition = this.LeftPos;
				this.ButtonApay.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				this.ButtonSMS.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
				this.AllToggleBtn[0].value = true;
				break;
			}
			case 2:
			{
				this.PayText.text = "5000";
				this.ButtonSMS.gameObject.SetActiveRecursively(true);
				this.ButtonApay.transform.localPosition = this.RightPos;
				this.ButtonSMS.transform.localPosition = this.LeftPos;
				this.ButtonApay.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				this.ButtonSMS.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
				this.AllToggleBtn[1].value = true;
				break;
			}
			case 3:
			{
				this.PayText.text = "10000";
				this.ButtonSMS.gameObject.SetActiveRecursively(true);
				this.ButtonApay.transform.localPosition = this.RightPos;
				this.ButtonSMS.transform.localPosition = this.LeftPos;
				this.ButtonApay.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				this.ButtonSMS.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
				this.AllToggleBtn[2].value = true;
				break;
			}
			case 4:
			{
				this.PayText.text = "26250";
				this.ButtonSMS.gameObject.SetActiveRecursively(true);
				this.ButtonApay.transform.localPosition = this.LeftPos;
				this.ButtonSMS.transform.localPosition = this.RightPos;
				this.ButtonApay.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
				this.ButtonSMS.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				this.AllToggleBtn[3].value = true;
				break;
			}
			case 5:
			{
				this.PayText.text = "55000";
				this.ButtonApay.transform.localPosition = this.MidPos;
				this.ButtonApay.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
				this.ButtonSMS.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				this.AllToggleBtn[4].value = true;
				break;
			}
			case 6:
			{
				this.PayText.text = "90000";
				this.ButtonApay.transform.localPosition = this.MidPos;
				this.ButtonApay.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
				this.ButtonSMS.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				this.AllToggleBtn[5].value = true;
				break;
			}
			case 7:
			{
				this.PayText.text = "135000";
				this.ButtonApay.transform.localPosition = this.MidPos;
				this.ButtonApay.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
				this.AllToggleBtn[6].value = true;
				break;
			}
			case 8:
			{
				this.PayText.text = "255000";
				this.ButtonApay.transform.localPosition = this.MidPos;
				this.ButtonApay.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
				this.AllToggleBtn[7].value = true;
				break;
			}
		}
		// Same override as Awake, run after the per-item layout so the channel wins. It resets the
		// shown button's scale to 1, undoing the 0.8 or 1.3 set above.
		string userchannel = Connect.instance.Userchannel;
		if (userchannel != null)
		{
			if (PanelOfPay.RefreshChannelIndex == null)
			{
				Dictionary<string, int> strs = new Dictionary<string, int>(4)
				{
					{ "2000", 0 },
					{ "2005", 1 },
					{ "2006", 2 },
					{ "2011", 3 }
				};
				PanelOfPay.RefreshChannelIndex = strs;
			}
			int num = 0;
			if (PanelOfPay.RefreshChannelIndex.TryGetValue(userchannel, out num))
			{
				switch (num)
				{
					case 0:
					{
						this.ButtonApay.transform.localPosition = this.MidPos;
						this.ButtonApay.transform.localScale = new Vector3(1f, 1f, 1f);
						this.ButtonApay.gameObject.SetActiveRecursively(true);
						this.ButtonSMS.gameObject.SetActiveRecursively(false);
						return;
					}
					case 1:
					{
						this.ButtonSMS.transform.localPosition = this.MidPos;
						this.ButtonSMS.transform.localScale = new Vector3(1f, 1f, 1f);
						this.ButtonSMS.gameObject.SetActiveRecursively(true);
						this.ButtonApay.gameObject.SetActiveRecursively(false);
						return;
					}
					case 2:
					{
						this.ButtonSMS.transform.localPosition = this.MidPos;
						this.ButtonSMS.transform.localScale = new Vector3(1f, 1f, 1f);
						this.ButtonSMS.gameObject.SetActiveRecursively(true);
						this.ButtonApay.gameObject.SetActiveRecursively(false);
						return;
					}
					case 3:
					{
						this.ButtonSMS.transform.localPosition = this.MidPos;
						this.ButtonSMS.transform.localScale = new Vector3(1f, 1f, 1f);
						this.ButtonSMS.gameObject.SetActiveRecursively(true);
						this.ButtonApay.gameObject.SetActiveRecursively(false);
						return;
					}
					default:
					{
						return;
					}
				}
			}
		}
	}
}
