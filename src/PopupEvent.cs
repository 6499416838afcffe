/*
 * Message popup with up to three buttons; the number of labels given decides how many are shown.
 * Each frame, a press over a visible button marks it as pressed. The matching release plays a
 * click sound, calls the button's Click and asks PopupManager to hide the popup with ON_BUTTON and
 * the button's label. Other releases go to the callback as IN_POPUP or OUT_POPUP, and an outside
 * click closes the popup only when no buttons are shown. An optional delegate can rewrite the
 * message text every frame.
 */
using UnityEngine;

public class PopupEvent : Popup
{
    private const string SOUND_CLICK = "Button";
    [SerializeField] private PopupButton bOK = null;
    [SerializeField] private PopupButton bNo = null;
    [SerializeField] private PopupButton bCancel = null;

    private float buttonOkStartOffset;
    private int buttonsCount = 0;

    /// <summary>
    /// Receives the current message text by reference each frame; whatever it leaves in the string
    /// becomes the new text.
    /// </summary>
    public delegate void OnChangeDelegate(ref string text);
    private OnChangeDelegate changer;

    /// <summary>
    /// Sound folder index for SOUND_CLICK, looked up on the first click; -2 means it has not been
    /// looked up yet. Because it is static, all event popups share it.
    /// </summary>
    private static int clickIndex = -2;

    /// <summary>
    /// Button pressed in this popup and waiting for release; while it is set, new presses are
    /// ignored.
    /// </summary>
    private PopupButton clickedButton = null;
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

    private void Awake()
    {
        // Reads bOK directly, so bOK must be assigned before this object wakes.
        buttonOkStartOffset = bOK.transform.position.x;
    }

    /// <summary>
    /// Labels map by position: index 0 goes to OK, 1 to No and 2 to Cancel. Extra entries are
    /// ignored and null labels become empty strings. For example, {"Yes","No"} shows OK and No and
    /// hides Cancel.
    /// </summary>
    public void SetButtons(string[] buttons)
    {
        buttonsCount = 0;
        // Null or empty input hides every button and leaves buttonsCount at 0, so an outside click
        // will close the popup.
        if (buttons == null || buttons.Length < 1)
        {
            if(bOK)bOK.gameObject.SetActiveRecursively(false);
            if(bNo)bNo.gameObject.SetActiveRecursively(false);
            if(bCancel)bCancel.gameObject.SetActiveRecursively(false);
            return;
        }

        if (buttons.Length > 0 && bOK != null)
        {
            bOK.Text = (buttons[0] != null) ? buttons[0] : string.Empty;
            buttonsCount++;
        }

        if (buttons.Length > 1 && bNo != null)
        {
            bNo.Text = (buttons[1] != null) ? buttons[1] : string.Empty;
            buttonsCount++;
        }

        if (buttons.Length > 2 && bCancel != null)
        {
            bCancel.Text = (buttons[2] != null) ? buttons[2] : string.Empty;
            buttonsCount++;
        }

        switch (buttonsCount)
        {
            case 1:
                if(bOK)bOK.gameObject.SetActiveRecursively(true);
                if(bNo)bNo.gameObject.SetActiveRecursively(false);
                if(bCancel)bCancel.gameObject.SetActiveRecursively(false);
                break;
            case 2:
                if(bOK)bOK.gameObject.SetActiveRecursively(true);
                if(bNo)bNo.gameObject.SetActiveRecursively(true);
                if(bCancel)bCancel.gameObject.SetActiveRecursively(false);
                break;
            case 3:
                if(bOK)bOK.gameObject.SetActiveRecursively(true);
                if(bNo)bNo.gameObject.SetActiveRecursively(true);
                if(bCancel)bCancel.gameObject.SetActiveRecursively(true);
                break;
        }
    }

    public void SetChangeDelegate(OnChangeDelegate changer)
    {
        this.changer = changer;
    }

    #region Update override
    public override void Process()
    {
        base.Process();

        if (uiCamera == null)
        {
            return;
        }

        if (changer != null)
        {
            // textMessage is null until SetText first runs, so in that case the delegate starts
            // from an empty string.
            string text = (textMessage != null) ? textMessage.Text : string.Empty;
            changer(ref text);
            SetText(text);
        }

        //process click
        Vector3 clickPos = uiCamera.ScreenToWorldPoint(Input.mousePosition);
        if (clickAfterShow && Input.GetMouseButtonUp(0))
        {
            if (clickedButton != null)
            {
                clickedButton.Up();
                // A press followed by a release counts as a click only if the pointer is still on
                // the same button at release; moving off cancels the click, but the button is
                // still released.
                bool okClicked = clickedButton.IsPointOnButton(clickPos);

                if (okClicked)
                {
                    if (clickIndex == -2)
                    {
                        clickIndex = SoundsManager.Instance.GetFolderIndex(SOUND_CLICK);
                    }

                    SoundsPlayer.Instance.PlayFolder(UISourcesStorage.Instance.AudioSourceClick, clickIndex,
                                                     QueueType.NotEnqueueForce);

                    UISourcesStorage.Instance.AudioSourceClick.volume = 1f;
                    UISourcesStorage.Instance.AudioSourceClick.pitch = 1f;

                    clickedButton.Click();

                    //popup will dissapear soon
                    resultType = PopupManager.ClickType.ON_BUTTON;
                    // The button's label becomes the result info given to the callback after the
                    // hide finishes, so callers tell buttons apart by their text.
                    resultInfo = clickedButton.Text;
                    PopupManager.HidePopup(Id);
                }

                clickedButton = null;
            }
            else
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
                    // When buttons are shown, an outside click only notifies the callback and the
                    // popup stays open; when none are shown, the popup closes.
                    if (buttonsCount < 1)
                    {
                        resultType = PopupManager.ClickType.OUT_POPUP;
                        resultInfo = string.Empty;
                        PopupManager.HidePopup(Id);
                    }
                    else
                    {
                        if (Callback != null)
                        {
                            Callback.Invoke(Id, PopupManager.ClickType.OUT_POPUP, string.Empty);
                        }
                    }
                }
            }
        }
        // Presses are ignored while a button is held. Only active buttons are hit-tested, in the
        // order OK, No, Cancel, so where bounds overlap the earlier button wins.
        if (clickedButton == null && Input.GetMouseButtonDown(0))
        {
            clickAfterShow = true;

            if (bOK != null && bOK.gameObject.active && bOK.IsPointOnButton(clickPos))
            {
                clickedButton = bOK;
            }else
            if (bNo != null && bNo.gameObject.active && bNo.IsPointOnButton(clickPos))
            {
                clickedButton = bNo;
            }
            else
            if (bCancel != null && bCancel.gameObject.active && bCancel.IsPointOnButton(clickPos))
            {
                clickedButton = bCancel;
            }

            if (clickedButton != null)
            {
                clickedButton.Down();
            }
        }
    }
    #endregion
}
