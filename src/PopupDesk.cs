/*
 * Popup that closes with OUT_POPUP when the user clicks outside its bounds and reports clicks
 * inside to the callback as IN_POPUP without closing; Show and Hide simply call the base versions.
 */
using UnityEngine;

public class PopupDesk : Popup
{
    private bool clickAfterShow = false;

    #region Show/Hide override
    public override bool Show()
    {
        if (base.Show())
        {
            return true;
        }

        return false;
    }

    public override void Hide()
    {
        if (Showed)
        {

        }

        base.Hide();
    }

    #endregion
    #region Update override
    public override void Process()
    {
        base.Process();

        if (uiCamera == null)
        {
            return;
        }

        //process click
        Vector3 clickPos = uiCamera.ScreenToWorldPoint(Input.mousePosition);
        // clickAfterShow is set only by a press seen after the popup was shown, so the release
        // from the click that opened it is ignored; the release check runs before the press check
        // below.
        if (clickAfterShow && Input.GetMouseButtonUp(0))
        {
            if (PointInPopup(clickPos))
            {
                if (Callback != null)
                {
                    Callback.Invoke(Id, PopupManager.ClickType.IN_POPUP, string.Empty);
                }
            }
            else
            {
                resultType = PopupManager.ClickType.OUT_POPUP;
                resultInfo = string.Empty;
                // resultType and resultInfo are set first because HideEnd reads them later for the
                // callback.
                PopupManager.HidePopup(Id);
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            clickAfterShow = true;
        }
    }
    #endregion
}
