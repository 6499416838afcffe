using UnityEngine;

public class PopupPaper : Popup
{
	//---------
	// Static

	private const string SOUND_CLICK = "Button";

	/// <summary>
	/// -2 means the sound folder index has not been looked up yet. It is looked up once on the
	/// first button click and then cached for all PopupPaper instances.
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
	/// Кнопка на которой нажали.
	/// </summary>
	private PopupButton clickedButton = null;

	/// <summary>
	/// Проверка есть ли клик после открытия.
	/// </summary>
	private bool clickAfterShow = false;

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
		// The designed x position of OK is taken from the prefab once, because SetButtons later
		// moves OK to x = 0 when it is the only button.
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
			 // With no buttons, a click outside this popup closes it, because buttonsCount stays
			 // 0.
			 bOK.gameObject.SetActiveRecursively(false);
			 bNo.gameObject.SetActiveRecursively(false);
			 bCancel.gameObject.SetActiveRecursively(false);
			return;
		}

		//--------------------
		// Set buttons names

		if(buttons.Length > 0)
		{
			 // Null labels become empty strings. Array entries after the third are ignored.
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
	
	public override void Process()
	{
		base.Process();
		
		// If camera not assigned - don't process
		if(uiCamera == null)
		{
			return;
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
				
				// The button fires only if the release is still over the pressed button; releasing
				// elsewhere just resets its pressed state.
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

					// Volume and pitch are set after PlayFolder is called.
					UISourcesStorage.Instance.AudioSourceClick.volume = 1.0f;
					UISourcesStorage.Instance.AudioSourceClick.pitch = 1.0f;

					//---------------

					clickedButton.Click();
					
					// The result is stored before HidePopup, presumably so Hide() can report it
					// through the callback.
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
			
			// Inactive buttons are skipped, so a hidden button cannot catch clicks. When buttons
			// overlap, the order OK, No, Cancel decides which one wins.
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
