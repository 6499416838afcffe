/*
 * Flies a coin icon from a screen point to the bag, shrinking it on the way, and adds one special
 * coin when it lands. GoTo starts a flight unless one is already under way or the bag has disabled
 * it. Update moves the icon, and on arrival it hides the sprites and calls BonusSpecial.AddBonus.
 */
using UnityEngine;

public class BonusSpecialUI : MonoBehaviour
{
    [SerializeField]
    private Camera cameraUI;
    [SerializeField]
    private Transform bagTransform;
    /// <summary>
    /// Read once in Start from the bag transform and used as the end point of every flight.
    /// </summary>
    private Vector3 bagPosition;
    private Vector3 fromPosition;

    private Vector3 minScale;

    private exSprite[] sprites;

    public bool Showed { get; private set;}

    private bool disabled;

    private Transform selfTransform;
    private Transform SelfTransform
    {
        get
        {
            if (!selfTransform)
            {
                selfTransform = transform;
            }
            return selfTransform;
        }
    }

    public void Disable()
    {
        disabled = true;
    }

    public void Enable()
    {
        disabled = false;
    }

    public static BonusSpecialUI Instance { get;  private set; }

    public void GoTo(Vector3 fromViewport)
    {
        // A call made during a flight or while disabled is dropped, so that coin is not counted.
        if (Showed || disabled) return ;

        Showed = true;
        fromPosition = cameraUI.ViewportToWorldPoint(fromViewport);
        // Taking the bag's depth keeps the flight in one plane, so the exact arrival test can
        // succeed.
        fromPosition.z = bagPosition.z;

        SelfTransform.position = fromPosition;
        SelfTransform.localScale = Vector3.one;

        SetVisible(true);
    }

    private void Hide()
    {
        Showed = false;
        SetVisible(false);
    }

    private void SetVisible(bool visible)
    {
        foreach (var sprite in sprites)
        {
            sprite.enabled = visible; 
        }
    }

    private void Start()
    {
        Instance = this;
        sprites = GetComponentsInChildren<exSprite>();

        bagPosition = bagTransform.position;
        minScale = new Vector3(0.5f, 0.5f, 1);

        Hide();
    }

    private void Update()
    {
        if (!Showed) return;

        const float SPEED = 20f;

        SelfTransform.position = Vector3.MoveTowards(SelfTransform.position, bagPosition, Time.deltaTime * SPEED);
        SelfTransform.localScale = Vector3.MoveTowards(SelfTransform.localScale, minScale, Time.deltaTime * SPEED);

        // MoveTowards returns the target once it is within one step of it, so exact equality is
        // reached.
        if (SelfTransform.position == bagPosition)
        {
            Hide();
            BonusSpecial.AddBonus();
        }
    }
}
