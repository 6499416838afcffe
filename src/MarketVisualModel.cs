/*
 * Drives a 3D market screen: one animated model (mGermes) carries the category buttons, a back and
 * a restore button, the item columns and the info panels, and this class sequences their
 * animations with page switching. Opening goes through Showed = true, which plays the "in"
 * animation; its "inEnd" event picks the heart page if none is chosen and shows that page's items.
 * Switching category sets Page, which plays "close"; its "itemHide" event swaps the active page
 * and plays "open", whose "itemShow" event displays the new page. canChangeShowed blocks new show
 * or hide requests and category input until an "inEnd" or "outEnd" event arrives. Update routes
 * mouse clicks into these transitions by hit-testing against the points and bounds set up in
 * Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives animation callbacks from its ModelSheme parts through IAnimEventListener: AnimEvent for
/// the named events and AnimCycleEvent for the cycle events registered in Awake.
/// </summary>
public class MarketVisualModel : MonoBehaviour, IAnimEventListener
{
    /// <summary>
    /// Implemented by outside badges registered through AddMarketPlace. UpdateBadges passes each of
    /// them the sum of the three page badge values, but only when its NeedUpdate returns true.
    /// </summary>
    public interface MarketPlaceBadge
    {
        bool NeedUpdate();
        void UpdateBadge(int count);
    }

    /// <summary>
    /// NONE means no page is open. The itemHide handler maps HEART to the upgrades page, HELMET to
    /// the helmets page and GOLD to the gold page.
    /// </summary>
    public enum PageOpened
    {
        NONE,
        HEART,
        HELMET,
        GOLD
    }

    private const string ANIM_NAME_GERMES_OPEN = "open";
    private const string ANIM_NAME_GERMES_CLOSE = "close";
    private const string ANIM_NAME_GERMES_SHOW = "in";
    private const string ANIM_NAME_GERMES_HIDE = "out";

    /// <summary>
    /// Events fired partway through the close and open animations: itemHide clears and swaps the
    /// page content, and itemShow displays it.
    /// </summary>
    private const string ANIM_EVENT_GERMES_ITEM_HIDE = "itemHide";
    private const string ANIM_EVENT_GERMES_ITEM_SHOW = "itemShow";

    private const string ANIM_NAME_CATEGORY_DEACTIVE = "off";
    private const string ANIM_NAME_CATEGORY_ACTIVE = "on";

    private const float ANGULAR_ACCELERATION = 0.01f;
    private const float ANGULAR_DAMPING = 0.97f;
    private const float ANGULAR_EPSILONT = 0.0001f;

    private const string ANIM_NAME_BUTTON_SHOW = "show"; //show, tap, click
    private const string ANIM_NAME_BUTTON_TAP = "tap";
    private const string ANIM_NAME_BUTTON_CLICK = "click";


    [SerializeField]
    private ModelSheme mGermes;
    [SerializeField]
    private ModelSheme mGermesHead;
    [SerializeField]
    private ModelSheme mcHeart;
    [SerializeField]
    private ModelSheme mcHelmet;
    [SerializeField]
    private ModelSheme mcGold;
    [SerializeField]
    private ModelSheme mcBadge;

    private Transform mcHeartTransform = null;
    private float mcHeartCurrentAngle = 0.0f;
    private float mcHeartTargetAngle = 0.0f;
    private float mcHeartAnglularVelocity = 0.0f;

    private Transform mcHelmetTransform = null;
    private float mcHelmetCurrentAngle = 0.0f;
    private float mcHelmetTargetAngle = 0.0f;
    private float mcHelmetAnglularVelocity = 0.0f;

    private Transform mcGoldTransform;
    private float mcGoldCurrentAngle = 0.0f;
    private float mcGoldTargetAngle = 0.0f;
    private float mcGoldAnglularVelocity = 0.0f;

    [SerializeField]
    private ModelSheme mItemShine;
    [SerializeField]
    private ModelSheme mItemBoard;
    [SerializeField]
    private ModelSheme mItemBoardTextRed;
    [SerializeField]
    private ModelSheme mItemBoardTextGreen;
    [SerializeField]
    private Transform marketUI_info_prefab;
    [SerializeField]
    private MarketGUI_GoldPackInfo marketUI_goldPack_info_prefab;
    [SerializeField]
    private Transform super_helmet_prefab;
    [SerializeField]
    private Transform kreds_icon_prefab;

    [SerializeField]
    private EffectItem helmetEffectPrefab;    

    [SerializeField]
    private ModelSheme mButtonBack;
    [SerializeField]
    private ModelSheme mButtonRestore;
    [SerializeField]
    private ModelSheme mButtonHand;

    public ModelSheme BadgeModel
    {
        get { return mcBadge; }
    }

    private static MarketVisualModel instance = null;

    /// <summary>
    /// Searches the scene on first access and caches the result. If no MarketVisualModel exists it
    /// returns null, and the search repeats on each access until one is found.
    /// </summary>
    public static MarketVisualModel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (MarketVisualModel) FindObjectOfType(typeof (MarketVisualModel));
            }
            return instance;
        }
    }

    public ModelSheme PrefabBoard
    {
        get { return mItemBoard; }
    }

    public ModelSheme PrefabShine
    {
        get { return mItemShine; }
    }
    public ModelSheme PrefabTextGreen
    {
        get { return mItemBoardTextGreen; }
    }
    public ModelSheme PrefabTextRed
    {
        get { return mItemBoardTextRed; }
    }
    public ModelSheme ButtonHand
    {
        get { return mButtonHand; }
    }

    /// <summary>
    /// Two scroll column anchors, created in Awake and attached to mGermes, so the scroll lays its
    /// cells out relative to points that move with the model.
    /// </summary>
    private Transform[] pntColumns = new Transform[2];

    public Transform[] Coloumns
    {
        get { return pntColumns; }
    }

    private MarketCell[] itemCells;

    [SerializeField]
    private Font marketFont = null;
    [SerializeField]
    private Material marketFontMaterial = null;

    private MarketUI_ItemInfo itemInfo;
    private MarketGUI_GoldPackInfo goldPackInfo;

    public Font MarketFont
    {
        get { return marketFont; }
    }

    public Material MarketFontMaterial
    {
        get { return marketFontMaterial; }
    }

    /// <summary>
    /// Reads the MarketUI_ItemInfo singleton, not the itemInfo field filled in Initialize.
    /// </summary>
    public MarketUI_ItemInfo ItemInfo
    {
        get { return MarketUI_ItemInfo.Instance; }
    }

    public MarketGUI_GoldPackInfo GoldPackInfo
    {
        get { return goldPackInfo; }
    }

    public Transform SuperHelmetPrefab
    {
        get { return super_helmet_prefab; }
    }

    public EffectItem HelmetEffectPrefab
    {
        get { return helmetEffectPrefab; }
    }

    public Transform Kreds_icon_prefab
    {
        get { return kreds_icon_prefab; }
    }

    [SerializeField]
    private FM2_IconsController iconsUpgrade;
    [SerializeField]
    private FM2_IconsController iconsGold;

    public FM2_IconsController IconsUpgrade
    {
        get { return iconsUpgrade; }
    }

    public FM2_IconsController IconsGold
    {
        get { return iconsGold; }
    }

    [SerializeField]
    private Transform badgeIcon_New;
    [SerializeField]
    private Transform badgeIcon_Bonus25;

    public Transform BadgeIconNewPrefab
    {
        get { return badgeIcon_New; }
    }
    public Transform BadgeIconBonus25Prefab
    {
        get { return badgeIcon_Bonus25; }
    }

    /// <summary>
    /// Starts as GOLD, so the Page = NONE assignment in Start counts as a change and plays the hide
    /// animation. targetPage holds the requested page until the itemHide event commits it.
    /// </summary>
    private PageOpened pageOpened = PageOpened.GOLD;
    private PageOpened targetPage;
    private bool showed;
    /// <summary>
    /// Cleared by each accepted Showed change and set again only by the inEnd and outEnd handlers.
    /// Until then, further show or hide requests and category clicks are ignored.
    /// </summary>
    private bool canChangeShowed = true;
    public PageOpened Page
    {
        get { return pageOpened; }
        set
        {
            // Reassigning the current page does nothing, so no animation restarts.
            if (pageOpened == value)
            {
                return;
            }
            targetPage = value;
            // needHide is true when leaving NONE for a page, and needUnHide when going from a page
            // to NONE; both false means a switch between two pages. Example: HEART to GOLD leaves
            // both false, so close plays, and its itemHide event later swaps to the gold page and
            // plays open.
            bool needHide = pageOpened == PageOpened.NONE && targetPage != PageOpened.NONE;
            bool needUnHide = pageOpened != PageOpened.NONE && targetPage == PageOpened.NONE;
            canChangeItemsRotation = false;
            if (pageOpened != PageOpened.NONE)
            {
                if (!needUnHide && !needHide)
                {
                    mGermes.Play(ANIM_NAME_GERMES_CLOSE);
                }
                else
                {
                    // Going to NONE: play the model's out animation and, a tenth of a second
                    // later, turn the result screen back on.
                    mGermes.Play(ANIM_NAME_GERMES_HIDE);
                    if (gameObject.active)
                    {
                        StartCoroutine(ResultScreenVisibilityWithDelay(0.1f, true));
                    }
                } 
            }
            else
            {
                // From NONE there is no close animation to raise itemHide, so it is called
                // directly. It stores targetPage in pageOpened and picks pageActive, and because
                // needHide is true it does not play open.
                AnimEvent(ANIM_EVENT_GERMES_ITEM_HIDE, null);
            }
            // Each category model plays "on" if it is the target page and "off" otherwise, so at
            // most one is lit; with NONE all three play "off".
            mcHeart.Play(targetPage == PageOpened.HEART ? ANIM_NAME_CATEGORY_ACTIVE : ANIM_NAME_CATEGORY_DEACTIVE);
            mcHelmet.Play(targetPage == PageOpened.HELMET ? ANIM_NAME_CATEGORY_ACTIVE : ANIM_NAME_CATEGORY_DEACTIVE);
            mcGold.Play(targetPage == PageOpened.GOLD ? ANIM_NAME_CATEGORY_ACTIVE : ANIM_NAME_CATEGORY_DEACTIVE);
        }
    }

    /// <summary>
    /// Waits for the delay, then sets RSMain visibility, unless this object was deactivated in the
    /// meantime.
    /// </summary>
    private IEnumerator ResultScreenVisibilityWithDelay(float delay, bool visible)
    {
        yield return new WaitForSeconds(delay);
        if (gameObject != null && gameObject.active)
        {
            RSMain.Active = visible;
        }
    }

    /// <summary>
    /// Refreshes prices on the current page's cells only. UpdateAllPagesPrices forces state updates
    /// on all three pages instead.
    /// </summary>
    public void UpdateActivePage()
    {
        if (pageActive != null)
        {
            foreach (MarketCell cell in pageActive.Cells)
            {
                cell.UpdatePrice();
            }
        }
    }

    public MarketGUI_Page ActivePage
    {
        get { return pageActive; }
    }

    public void UpdateAllPagesPrices()
    {
        if (pageGold != null)
        {
            pageGold.ForceUpdateStates();
        }

        if (pageHelmets != null)
        {
            pageHelmets.ForceUpdateStates();
        }

        if (pageUpgrades != null)
        {
            pageUpgrades.ForceUpdateStates();
        }
    }

    public bool CanChangeShowed
    {
        get { return canChangeShowed; }
    }

    public bool Showed
    {
        get { return showed; }
        set
        {
            // Requests made while a show or hide is still running are dropped, not queued.
            if (!canChangeShowed)
                return;
            showed = value;
            // Recounts the badges first. Before Awake builds the badges, UpdateBadges returns at
            // once.
            UpdateBadges();
            // The main menu toner is enabled and the box button listener disabled while the market
            // is shown, and the other way round on hide.
            if (MainMenuToner.Instane != null) MainMenuToner.Instane.Enabled = showed;
            if (BoxButtonListener.GetInstance() != null) BoxButtonListener.GetInstance().enabled = !showed;
            canChangeShowed = false;
            // Showing moves the model back to startPosition, which Initialize left 20 units
            // higher, and flags the rate check for the next itemShow. The in animation plays at
            // once when no MainThread exists, and after 0.2 s otherwise.
            if (showed)
            {
                selfTransform.position = startPosition;
                needToAskToRateMe = true;
                if (MainThread.GetInstance() == null)
                {
                    mGermes.Play(ANIM_NAME_GERMES_SHOW);
                }
                else if (gameObject.active)
                {
                    StartCoroutine(MarketVisibilityWithDelay(0.2f, true));
                }
            }
            else
            {
                // Hiding plays out only when a page is open. Its outEnd event finishes the hide
                // and allows changes again.
                if (pageOpened != PageOpened.NONE)
                {
                    mGermes.Play(ANIM_NAME_GERMES_HIDE);
                }
            }
        }
    }

    /// <summary>
    /// Delayed show or hide of the model. It is skipped if the model or this object is gone or
    /// inactive by then.
    /// </summary>
    private IEnumerator MarketVisibilityWithDelay(float delay, bool visible)
    {
        yield return new WaitForSeconds(delay);
        if (mGermes != null && gameObject != null && gameObject.active)
        {
            mGermes.Play(visible ? ANIM_NAME_GERMES_SHOW : ANIM_NAME_GERMES_HIDE);
        }
    }

    [SerializeField] private AnimationCurve shineCurve;
    [SerializeField]
    private AnimationCurve progressBarCurve;

    public AnimationCurve ProgressBarCurve
    {
        get { return progressBarCurve; }
    }

    [SerializeField]
    private Material shineMaterial;
    /// <summary>
    /// Static copy of shineMaterial, set in Awake, so the material can be read without an instance.
    /// </summary>
    public static Material ShineMaterial;

    private Transform selfTransform;

    private List<MarketPlaceBadge> mpBadges = new List<MarketPlaceBadge>();

    private Transform buttonHeart;
    private Transform buttonHelmet;
    private Transform buttonGold;

    /// <summary>
    /// Click radius around each category button centre, in world units in the button's plane.
    /// </summary>
    [SerializeField] private float buttonCategoryRadius = 0.11f;

    private Transform buttonRestore;
    [SerializeField]
    private float buttonRestoreRadius = 0.5f;

    /// <summary>
    /// Stays true until an object named Arch has been found, so InitButtonBack keeps retrying the
    /// lookup.
    /// </summary>
    private bool needToFindArch = true;

    /// <summary>
    /// Back-button hit box built by InitButtonBack. Its centre is relative to the back button's
    /// position, and its size is half the full span, which UpdateInput treats as half-extents.
    /// </summary>
    private Bounds buttonBackBounds;
    private Transform buttonBackTransform;
    private Transform buttonBackArchTransform;
    private Bounds buttonBackTransformBounds;
    private Bounds buttonBackArchBounds;


    private Vector3 startPosition;

    public void AddMarketPlace(MarketPlaceBadge mp)
    {
        mpBadges.Add(mp);
    }


    private MarketGUI_Badge badgeHelmets;
    private MarketGUI_Badge badgeUpgrades;
    private MarketGUI_Badge badgeGold;
    private MarketGUI_Badge badgeMarketPlace;

    /// <summary>
    /// Returns early until Awake has created the badges, which covers the Showed = false call at
    /// the top of Awake. Example: helmets 2, upgrades 1 and gold 0 give a total of 3, which goes to
    /// each outside badge that asks for an update and to MarketHandButton.
    /// </summary>
    public void UpdateBadges()
    {
        if (badgeHelmets == null)
        {
            return;
        }
        int heletsValue = pageHelmets.BadgeValue;
        int upgradesValue = pageUpgrades.BadgeValue;
        int goldValue = pageGold.BadgeValue;
        badgeHelmets.SetValue(heletsValue);
        badgeUpgrades.SetValue(upgradesValue);
        badgeGold.SetValue(goldValue);

        int totalValue = heletsValue + upgradesValue + goldValue;

        foreach (MarketPlaceBadge mp in mpBadges)
        {
            if (mp.NeedUpdate())
            {
                mp.UpdateBadge(totalValue);
            }
        }

        MarketHandButton.BadgeChanged(totalValue);

        // The achievement check runs only while the upgrades page is the one displayed.
        if (pageActive == pageUpgrades)
        {
            pageUpgrades.CheckForAchievement();
        }
    }

    private List<GameObject> items;

    [SerializeField]
    private MarketGUI_Scroll scroll;

    private MarketGUI_Page_Helmets pageHelmets;
    private MarketGUI_Page_Upgrade pageUpgrades;
    private MarketGUI_Page_Gold pageGold;
    private MarketGUI_Page pageActive = null;

    [SerializeField]
    private Mesh meshProgressBarChunk;
    [SerializeField]
    private Mesh meshProgressBarChunkDisabled;
    [SerializeField]
    private Mesh meshProgressBarSide;

    public Mesh ProgressBarChunkMesh
    {
        get { return meshProgressBarChunk; }
    }

    public Mesh ProgressBarChunkDisabledMesh
    {
        get {return meshProgressBarChunkDisabled;}
    }

    public Mesh ProgressBarSideMesh
    {
        get { return meshProgressBarSide; }
    }

    private GameObject infoPanelGO;
    private FontDrawer categoryName;

    /// <summary>
    /// Looks up the Arch object by name and caches the back button and Arch transforms and their
    /// mesh bounds. Without Arch it does nothing else, leaving needToFindArch set.
    /// </summary>
    private void PreInitButtonBack()
    {
        GameObject archGO = GameObject.Find("Arch");
        if (archGO == null)
        {
            return;
        }

        // The back button's first named object carries the mesh used for hit testing.
        buttonBackTransform = mButtonBack.GetNamedObjects()[0];

        buttonBackTransformBounds = buttonBackTransform.GetComponent<MeshFilter>().sharedMesh.bounds;

        buttonBackArchTransform = archGO.transform;

        buttonBackArchBounds = buttonBackArchTransform.GetComponent<MeshFilter>().sharedMesh.bounds;
        needToFindArch = false;
    }

    /// <summary>
    /// Builds a box that runs horizontally from the arch mesh's left edge to the back button mesh's
    /// right edge, with the back button mesh's height. It is called on each itemShow, so it uses
    /// the current positions.
    /// </summary>
    private void InitButtonBack()
    {
        if (needToFindArch)
        {
            PreInitButtonBack();
        }

        float btnX = buttonBackTransform.position.x;
        float archX = buttonBackArchTransform.position.x;

        // Example: a button at x 2 with mesh centre 0 and width 1 gives xMax 2.5, and an arch at x
        // -1 with width 2 gives xMin -2. The span is 4.5 wide and centred at 0.25, which is stored
        // as -1.75 relative to the button.
        float xMax = btnX + buttonBackTransformBounds.center.x + buttonBackTransformBounds.size.x*0.5f;
        float xMin = archX + buttonBackArchBounds.center.x - buttonBackArchBounds.size.x*0.5f;

        Vector3 size = new Vector3(xMax - xMin, buttonBackTransformBounds.size.y,buttonBackTransformBounds.size.z);
        Vector3 center = new Vector3((xMax + xMin)*0.5f - btnX, buttonBackTransformBounds.center.y, buttonBackTransformBounds.center.z);

        // Stored at half size because UpdateInput compares distances against size.x and size.y as
        // half-extents. In the example, any click with x between -2 and 2.5 falls inside.
        buttonBackBounds = new Bounds(center, size * 0.5f);
    }


    [SerializeField]
    private Font categoryTextFont;
    [SerializeField]
    private Material categoryTextMaterial;

    public Font CategoryTextFont
    {
        get { return categoryTextFont; }
    }

    public Material CategoryTextMaterial
    {
        get { return categoryTextMaterial; }
    }

    /// <summary>
    /// Order matters here. Showed = false runs while the badges are still null, so UpdateBadges
    /// does nothing, and it also clears canChangeShowed until the first inEnd or outEnd event.
    /// </summary>
    private void Awake()
    {
        selfTransform = transform;
        startPosition = selfTransform.position;
        Showed = false;
        marketOpenTime = 1.0f;
        ShineMaterial = shineMaterial;

        // Attaches the buttons, the category models, the head and, below, the two column anchors
        // to numbered attachment points of mGermes, so they move with its animations.
        mGermes.AddObjectToParent(mButtonBack.transform, 0);
        mGermes.AddObjectToParent(mButtonRestore.transform, 7);
        mGermes.AddObjectToParent(mcHeart.transform, 1);
        mGermes.AddObjectToParent(mcHelmet.transform, 2);
        mGermes.AddObjectToParent(mcGold.transform, 3);
        mGermes.AddObjectToParent(mGermesHead.transform, 4);

        pntColumns[0] = new GameObject("scrollLeft").transform;
        pntColumns[1] = new GameObject("scrollRight").transform;
        mGermes.AddObjectToParent(pntColumns[0], 5);
        mGermes.AddObjectToParent(pntColumns[1], 6);

        // Each category gets its own badge on its first named object, scaled to 0.8. The heart
        // model carries the upgrades badge, matching the HEART-to-upgrades page mapping.
        badgeHelmets = MarketGUI_Badge.CreateBadge(
                mcBadge, CategoryTextFont, CategoryTextMaterial,
                mcHelmet.GetNamedObjects()[0], Vector3.zero);
        badgeUpgrades = MarketGUI_Badge.CreateBadge(
                mcBadge, CategoryTextFont, CategoryTextMaterial,
                mcHeart.GetNamedObjects()[0], Vector3.zero);
        badgeGold = MarketGUI_Badge.CreateBadge(
                mcBadge, CategoryTextFont, CategoryTextMaterial,
                mcGold.GetNamedObjects()[0], Vector3.zero);
        badgeHelmets.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        badgeUpgrades.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        badgeGold.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);

        mcHeartTransform = mcHeart.transform;
        mcHelmetTransform = mcHelmet.transform;
        mcGoldTransform = mcGold.transform;

        // Empty child objects at fixed local offsets mark the centres that UpdateInput uses for
        // the round category hit tests. Because they are children, they follow the category models
        // as those move.
        buttonHeart = new GameObject("heart button center").transform;
        buttonHeart.parent = mcHeart.transform;
        buttonHeart.localPosition = new Vector3(-0.04764117f, -2.929234f, 0f);

        buttonHelmet = new GameObject("helmet button center").transform;
        buttonHelmet.parent = mcHelmet.transform;
        buttonHelmet.localPosition = new Vector3(0.2422666f, -2.588912f, 0f);

        buttonGold = new GameObject("gold button center").transform;
        buttonGold.parent = mcGold.transform;
        buttonGold.localPosition = new Vector3(0.1687958f, -3.044168f, 0f);

        // The restore button's hit centre sits at the restore model's own origin.
        buttonRestore = new GameObject("restore button center").transform;
        buttonRestore.parent = mButtonRestore.transform;

        // First attempt at caching the back button and Arch. InitButtonBack retries if Arch is not
        // in the scene yet.
        PreInitButtonBack();

        // Routes the open and close cycles, the mid-animation itemHide and itemShow events, the
        // head's end event, and the in and out end events back to this object.
        mGermes.AddCycleEvent(ANIM_NAME_GERMES_OPEN, this);
        mGermes.AddCycleEvent(ANIM_NAME_GERMES_CLOSE, this);
        mGermes.AddEvent(ANIM_EVENT_GERMES_ITEM_HIDE, ANIM_NAME_GERMES_CLOSE, this);
        mGermes.AddEvent(ANIM_EVENT_GERMES_ITEM_SHOW, ANIM_NAME_GERMES_OPEN, this);
        mGermesHead.AddEvent("end", "anim", this);
        mGermes.AddEvent("inEnd", ANIM_NAME_GERMES_SHOW, this);
        mGermes.AddEvent("outEnd", ANIM_NAME_GERMES_HIDE, this);

        mButtonRestore.AddCycleEvent(ANIM_NAME_BUTTON_CLICK, this);

        // Initialize runs before SetLayer, so any new objects it creates that sit under this
        // object are also moved to the UI layer.
        Initialize();


        SetLayer();
    }

    /// <summary>
    /// Page = NONE from the initial GOLD plays out and schedules the result screen. pageOpened is
    /// then forced to NONE at once instead of waiting for itemHide, so the market starts with no
    /// page and its columns hidden.
    /// </summary>
    private void Start()
    {
        Page = PageOpened.NONE;
        pageOpened = PageOpened.NONE;
        mGermes.Play(ANIM_NAME_GERMES_HIDE);

        mButtonRestore.Play(ANIM_NAME_BUTTON_SHOW);
        mButtonBack.Play(ANIM_NAME_BUTTON_SHOW);
        mGermesHead.Play();

        HideColumns();
        // The restore button starts scaled to zero.
        mButtonRestore.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Same clean-up as the itemHide handler, without sound or page change, applied to all three
    /// pages.
    /// </summary>
    private void HideColumns()
    {
        pageHelmets.Show(false);
        pageUpgrades.Show(false);
        pageGold.Show(false);
        infoPanelGO.SetActiveRecursively(false);
        goldPackInfo.gameObject.SetActiveRecursively(false);
        categoryName.Text = string.Empty;
        scroll.enabled = false;
    }

    [SerializeField]
    private AnimationCurve openCurve;
    private float marketOpenTime = 1.0f;

    /// <summary>
    /// Creates a new body next to mGermes, at go's position shifted up by bobYoffset. It can move
    /// only in x and y and rotate only about z, and a FixedJoint welds it to go's rigidbody.
    /// </summary>
    private void AddRigidBody(GameObject go, float bobYoffset)
    {
        GameObject go1 = new GameObject();
        go1.transform.parent = mGermes.transform.parent;
        go1.transform.position = go.transform.position + new Vector3(0, bobYoffset, 0);
        Rigidbody rb = go1.AddComponent<Rigidbody>();
        rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        rb.mass = 1.0f;
        rb.drag = 0.1f;

        FixedJoint fj = go1.AddComponent<FixedJoint>();
        fj.connectedBody = go.rigidbody;

    }

    /// <summary>
    /// Any event from the head model flips the head horizontally by negating its x scale. It also
    /// sets local x to 0.9 when mirrored and back to 0 otherwise, so the head's facing alternates
    /// on each such event.
    /// </summary>
    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
        if (mdScheme == mGermesHead)
        {
            Transform pnt = mGermesHead.transform;
            Vector3 vScale = pnt.localScale;
            vScale.x = -vScale.x;
            pnt.localScale = vScale;
            pnt.localPosition = new Vector3(vScale.x < 0 ? 0.9f : 0, 0, 0);
            return;
        }

        switch (eventName)
        {
            // Raised midway through close, or called directly by the Page setter and the outEnd
            // handler. It clears the current page's content, then commits targetPage.
            case ANIM_EVENT_GERMES_ITEM_HIDE:
                pageActive.Show(false);
                infoPanelGO.SetActiveRecursively(false);
                goldPackInfo.gameObject.SetActiveRecursively(false);
                categoryName.Text = string.Empty;
                scroll.enabled = false;
                // The very first hide or show, during startup, makes no sound. After that a sound
                // plays only outside active gameplay or while the player is a SolrizoStart.
                if (firstSound)
                {
                    firstSound = false;
                } else if ((MainThread.GetInstance() == null || !MainThread.GetInstance().IsLevelPlaying || GameInfo.GetInstance() != null && GameInfo.GetInstance().Player is SolrizoStart))
                {                    
                    MarketGUI_Sounds.Instance.Close();
                }
                // Computed before pageOpened is overwritten, as in the Page setter, so only a
                // page-to-page switch plays open, which later raises itemShow. Example: going from
                // HELMET to HEART sets pageActive to pageUpgrades and plays open.
                bool needHide = pageOpened == PageOpened.NONE && targetPage != PageOpened.NONE;
                bool needUnHide = pageOpened != PageOpened.NONE && targetPage == PageOpened.NONE;
                pageOpened = targetPage;
                // For NONE, pageActive keeps the last page, so later calls on it still have an
                // object.
                if (pageOpened != PageOpened.NONE)
                {
                    switch (pageOpened)
                    {
                        case PageOpened.HEART:
                            pageActive = pageUpgrades;
                            break;
                        case PageOpened.HELMET:
                            pageActive = pageHelmets;
                            break;
                        case PageOpened.GOLD:
                            pageActive = pageGold;
                            break;
                    }
                    if (!needUnHide && !needHide)
                    {
                        mGermes.Play(ANIM_NAME_GERMES_OPEN);
                        
                    }
    
                }
                break;

            // Raised midway through open, or called directly by inEnd. It shows the chosen page's
            // cells, the info panel, the gold pack panel (gold page only) and the category label.
            case ANIM_EVENT_GERMES_ITEM_SHOW:
                if (Page == PageOpened.GOLD)
                {
                    goldPackInfo.gameObject.SetActiveRecursively(true);
                }
                infoPanelGO.SetActiveRecursively(true);
                pageActive.Show(true);
                // Label text is picked per page: gold, heart, then helmet.
                categoryName.Text = Page == PageOpened.GOLD ? "金币" : Page == PageOpened.HEART ? "道具" : "头盔";
                // The back button hit box is rebuilt each time a page is shown.
                InitButtonBack();
                if (firstSound)
                {

                    firstSound = false;
                } else if ((MainThread.GetInstance() == null || !MainThread.GetInstance().IsLevelPlaying || GameInfo.GetInstance() != null && GameInfo.GetInstance().Player is SolrizoStart))
                {
                    MarketGUI_Sounds.Instance.Open();
                }
                scroll.enabled = true;

                // Places each category's MarketItemAnimation weight 3 units below its model and
                // reinitialises it.
                MarketItemAnimation anim = null;
                anim = mcHeart.gameObject.GetComponent<MarketItemAnimation>();
                anim.weight.position = mcHeartTransform.position + new Vector3(0, -3);
                anim.Init();
                anim = mcHelmet.gameObject.GetComponent<MarketItemAnimation>();
                anim.weight.position = mcHelmetTransform.position + new Vector3(0, -3);
                anim.Init();
                anim = mcGold.gameObject.GetComponent<MarketItemAnimation>();
                anim.weight.position = mcGoldTransform.position + new Vector3(0, -3);
                anim.Init();

                // Only on the first itemShow after Showed = true, and only if something was bought
                // on any page, needToAskToRateMeTime is set to 20.
                if (needToAskToRateMe && CheckToBoughtItems())
                {
                    needToAskToRateMeTime = 20;
                }
                needToAskToRateMe = false;

                break;
            // End of the in animation. It falls back to the heart page when none is chosen;
            // through the Page setter this sets pageActive without playing open. It then shows the
            // page directly and unlocks Showed changes.
            case "inEnd":
                if (Page == PageOpened.NONE)
                    Page = PageOpened.HEART;
                AnimCycleEvent(ANIM_NAME_GERMES_OPEN, null);
                AnimEvent(ANIM_EVENT_GERMES_ITEM_SHOW, null);
                canChangeShowed = true;
                mButtonBack.Play(ANIM_NAME_BUTTON_SHOW);
                MarketHandButton.MarketOpened();
                break;

            // End of the out animation. itemHide runs before the close handler, so when targetPage
            // is NONE, pageOpened is already NONE and the Showed = false inside that handler does
            // not replay out. canChangeShowed is set last, so that Showed = false is dropped when
            // a hide started through Showed is still in progress.
            case "outEnd":
                mButtonBack.Play(ANIM_NAME_BUTTON_CLICK);
                AnimEvent(ANIM_EVENT_GERMES_ITEM_HIDE, null);
                AnimCycleEvent(ANIM_NAME_GERMES_CLOSE, null);
                canChangeShowed = true;
                break;
        }
    }

    private bool firstSound = true;
    private int needToAskToRateMeTime = -1;

    /// <summary>
    /// Checks upgrades, then helmets, then gold, stopping at the first page with a purchase.
    /// </summary>
    private bool CheckToBoughtItems()
    {
        if (pageUpgrades.CheckToBoughtAnythingAtPage())
            return true;

        if (pageHelmets.CheckToBoughtAnythingAtPage())
            return true;

        if (pageGold.CheckToBoughtAnythingAtPage())
            return true;

        return false;
    }


    /// <summary>
    /// Called by the registered cycle events, and directly by the inEnd and outEnd handlers with a
    /// null scheme.
    /// </summary>
    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
        switch (animName)
        {
            case ANIM_NAME_GERMES_OPEN:
                break;

            case ANIM_NAME_GERMES_CLOSE:                
                // Marks the market closed and tells a SolrizoStart player. GameInfo.GetInstance()
                // is used without a null check, so an instance must exist here.
                Showed = false;

                PlayObject myPlayer = GameInfo.GetInstance().Player;

                if (myPlayer is SolrizoStart)
                {
                    (myPlayer as SolrizoStart).CloseMarket();
                }

                // If a revival is pending, the pause menu sprite is turned off and the revival
                // countdown is started.
                if (RevivalTimer321.Instance && InGamePauseMenu.GetInstance() != null && RevivalTimer321.Instance.IsResurrect())
                {
                    InGamePauseMenu.GetInstance().transform.GetComponent<exSprite>().enabled = false;
                    Debug.Log("MarketVisualModel.AnimCycleEvent() true");
                    RevivalTimer321.Instance.Play();
                }
                break;

            // Each click cycle of the restore button is followed by its tap animation.
            case ANIM_NAME_BUTTON_CLICK:
                mButtonRestore.Play(ANIM_NAME_BUTTON_TAP);
                break;
            default:
                break;
        }
    }

    [SerializeField] private AnimationCurve marketPlacePulseCurve;

    public AnimationCurve MarketPlacePulseCurve
    {
        get { return marketPlacePulseCurve; }
    }

    [SerializeField] private float marketPlacePulseLength = 0.75f;
    [SerializeField] private float marketPlacePulsePause = 3.0f;

    public float MarketPlacePulseLength
    {
        get { return marketPlacePulseLength; }
    }

    public float MarketPlacePulsePause
    {
        get { return marketPlacePulsePause; }
    }

    [SerializeField] private Camera CameraUI;

    /// <summary>
    /// Creates the category label: a FontDrawer under named object 9 of mGermes, placed 2.5 units
    /// toward -z, drawn in categoryTextFont at 0.02 scale in red, without shadows, starting empty.
    /// </summary>
    private void MakeMarketFontText()
    {
        Transform pntNewText = new GameObject("Category Text").transform;
        pntNewText.parent = mGermes.GetNamedObjects()[9];
        pntNewText.localPosition = new Vector3(0, 0, -2.5f);
        categoryName = pntNewText.gameObject.AddComponent<FontDrawer>();
        categoryName.Font = categoryTextFont;
        categoryName.Scale = new Vector2(0.02f, 0.02f);
        categoryName.Color = new Color32((byte)255, (byte)30, (byte)30, (byte)255);
        categoryName.renderer.sharedMaterial = categoryTextMaterial;
        categoryName.renderer.castShadows = false;
        categoryName.renderer.receiveShadows = false;
        categoryName.Text = string.Empty;
    }


    /// <summary>
    /// Builds the info panel and the gold pack panel under named object 8 of mGermes, the category
    /// label, a two-column scroll layout and the three page objects, with gold as the first active
    /// page.
    /// </summary>
    private void Initialize()
    {
        mGermes.Play(ANIM_NAME_GERMES_SHOW);
        Transform marketUI_info_go = (Transform)GameObject.Instantiate(marketUI_info_prefab);
        marketUI_info_go.parent = mGermes.GetNamedObjects()[8];
        marketUI_info_go.localPosition = new Vector3(0.05f, -0.3940237f, -7.091372f);
        marketUI_info_go.localScale = Vector3.one;
        infoPanelGO = marketUI_info_go.gameObject;
        itemInfo = marketUI_info_go.GetComponent<MarketUI_ItemInfo>();

        goldPackInfo = (MarketGUI_GoldPackInfo)GameObject.Instantiate(marketUI_goldPack_info_prefab);
        Transform marketUI_goldPack_info_go = goldPackInfo.transform;
        marketUI_goldPack_info_go.parent = mGermes.GetNamedObjects()[8];
        marketUI_goldPack_info_go.localPosition = new Vector3(0.05f, -0.7991992f, -7.091372f);
        marketUI_goldPack_info_go.localScale = Vector3.one;

        MakeMarketFontText();
        scroll.SetCellSize(3.15f, 4.0f, 4.0f, 3.598709f);
        scroll.SetColoumns(2);
        scroll.SetTransforms(pntColumns);
        pageHelmets = new MarketGUI_Page_Helmets();
        pageUpgrades = new MarketGUI_Page_Upgrade();
        pageGold = new MarketGUI_Page_Gold();
        pageActive = pageGold;

        // The object is placed at startPosition while the first scroll cell position is read from
        // the upgrades page's first item, then lifted 20 units; Showed = true moves it back.
        selfTransform.position = startPosition;

        scroll.SetFirstCellPosition(pageUpgrades.Items[0].transform.position - new Vector3(0, 0.5f, 0));

        selfTransform.position = new Vector3(startPosition.x, startPosition.y + 20, startPosition.z);

        // Every item on the three pages gets scrollItemsShader.
        MaterialChanger.SetShader(pageHelmets.Items, scrollItemsShader);
        MaterialChanger.SetShader(pageUpgrades.Items, scrollItemsShader);
        MaterialChanger.SetShader(pageGold.Items, scrollItemsShader);
    }

    [SerializeField]
    private Shader scrollItemsShader;
    [SerializeField]
    private Shader scrollItemsShaderAdd;

    public Shader ScrollItemsShaderAdd
    {
        get { return scrollItemsShaderAdd; }
    }

    /// <summary>
    /// Includes inactive children, so objects that are disabled now already sit on the
    /// UI_Components layer when they are enabled later.
    /// </summary>
    private void SetLayer()
    {
        Transform[] all = GetComponentsInChildren<Transform>(true);
        foreach (Transform t in all)
        {
            t.gameObject.layer = LayerMask.NameToLayer("UI_Components");
        }
    }

    /// <summary>
    /// Opens the gold page with the category sound, just as a click on the gold button does.
    /// </summary>
    public void gotoShop()
    {
        Page = PageOpened.GOLD;
        MarketGUI_Sounds.Instance.SelectCategory();
    }

    private bool canChangeItemsRotation;
    private ResultScreenState rss;
    private bool isHide;
    private bool needToAskToRateMe;

    /// <summary>
    /// Nothing happens while the game is paused (timeScale 0) or SDKIsOn is set, and multi-touch is
    /// ignored.
    /// </summary>
    private void UpdateInput()
    {
		if(Time.timeScale==0f) {
			return;
		}
        if(MainmenuMethods.instance.SDKIsOn)
            return;
        if (Input.touchCount < 2)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The click is converted to world space by the UI camera. Each target's z is
                // copied onto it, so distances are measured in that button's plane.
                Vector3 buttonPosition = CameraUI.ScreenToWorldPoint(Input.mousePosition);
                Vector3 transPos;
                transPos = buttonRestore.position;
                buttonPosition.z = transPos.z;
                // A click on the restore button is consumed here and goes no further.
                if (Vector3.Distance(buttonPosition, transPos) <= buttonRestoreRadius)
                {
                    return;
                }

                // Category and back clicks are ignored while a show or hide is running. Categories
                // are tested gold, heart, then helmet, and the first one in range wins: for
                // example, a click 0.05 from the gold centre with radius 0.11 selects GOLD.
                if (canChangeShowed)
                {
                    transPos = buttonGold.position;
                    buttonPosition.z = transPos.z;
                    if (Vector3.Distance(buttonPosition, transPos) <= buttonCategoryRadius)
                    {
                        Page = PageOpened.GOLD;
                        MarketGUI_Sounds.Instance.SelectCategory();
                        return;
                    }

                    transPos = buttonHeart.position;
                    buttonPosition.z = transPos.z;
                    if (Vector3.Distance(buttonPosition, transPos) <= buttonCategoryRadius)
                    {
                        Page = PageOpened.HEART;
                        MarketGUI_Sounds.Instance.SelectCategory();
                        return;
                    }

                    transPos = buttonHelmet.position;
                    buttonPosition.z = transPos.z;
                    if (Vector3.Distance(buttonPosition, transPos) <= buttonCategoryRadius)
                    {
                        Page = PageOpened.HELMET;
                        MarketGUI_Sounds.Instance.SelectCategory();
                        return;
                    }

                    // The back button is skipped until its transform has been cached from the Arch
                    // lookup. Its box comes from InitButtonBack.
                    if (buttonBackTransform != null)
                    {
                        transPos = buttonBackTransform.position + buttonBackBounds.center;
                        if (Mathf.Abs(buttonPosition.x - transPos.x) <= buttonBackBounds.size.x)
                        {
                            if (Mathf.Abs(buttonPosition.y - transPos.y) <= buttonBackBounds.size.y)
                            {
                                mButtonBack.Play(ANIM_NAME_BUTTON_TAP);
                                // Page = NONE plays out, and the outEnd event then completes the
                                // hide.
                                Page = PageOpened.NONE;
                                MarketGUI_Sounds.Instance.SelectItem();
                        

                        
                                // In the level select scene, the level pixel is hidden and the MK
                                // button shown again after a delay. Elsewhere the MK button
                                // reappears only when a MainThread exists and no level is playing.
                                if (Application.loadedLevelName.Equals("LevelSelectScene"))
                                {
                                    LevelPixel.Instance.Hide();
                                       GameObject.Find("MK").GetComponent<MainMenuMKButton>().ShowDelay();
                                }
                                else
                                {
                                    if (MainThread.GetInstance() != null && !MainThread.GetInstance().IsLevelPlaying)
                                    {
                                        GameObject.Find("MK").GetComponent<MainMenuMKButton>().ShowDelay();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// pageActive.Update runs only while the market is shown, but input is read even when it is
    /// hidden.
    /// </summary>
    private void Update()
    {
        // The player is read only when a MainThread exists.
        PlayObject myPlayer = MainThread.GetInstance() != null ? GameInfo.GetInstance().Player : null;

        // Page updates and input run only outside active gameplay, or while the player is a
        // SolrizoStart or a PlayerFall.
        if (MainThread.GetInstance() == null || (!MainThread.GetInstance().IsLevelPlaying || myPlayer is SolrizoStart || myPlayer is PlayerFall))
        {
            if (showed)
            {
                pageActive.Update();
            }
            UpdateInput();
        }
    }

    private static Dictionary<string,int> ht;
    private static Dictionary<string, int> hu;
   }
