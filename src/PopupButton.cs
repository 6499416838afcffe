/*
 * Button inside a popup that hit-tests world points against a rectangle and uses a spring
 * animation to grow to 1.2x when pressed and return to 1x when released. It copies its label into
 * an optional child text named "shadow". Down and Up only change the visual state; Click is
 * virtual and empty here.
 */
using UnityEngine;

public class PopupButton : MonoBehaviour
{
    [SerializeField] protected string TextOnButton = "Button";
    [SerializeField] protected Vector2 boundSize = Vector2.one * 0.1f;
    [SerializeField] protected Vector2 boundOffset = Vector2.zero;
    [SerializeField] protected FontDrawer text = null;
    protected FontDrawer textShadow = null;
    #region Manage button state
    /// <summary>
    /// 0 means released and 1 means pressed; Down and Up ignore a call that would repeat the
    /// current state.
    /// </summary>
    protected int state = 0;//0 - released
    public virtual void Down()
    {
        if (state == 1)
        {
            return;
        }

        state = 1;

        targetScale = 1.2f;
    }
    public virtual void Up()
    {
        if (state == 0)
        {
            return;
        }

        state = 0;

        targetScale = 1.0f;
    }
    public virtual void Click()
    {
    }
    #endregion
    /// <summary>
    /// Reads from the main text only; writes go to both the main text and the shadow so the two
    /// stay identical.
    /// </summary>
    public string Text
    {
        get
        {
            if (text)
            {
                return text.Text;
            }

            return string.Empty;
        }
        set
        {
            if (text)
            {
                text.Text = value;
            }

            if (textShadow)
            {
                textShadow.Text = value;
            }
            else
            {
                Debug.Log("shadow is NULL");
            }
        }
    }

    /// <summary>
    /// The "shadow" child is found before the initial label is applied, so the Text setter can
    /// update it as well.
    /// </summary>
    private void Awake()
    {
        if (text)
        {
            Transform shadow = text.transform.FindChild("shadow");
            if (shadow)
            {
                textShadow = shadow.GetComponent<FontDrawer>();
            }
            else
            {
                Debug.Log("shadow is NULL");
            }
        }
        Text = TextOnButton;
    }

    /// <summary>
    /// Same half-extent rectangle test as Popup.PointInPopup, on x and y only.
    /// </summary>
    public bool IsPointOnButton(Vector3 pointInWorld)
    {
        Vector3 pos = transform.position + new Vector3(boundOffset.x, boundOffset.y);
        Vector3 size = new Vector3(Mathf.Abs(boundSize.x), Mathf.Abs(boundSize.y));
        return pointInWorld.x >= (pos.x - size.x) && pointInWorld.x <= (pos.x + size.x) &&
               pointInWorld.y >= (pos.y - size.y) && pointInWorld.y <= (pos.y + size.y);
    }

    #region Animation
    private float targetScale = 1.0f;
    private float currentScale = 1.0f;
    private float scaleVelocity = 0;
    #endregion
    private void Update()
    {
        // Same damped spring as Popup, but it keeps 85% of the velocity each frame, so it
        // oscillates more before settling.
        scaleVelocity += ((targetScale - currentScale) * 0.1f);
        scaleVelocity *= 0.85f;
        currentScale += scaleVelocity;
        transform.localScale = new Vector3(currentScale, currentScale, 1.0f);
    }
}
