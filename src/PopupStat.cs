using UnityEngine;

/// <summary>
/// A popup without buttons: a click inside is reported to the caller, and a click outside always
/// closes it.
/// </summary>
public class PopupStat : Popup
{
	// Активен ли клик после открытия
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

	/// <summary>
	/// Установить текст
	/// </summary>
	public override void SetText(string text)
	{
		base.SetText(text);

		// Set align
		if(textMessage != null)
		{
			// Alignment is set after the base text, so every SetText call resets it to Wide.
			textMessage.Align = TextAlignmentEx.Wide;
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
		// Disappear - Click in popup
		
		if(clickAfterShow && Input.GetMouseButtonUp(0))
		{			
			//-----------------
			// Click in popup
			
			if(PointInPopup(cursorPos))
			{
				if(Callback != null)
				{
					Callback(Id, 
						PopupManager.ClickType.IN_POPUP,
						string.Empty);
				}
			}
			//-----------------
			// Click out popup
			
			else
			{
				resultType = PopupManager.ClickType.OUT_POPUP;
				resultInfo = string.Empty;
				
				PopupManager.HidePopup(Id);
			}
		}
		
		//--------------------
		// Mouse down after show
		
		if(Input.GetMouseButtonDown(0))
		{
			clickAfterShow = true;
		}
	}
}
