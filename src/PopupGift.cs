/*
 * Gift popup that shows an object with an optional caption below the message and ignores input
 * until the delay has counted down after Show. After that, an outside click closes it with
 * OUT_POPUP, and an inside click is reported to the callback as IN_POPUP.
 */
using UnityEngine;

public class PopupGift : Popup
{
    [SerializeField] private float delay = 1.0f;
    [SerializeField] private Transform rays = null;

    /// <summary>
    /// Reset to delay by Show; Process lowers it by Time.fixedDeltaTime on each call, and clicks
    /// are handled only once it reaches 0 or below.
    /// </summary>
    private float currentDelay = 0;

    private bool clickAfterShow = false;

    #region Show/Hide override
    public override bool Show()
    {
        if (base.Show())
        {
            currentDelay = delay;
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

        currentDelay -= Time.fixedDeltaTime ;

        if (currentDelay <= 0)
        {
            Vector3 clickPos = uiCamera.ScreenToWorldPoint(Input.mousePosition);

            // The press must also happen after the delay, because clickAfterShow is only set
            // inside this block.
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
                    PopupManager.HidePopup(Id);
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                clickAfterShow = true;
            }
        }
    }
    #endregion

    /// <summary>
    /// Puts the gift under the text parent, 0.3 units below centre plus giftOffset, and moves rays
    /// under the gift just behind it. The caption is placed 1.3 units below the gift in the gift's
    /// local space. The existing message is re-anchored to its upper centre, so SetText must have
    /// run first and rays must be assigned.
    /// </summary>
    public void SetGift(string text, GameObject gift, Vector3 textOffset, Vector3 giftOffset, float textScale, TextAnchor textAnchor)
    {
        if (gift == null)
        {
            Debug.LogWarning("PopupGift: gift is NULL");
            return;
        }

        gift.layer = gameObject.layer;
        gift.transform.parent = textParent;

        gift.transform.localPosition = new Vector3(0f, -0.3f, -0.1f) + giftOffset;

        rays.parent = gift.transform;
        rays.localPosition = new Vector3(0, 0, 0.05f);
        rays.localScale = Vector3.one;

        textMessage.Anchor = TextAnchor.UpperCenter;

        // No caption object is created for null or empty text.
        if (!string.IsNullOrEmpty(text))
        {
            TextRenderer tr =
                prefabTextGen.CreateTextRenderer(text, textColor, Vector3.zero, Vector3.zero, Vector3.one,
                                                 TextAlignmentEx.Center, textAnchor).GetComponent<TextRenderer>();

            tr.gameObject.layer = gameObject.layer;
            tr.transform.parent = gift.transform;
            tr.transform.localPosition = new Vector3(0f, -1.3f, -0.1f) + textOffset;
            tr.transform.localScale = new Vector3(textScale, textScale, 1f);
        }
    }
}
