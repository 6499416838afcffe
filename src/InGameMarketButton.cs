/*
 * A market button that shows normal, pushed or locked art according to
 * MarketPlace.Instance.CanPress, and opens the market on click. Awake resolves the three sprite
 * indices once. Start registers the button with BoxButtonListener, which then calls Down, Click
 * and Out. Update keeps the locked icon in step with CanPress every frame.
 */
using UnityEngine;

/// <summary>
/// Класс кнопки рынка, реализующий отправку в рынок.
/// </summary>
public class InGameMarketButton : BoxButton
{
    #region InspectorParams
    [SerializeField]
    private MarketUI_Opening marketOpenAnimation;

    private const string ICON_NORMAL = "market";
    private const string ICON_PUSHED = "matket_pushed";
    private const string ICON_LOCKED = "locked";
    private int id_icon_normal, id_icon_pushed, id_icon_locked;
    [SerializeField]
    private exSprite iconSprite;
    [SerializeField]
    private exSprite plateSprite; // cube background
    #endregion

    #region UnityFunctions
    private void Awake()
    { 
        id_icon_normal = iconSprite.atlas.GetIndexByName(ICON_NORMAL);
        id_icon_pushed = iconSprite.atlas.GetIndexByName(ICON_PUSHED);
        id_icon_locked = iconSprite.atlas.GetIndexByName(ICON_LOCKED);
    }

    private void Start()
    {
        BoxButtonListener.GetInstance().AddButton(this, 1);
    }
    #endregion

    #region ClassMethods
    /// <summary>
    /// Установка определенной иконки.
    /// </summary>
    private void SetIcon(int iconID)
    {
        iconSprite.SetSprite(iconSprite.atlas, iconID);
        iconSprite.ForceUpdateMesh(iconSprite.GetComponent<MeshFilter>().sharedMesh);
        // Only the pushed icon enlarges the button to 1.1. The normal and locked icons restore
        // scale 1.
        transform.localScale = iconID == id_icon_pushed ? Vector3.one * 1.1f : Vector3.one;
    }
	#endregion
	
	#region Implementation of IBoxButton
    public override void Down()
    {
        // Down and Out change the icon only when pressing is allowed, so they never replace the
        // locked icon that Update sets.
        if (MarketPlace.Instance.CanPress)
        {
            SetIcon(id_icon_pushed);
        }
    }

    public override void Click()
    {
        // Clicks are ignored while the game is paused.
        if (Time.timeScale <= 0)
        {
            return;
        }

        this.Out();

        // In the level select scene the market opens through LevelPixel and MarketVisualModel, and
        // the MK button hides with a delay.
        if (Application.loadedLevelName == "LevelSelectScene")
        {
            LevelPixel.Instance.Show();
            MarketVisualModel.Instance.Showed = true;

            GameObject.Find("MK").GetComponent<MainMenuMKButton>().HideDelay();

            return;
        }

        PlayObject player = GameInfo.GetInstance().Player;

        // If the Solrizo is in castle.
        if (player is SolrizoStart)
        {
            (player as SolrizoStart).OpenMarket();
            return;
        }
        // Если его закинул енот.
        else if (player is PlayerFall && RevivalTimer321.Instance != null)
        {
            // A fallen player with a revival timer stops the timer, re-shows the pause menu sprite
            // and then goes on to the market opening below. During any other running level the
            // click does nothing.
            RevivalTimer321.Instance.Stop(false);
            if (InGamePauseMenu.GetInstance() != null)
            {
                InGamePauseMenu.GetInstance().transform.GetComponent<exSprite>().enabled = true;
            }

        }
        else if (MainThread.GetInstance().IsLevelPlaying)
        {
            return; 
        }

        // The market opens only if MarketVisualModel allows the change, and RSMain is switched off
        // first.
        if (MarketVisualModel.Instance.CanChangeShowed)
        {
            RSMain.Active = false;
            MarketVisualModel.Instance.Showed = true;
        }
    }

    public override void Out()
    {
        if (MarketPlace.Instance.CanPress)
        {
            SetIcon(id_icon_normal);
        }
    }
    #endregion

    private void Update()
    {
        if (MarketPlace.Instance.CanPress == true)
        {
            if (iconSprite.index == id_icon_locked)
            {
                SetIcon(id_icon_normal);
            }
        }
        else
        {
            if (iconSprite.index != id_icon_locked)
            {
                SetIcon(id_icon_locked);
            }
        }
    }
}
