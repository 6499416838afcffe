/*
 * Drives the market button, the count badge attached to it, and a hand animation anchored to it.
 * Awake builds the badge under the first child sprite, registers the button with MarketVisualModel
 * as a badge holder, and instantiates the hand from a model scheme as a child. Awake also hooks
 * the hand's start and end events, which raise the button 1 unit toward lower z during the
 * animation and put it back afterwards. Show plays the hand if the show-more panel is open and
 * refreshes the badges. Click opens MarketPlace, and Update closes it again once
 * MarketVisualModel.Showed turns false.
 */
using UnityEngine;

public class MainMenuMarketButton : BoxButton, MarketVisualModel.MarketPlaceBadge, IMainMenuButton
{
    #region DATA
    private const string PUSHED = "matket_pushed";
    private const string NORMAL = "market";

    #endregion

    [SerializeField]
    private MarketUI_Opening opening;
    [SerializeField]
    private ModelSheme mdButtonHand;
    /// <summary>
    /// Created in Awake from the mdButtonHand scheme and parented to this button.
    /// </summary>
    private MarketHandButton buttonHand;

    private exSprite sprite;

    private Transform selfTransform;

    /// <summary>
    /// True between the hand animation's start and end events, and cleared in Show.
    /// </summary>
    private bool antiInterpolatorForMarketHand = false;
    
    public void Show()
    {
        BoxButtonListener.GetInstance().AddButton(this, BoxButtonListener.BoxButtonPriority.MainMenuCommonButton);
        if (MainMenuShowMoreButton.OpenedStatic)
        {
            MarketHandButton.PlayActiveHand(false, 4);
        }
        antiInterpolatorForMarketHand = false;

        MarketVisualModel.Instance.UpdateBadges();
    }

    public void Hide()
    {
        BoxButtonListener.GetInstance().RemoveButton(this);
    }

    /// <summary>
    /// Cached first-child sprite. SetScale looks it up itself if it is called before Awake has
    /// filled it.
    /// </summary>
    exSprite child0;
    public void SetScale(float scale)
    {
        if (child0 == null)
        {
            child0 = transform.GetChild(0).GetComponent<exSprite>();
        }

        scale *= 0.9f;
        var scal = new Vector2(scale, scale);
        this.GetComponent<exSprite>().scale = scal;
        child0.scale = scal * 1.25f;
        foreach (exSprite spr in this.transform.GetComponentsInChildren<exSprite>())
        {
            spr.ForceUpdateMesh(spr.transform.GetComponent<MeshFilter>().sharedMesh);
        }
        this.offset_x = (this.width = child0.width * scale * 2) / -2f;
        this.offset_y = (this.height = child0.height * scale * 1.25f) / -2f;
    }

    MarketGUI_Badge badge;
    [SerializeField]
    private Material badgeMaterial;
    [SerializeField]
    private Material badgeFontMaterial;
    public void SetBadgeValue(float f)
    {
        // The input is inverted, so f = 1 gives scale 0.6 at the position used in Awake, f = 0
        // gives 0.8 at the second position, and f = 0.5 gives 0.7. Only x and y move; z stays
        // fixed.
        f = 1 - f;
        Transform t = badge.transform;

        t.localScale = Vector3.Lerp(new Vector3(0.6f, 0.6f, 1f), new Vector3(0.8f, 0.8f, 1f), f);
        t.localPosition = Vector3.Lerp(new Vector3(0.5028896f, 0.5188549f, -0.6334499f), new Vector3(0.5904436f, 0.6122465f, -0.6334499f), f);
    }
    
    #region ButtonEvents

    public override void Down()
    {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(PUSHED), false);
        sprite.ForceUpdateMesh(this.GetComponent<MeshFilter>().sharedMesh);

        this.transform.localScale = Vector3.one * 1.1f * 1.1f;
    }

    public override void Click()
    {
        Out();

        // The whole market hierarchy is activated before Show. The visual-model flag is then set,
        // and Update watches it to know when to close the market.
        MarketPlace.Instance.gameObject.SetActiveRecursively(true);
        MarketPlace.Instance.Show(-1);
        MarketVisualModel.Instance.Showed = true;
    }

    private void Update()
    {
        // Polled every frame, so clearing MarketVisualModel.Showed anywhere closes an open market
        // on the next Update.
        if (!MarketVisualModel.Instance.Showed && MarketPlace.Instance.IsShowed)
        {
            MarketPlace.Instance.Hide();
        }
    }

    public override void Out()
    {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL), false);
        sprite.ForceUpdateMesh(this.GetComponent<MeshFilter>().sharedMesh);

        this.transform.localScale = Vector3.one;
    }
    #endregion

    #region BADGE
    /// <summary>
    /// Recursively puts the badge and all its descendants on the given layer. Every renderer gets
    /// badgeMaterial except those already using badgeFontMaterial, so the count text keeps its font
    /// material.
    /// </summary>
    private void SetLayerToBadge(Transform root, int layer)
    {
        root.gameObject.layer = layer;
        Renderer rend = root.renderer;
        if (rend != null && rend.sharedMaterial != badgeFontMaterial)
        {
            rend.sharedMaterial = badgeMaterial;
        }

        foreach (Transform child in root)
        {
            SetLayerToBadge(child, layer);
        }
    }

    /// <summary>
    /// Always reports that the badge should be updated.
    /// </summary>
    public bool NeedUpdate()
    {
        return true;
    }

    public void UpdateBadge(int count)
    {
        badge.SetValue(count);
    }
    #endregion

    #region UNITY
    private void Awake()
    {
        sprite = this.transform.GetComponent<exSprite>();
        child0 = transform.GetChild(0).GetComponent<exSprite>();

        // The start position and the 0.6 scale set below match SetBadgeValue(1).
        badge = MarketGUI_Badge.CreateBadge(
            MarketVisualModel.Instance.BadgeModel,
            MarketVisualModel.Instance.CategoryTextFont,
            badgeFontMaterial,
            child0.transform,
            new Vector3(0.5028896f, 0.5188549f, -0.6334499f));

        badge.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
        this.SetLayerToBadge(
            badge.transform,
            LayerMask.NameToLayer("UI_Components"));
        
        MarketVisualModel.Instance.AddMarketPlace(this);

        // Instantiate returns an Object, so it is cast to GameObject before the component is
        // fetched.
        buttonHand = ((GameObject)Instantiate(mdButtonHand.gameObject)).GetComponent<MarketHandButton>();
        buttonHand.Initialize();
        buttonHand.transform.parent = transform;
        buttonHand.transform.localPosition = new Vector3(
            -0.05f,
            0.0f,
            0.5f);
        // The hand starts stopped; Show or MainMenuShowMoreButton starts it.
        buttonHand.StopHand();
        buttonHand.OnAnimationStart += OnHandAnimationStart;
        buttonHand.OnAnimationEnd += OnHandAnimationEnd;

        // Caches the transform and records the resting z as a fallback before any animation event.
        stokeZsprite = (selfTransform = transform).localPosition.z;
    }

    float stokeZsprite = 0;
    private void OnHandAnimationStart()
    {
        // The z is re-read at each start so the end event restores the value from that moment.
        stokeZsprite = transform.localPosition.z;
        transform.localPosition = new Vector3(
                transform.localPosition.x, 
                transform.localPosition.y, 
                stokeZsprite - 1);
        antiInterpolatorForMarketHand = true;
    }

    private void OnHandAnimationEnd()
    {
        transform.localPosition = new Vector3(
                transform.localPosition.x,
                transform.localPosition.y,
                stokeZsprite);
        antiInterpolatorForMarketHand = false;
    }

    /// <summary>
    /// While the hand animation flag is set, this pins z one unit below the stored value.
    /// </summary>
    private void Upate()
    {
        if (antiInterpolatorForMarketHand)
        {
            selfTransform.localPosition = new Vector3(
                selfTransform.localPosition.x,
                selfTransform.localPosition.y,
                stokeZsprite - 1);
        }
    }
    #endregion
}
