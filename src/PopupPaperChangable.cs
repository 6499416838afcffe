using UnityEngine;

public class PopupPaperChangable : Popup
{
	//---------
	// Static

	private const string SOUND_CLICK = "Button";

	/// <summary>
	/// -2 means not yet looked up. The cached index is separate from PopupPaper's and is shared by
	/// all changeable popups.
	/// </summary>
	private static int clickIndex = -2;

	//----------------
	// PUBLIC VARIABLES

	/// <summary>
	/// Button Со, Да, Хорошо или Есть
	/// </summary>
	[SerializeField]
	private PopupButton bOK;  

	/// <summary>
	/// Button  Отмена, Закрыть, Нет
	/// </summary>
	[SerializeField]
	private PopupButton bNo; 

	/// <summary>
	/// Button Назад
	/// </summary>
	[SerializeField]
	private PopupButton bCancel;

	//--------------------
	// PRIVATE VARIABLES

	/// <summary>
	/// Start offset of button OK.
	/// </summary>
	private float buttonOkStartOffset = 0.0f;

	/// <summary>
	/// Кол-во отображаемых кнопок.
	/// </summary>
	private int buttonsCount = 0;

	/// <summary>
	/// Делегат, вызываемы каждый апдейт. Для переключения текста в попапе
	/// </summary>
	private OnChangeDelegate changer = null;

	/// <summary>
	/// Кнопка на которой нажали.
	/// </summary>
	private PopupButton clickedButton = null;

	/// <summary>
	/// Проверка есть ли клик после открытия.
	/// </summary>
	private bool clickAfterShow = false;


	//--------------
	// Delegates

	public delegate void OnChangeDelegate(ref string text);

	//--------------------
	// PUBLIC METHODS
	
	/// <summary>
	/// Показать
	/// </summary>
	public override bool Show()
	{
		if(base.Show())
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Скрыть
	/// </summary>
	public override void Hide()
	{
		base.Hide();
	}
	
	//--------------
	// MonoBehaviour

	private void Awake()
	{
		// The designed x position of OK is kept so SetButtons can restore it after centering OK
		// for a single button.
		buttonOkStartOffset = bOK.transform.position.x;
	}
	
	/// <summary>
	/// Set visible buttons
	/// First - bOK
	/// Second - bNo
	/// Last - bCancel
	/// </summary>
	public void SetButtons(string[] buttons)
	{
		buttonsCount = 0;

		//-------------------------------------
		// If array is wrong or empty, hide all
		
		if(buttons == null || buttons.Length < 1)
		{
			 // With no buttons, a click outside this popup closes it.
			 bOK.gameObject.SetActiveRecursively(false);
			 bNo.gameObject.SetActiveRecursively(false);
			 bCancel.gameObject.SetActiveRecursively(false);
			return;
		}
		
		//--------------------
		// Set buttons names

		if(buttons.Length > 0)
		{
			 bOK.Text = buttons[0] != null ? buttons[0] : string.Empty;
			buttonsCount++;
		}
		if(buttons.Length > 1)
		{
			 bNo.Text = buttons[1] != null ? buttons[1] : string.Empty;
			buttonsCount++;
		}
		if(buttons.Length > 2)
		{
			 bCancel.Text = buttons[2] != null ? buttons[2] : string.Empty;
			buttonsCount++;
		}

		//---------------------------------------------
		// Position of button OK
		
		bOK.transform.position = 
			new Vector3(buttonsCount > 1 ? buttonOkStartOffset : 0.0f,
			bOK.transform.position.y,
				bOK.transform.position.z);

		//------------------
		// Visible or not
		
		switch (buttonsCount)
		{
		case 1:
			 bOK.gameObject.SetActiveRecursively(true);
			 bNo.gameObject.SetActiveRecursively(false);
			bCancel.gameObject.SetActiveRecursively(false);
			break;
		case 2:
			 bOK.gameObject.SetActiveRecursively(true);
			 bNo.gameObject.SetActiveRecursively(true);
			bCancel.gameObject.SetActiveRecursively(false);
			break;
		case 3:
			 bOK.gameObject.SetActiveRecursively(true);
			 bNo.gameObject.SetActiveRecursively(true);
			bCancel.gameObject.SetActiveRecursively(true);
			break;
		}
	}

	/// <summary>
	/// Установить делегат для изменения текста
	/// </summary>
	public void SetChangeDelegate(OnChangeDelegate changer)
	{
		// Passing null stops the text from changing; the last text stays.
		this.changer = changer;
	}
	
	public override void Process()
	{
		base.Process();
		
		// If camera not assigned - don't process
		if(uiCamera == null)
		{
			return;
		}

		//---------------
		// Change text

		if(changer != null)
		{
			// The delegate receives the current text by ref every frame, and whatever it leaves in
			// the string is set as the new text, even if it is unchanged.
			string text = textMessage != null ? textMessage.Text : string.Empty;

			// The text is rewritten before any input is handled, so a click in this same frame may
			// close the popup after the update.
			changer(ref text);

			SetText(text);
		}
		
		//----------------
		// Cursor position

		Vector3 cursorPos = uiCamera.ScreenToWorldPoint(Input.mousePosition);
		
		//----------------
		// Disappear
		
		if(clickAfterShow && Input.GetMouseButtonUp(0))
		{
			//---------------------------------
			// click on button
			
			if(clickedButton != null)
			{
				clickedButton.Up();
				
				// Releasing away from the pressed button cancels the click without a sound or
				// callback.
				if(clickedButton.IsPointOnButton(cursorPos))
				{
					//---------------
					// Play audio

					if(clickIndex == -2)
					{
						clickIndex = SoundsManager.Instance.GetFolderIndex(
							SOUND_CLICK);
					}

					SoundsPlayer.Instance.PlayFolder(
						UISourcesStorage.Instance.AudioSourceClick, 
						clickIndex,
						QueueType.NotEnqueueForce);

					UISourcesStorage.Instance.AudioSourceClick.volume = 1.0f;
					UISourcesStorage.Instance.AudioSourceClick.pitch = 1.0f;

					//---------------

					clickedButton.Click();
					
					// The result is stored before HidePopup so it is in place when the popup
					// hides.
					resultType = PopupManager.ClickType.ON_BUTTON;
					resultInfo = clickedButton.Text;
					
					PopupManager.HidePopup(Id);
				}
				
				clickedButton = null;
					
			}
			//--------------------
			// Click in popup
			
			else if(PointInPopup(cursorPos))
			{
				if(Callback != null)
				{
					Callback(Id, PopupManager.ClickType.IN_POPUP, string.Empty);
				}
			}
			//-----------------
			// Click out popup
			
			// Hide on click outside popup
			else if(buttonsCount < 1)
			{
				resultType = PopupManager.ClickType.OUT_POPUP;
				resultInfo = string.Empty;
				
				PopupManager.HidePopup(Id);
			}
			// Call callback if Popup contains buttons.
			else if(Callback != null)
			{
				Callback(Id, PopupManager.ClickType.OUT_POPUP, string.Empty);
			}
		}
		
		//--------------------
		// Click on button
		
		if(clickedButton == null && Input.GetMouseButtonDown(0))
		{
			clickAfterShow = true;
			
			// Hidden buttons are skipped. When buttons overlap, OK is checked first, then No, then
			// Cancel.
			if(bOK.gameObject.active && bOK.IsPointOnButton(cursorPos))
			{
				clickedButton = bOK;
			}
			else if(bNo.gameObject.active && bNo.IsPointOnButton(cursorPos))
			{
				clickedButton = bNo;
			}
			else if(bCancel.gameObject.active && bCancel.IsPointOnButton(cursorPos))
			{
				clickedButton = bCancel;
			}
			
			if(clickedButton != null)
			{
				clickedButton.Down();
			}
		}
	}
}
