/*
 * Keeps a stack of at most ten open popups behind one static manager instance. Each static Show
 * method instantiates its prefab, configures the popup component and hands it to ShowPopup, which
 * registers it under a new id and pushes it to the top. Each frame Update runs Process only on the
 * topmost popup, and Escape closes that popup. Popups close themselves by calling HidePopup with
 * their id, which can remove an entry at any depth.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Popups manager.
/// </summary>
public class PopupManager : MonoBehaviour
{
	[SerializeField]
	private bool showTestButtons = false;

	[SerializeField]
	private GameObject prefabPopupPaper = null;
	[SerializeField]
	private GameObject prefabPopupPaperChangable = null;
	[SerializeField]
	private GameObject prefabPopupDesk = null;
	[SerializeField]
	private GameObject prefabPopupStat = null;
	[SerializeField]
	private GameObject prefabPopupGift = null;
	
	[SerializeField]
	private GameObject prefabPopupEventCristmas = null;
	[SerializeField]
	private GameObject prefabPopupEventBlackFriday = null;

	/// <summary>
	/// Static and pre-incremented, so the first id is 1. Ids keep rising and are not reset when
	/// popups close, even across manager instances.
	/// </summary>
	private static int idGenerator = 0;
	/// <summary>
	/// Ordered oldest to newest. The last entry is the top popup, which both Update and the
	/// parameterless HidePopup act on.
	/// </summary>
	private List<PopupInfo> popups = new List<PopupInfo>();
	/// <summary>
	/// Checked in every Show method before instantiating, and again in ShowPopup.
	/// </summary>
	private const int POPUPS_MAX_COUNT = 10;

	//--------------------
	// Enums

	public enum ClickType
	{
		IN_POPUP = 0,
		OUT_POPUP = 1,
		ON_BUTTON = 2,
		ESCAPE
	};

	//--------------------------------------------
	// Delegates

	/// <summary>
	/// Arguments: PopupID, ClickType, button's text if clicked on button or empty string 
	/// </summary>
	public delegate void OnClick(int popupID, ClickType clickType, string info);

	//---------------
	// Classes

	class PopupInfo
	{
		public Popup popup;
		public int id;

		public PopupInfo(Popup _popup, int _id)
		{
			popup = _popup;
			id = _id;
		}
	}

	/// <summary>
	/// Имплементация паттерна Singletone
	/// </summary>
	private static PopupManager instance = null;

	//----------
	// Private

	private void ShowPopup(Popup popup)
	{
		// A null popup or a full stack is ignored without any message.
		if(popups != null && popups.Count < POPUPS_MAX_COUNT && popup != null)
		{
			// The popup is registered before Show() runs, so GetPopupId can already find it while
			// it shows.
			popups.Add(new PopupInfo(popup, ++idGenerator));
			// Shifts z by -0.8 times the new stack depth. For example, the third popup moves by
			// -2.4, so each new popup sits at a lower z than those beneath it.
			popup.transform.position -= new Vector3(0, 0, 0.8f * popups.Count);

			// If Show() fails, the entry just added is removed again. The id is still consumed, so
			// it leaves a gap in the sequence.
			if(!popup.Show())
			{
				popups.RemoveAt(popups.Count - 1);
			}
		}
	}

	private void HidePopup()
	{
		// Closes only the topmost popup; Escape handling in Update uses it.
		if(popups != null && popups.Count > 0 && popups[popups.Count - 1] != null && popups[popups.Count - 1].popup != null)
		{
			popups[popups.Count - 1].popup.Hide();
			popups.RemoveAt(popups.Count - 1);
		}
	}

	//--------------
	// MonoBehaviour

	private void Awake()
	{
		// Only the first manager to wake becomes the instance. Later ones stay alive but are never
		// used by the static methods.
		if(instance == null)
		{
			instance = this;
		}
	}

	private void OnDestroy()
	{
		 instance = null;
	}

	//--------
	// Public

	/// <summary>
	/// Показ обычного текстового попапа
	/// </summary>
	public static void ShowPaper(string text, string[] buttons, OnClick onClick)
	{
		// With no manager or no prefab assigned, the call does nothing and gives no signal.
		if(instance == null || instance.prefabPopupPaper == null)
		{
			return;
		}

		// Checking the cap here avoids instantiating a prefab that ShowPopup would then refuse.
		if(instance.popups != null && instance.popups.Count >= POPUPS_MAX_COUNT)
		{
			Debug.LogWarning("Can't show. Maximum popups.");
			return;
		}

		GameObject popupObj = (GameObject) Instantiate(instance.prefabPopupPaper);
		// If the prefab lacks the expected component, popup is null and nothing is shown.
		PopupPaper popup = popupObj ? popupObj.GetComponent<PopupPaper>() : null;
		if(popup)
		{
			// All setup happens before ShowPopup, so the popup is fully configured when Show()
			// runs.
			popup.SetButtons(buttons);
			popup.SetCallback(onClick);
			popup.SetText(text);
			instance.ShowPopup(popup);	
		}
	}

	/// <summary>
	/// Показ обычного попапа с меняющимся текстом
	/// </summary>
	public static void ShowPaperChangable(string text, string[] buttons, OnClick onClick, PopupPaperChangable.OnChangeDelegate onChange)
	{
		if(instance == null || instance.prefabPopupPaperChangable == null)
		{
			return;
		}

		if(instance.popups != null && instance.popups.Count >= POPUPS_MAX_COUNT)
		{
			Debug.LogWarning("Can't show. Maximum popups.");
			return;
		}

		GameObject popupObj = (GameObject) Instantiate(instance.prefabPopupPaperChangable);
		PopupPaperChangable popup = popupObj ? popupObj.GetComponent<PopupPaperChangable>() : null;
		if(popup)
		{
			popup.SetButtons(buttons);
			popup.SetCallback(onClick);
			popup.SetText(text);
			// PopupPaperChangable calls this delegate on every Process with the current text by
			// ref, then applies whatever text it leaves.
			popup.SetChangeDelegate(onChange);
			instance.ShowPopup(popup);	
		}
	}

	/// <summary>
	/// Показ рождественского event-попапа
	/// </summary>
	public static void ShowEventCristmas(string text, string[] buttons, OnClick onClick, PopupEvent.OnChangeDelegate onChange)
	{
		if(instance == null || instance.prefabPopupEventCristmas == null)
		{
			return;
		}

		if(instance.popups != null && instance.popups.Count >= POPUPS_MAX_COUNT)
		{
			Debug.LogWarning("Can't show. Maximum popups.");
			return;
		}

		GameObject popupObj = (GameObject) Instantiate(instance.prefabPopupEventCristmas);
		PopupEvent popup = popupObj ? popupObj.GetComponent<PopupEvent>() : null;
		if(popup)
		{
			popup.SetButtons(buttons);
			popup.SetCallback(onClick);
			popup.SetText(text);
			popup.SetChangeDelegate(onChange);
			instance.ShowPopup(popup);	
		}
	}

	/// <summary>
	/// Показ event-попапа Black Friday
	/// </summary>
	public static void ShowEventBlackFriday(string text, string[] buttons, OnClick onClick, PopupEvent.OnChangeDelegate onChange)
	{
		if(instance == null || instance.prefabPopupEventBlackFriday == null)
		{
			return;
		}

		if(instance.popups != null && instance.popups.Count >= POPUPS_MAX_COUNT)
		{
			Debug.LogWarning("Can't show. Maximum popups.");
			return;
		}

		GameObject popupObj = (GameObject) Instantiate(instance.prefabPopupEventBlackFriday);
		PopupEvent popup = popupObj ? popupObj.GetComponent<PopupEvent>() : null;
		if(popup)
		{
			popup.SetButtons(buttons);
			popup.SetCallback(onClick);
			popup.SetText(text);
			popup.SetChangeDelegate(onChange);
			instance.ShowPopup(popup);	
		}
	}
	

	/// <summary>
	/// Показ нового попапа с бумажкой-шпаргалкой
	/// </summary>
	public static void ShowDesk(string text, OnClick onClick)
	{
		if(instance == null || instance.prefabPopupDesk == null)
		{
			return;
		}

		if(instance.popups != null && instance.popups.Count >= POPUPS_MAX_COUNT)
		{
			Debug.LogWarning("Can't show. Maximum popups.");
			return;
		}

		GameObject popupObj = (GameObject) Instantiate(instance.prefabPopupDesk);
		PopupDesk popup = popupObj ? popupObj.GetComponent<PopupDesk>() : null;
		if(popup)
		{
			popup.SetCallback(onClick);
			popup.SetText(text);
			instance.ShowPopup(popup);	
		}
	}
	/// <summary>
	/// Показать popup с подарком
	/// </summary>
	public static bool ShowGift(string text, string giftName, GameObject giftObj, Vector3 textOffset, Vector3 giftOffset, float textScale, TextAnchor textAnchor, OnClick onClick)
	{

		// Returns false only when there is no manager, no gift prefab, or the cap is reached. It
		// returns true even when the prefab has no PopupGift component.
		if (instance == null || instance.prefabPopupGift == null)
		{
			return false;
		}

		if (instance.popups != null && instance.popups.Count >= POPUPS_MAX_COUNT)
		{
			Debug.LogWarning("Can't show. Maximum popups.");
			return false;
		}

		GameObject popupObj = (GameObject)Instantiate(instance.prefabPopupGift);
		PopupGift popup = popupObj ? popupObj.GetComponent<PopupGift>() : null;
		if (popup)
		{
			popup.SetCallback(onClick);
			popup.SetText(text);
			popup.SetGift(giftName, giftObj, textOffset, giftOffset, textScale, textAnchor);
			instance.ShowPopup(popup);
		}
		return true;
	}

	/// <summary>
	/// Показ нового попапа со статистикой
	/// </summary>
	public static void ShowStat(string text, OnClick onClick)
	{
		if(instance == null || instance.prefabPopupStat == null)
		{
			return;
		}

		if(instance.popups != null && instance.popups.Count >= POPUPS_MAX_COUNT)
		{
			Debug.LogWarning("Can't show. Maximum popups.");
			return;
		}

		GameObject popupObj = (GameObject) Instantiate(instance.prefabPopupStat);
		PopupStat popup = popupObj ? popupObj.GetComponent<PopupStat>() : null;
		if(popup)
		{
			popup.SetCallback(onClick);
			popup.SetText(text);
			instance.ShowPopup(popup);	
		}
	}

	/// <summary>
	/// Убрать (скрыть) попап по ID
	/// </summary>
	public static void HidePopup(int popupID)
	{
		// Does a linear search by id. An unknown or already closed id is a no-op.
		if(instance == null || instance.popups == null || instance.popups.Count == 0)
		{
			return;
		}

		int popupNumber = -1;
		for(int i=0; i<instance.popups.Count; i++)
		{
			if(instance.popups[i].id == popupID)
			{
				popupNumber = i;
				break;
			}
		}

		if(popupNumber > -1)
		{
			// Removing a popup below the top leaves the popups above it in place, with their z
			// offsets unchanged.
			instance.popups[popupNumber].popup.Hide();
			instance.popups.RemoveAt(popupNumber);
		}
	}

	/// <summary>
	/// Получить ID попапа по объекту
	/// </summary>
	public static int GetPopupId(Popup popup)
	{
		// Returns -1 when the popup is not registered. Ids start at 1, so -1 never matches a real
		// id.
		if(instance == null || instance.popups == null || instance.popups.Count == 0)
		{
			return -1;
		}

		for(int i=0; i<instance.popups.Count; i++)
		{
			if(instance.popups[i].popup == popup)
			{
				return instance.popups[i].id;
			}
		}

		return -1;
	}

	private void Update()
	{
		if(popups != null && popups.Count > 0)
		{
			// Only the top popup gets Process, so popups beneath it receive no input until those
			// above close.
			popups[popups.Count - 1].popup.Process();
			
			//--------------------------------------------------------------
			// hide on Escape
			
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				// Escape closes the top popup whatever buttons it has.
				HidePopup();
			}
		}
	}
}
