/*
 * Drives a task icon built from one exSprite for the icon and child exSprites for difficulty
 * stars. Awake caches the icon and, for N children, the sprites named Star1 through StarN. SetIcon
 * maps an IconType to an atlas sprite name. SetStarsByDifficult chooses between showing a count of
 * normal stars and one large star. Both star paths reset the sprite, scale and visibility of the
 * stars they touch, so they can be called in any order.
 */
using System;
using UnityEngine;

/// <summary>
/// Контроллер иконки, работает с экземпляром IconAnimation для
/// корректного отображения анимации.
/// </summary>
public class IconController : MonoBehaviour
{
    #region Спрайты иконок
    /// <summary>
    /// These are sprite names in the icon atlas, resolved to indices by name on every change.
    /// </summary>
    private const string MEGASTAR_NAME = "megastar_for_icons";
    private const string NORMSTAR_NAME = "star_for_icons";
    private const string RUNNERS_NAME = "runner_icon";
    private const string BARRIERS_NAME = "barrier_icon";
    private const string SHEEPS_NAME = "sheep_icons";
    private const string ROPERS_NAME = "sheeppullers_icon";
    private const string POWERLIFTERS_NAME = "powerlifter_icon";
    private const string BULLMANS_NAME = "cow_thrower_icon";
    private const string COMBO_NAME = "combo_icon";
    private const string CLOAK_NAME = "cloak_icon";
    private const string COIN_NAME = "coin_icon";
    private const string DEATH_NAME = "death_icon";
    private const string HERMESFIGHT_NAME = "hermes_fight_icon";
    private const string HERMESRUN_NAME = "hermes_icon";
    private const string NOCOIN_NAME = "no_coin_icon";
    private const string OFFGROUND_NAME = "off_ground_icon";
    private const string SHEEPCOMBO_NAME = "sheep_combo_icon";
    private const string SHEEPRIDER_NAME = "sheeprider_icon";
    #endregion

    protected exSprite m_icon;
    protected exSprite[] m_stars;
    /// <summary>
    /// The field starts as PowerLifters, but the sprite itself is not set until SetIcon runs.
    /// </summary>
    protected IconType curIcon = IconType.PowerLifters;
	
	#region ClassMethods
    private void Awake()
    {
        try
        {
            // Получаем компоненты.
            this.m_icon = this.transform.GetComponent<exSprite>();

            // Each child is expected to be a star named by its 1-based position. If a name is not
            // found, the exception is caught and logged, and the array keeps null entries from
            // that point on.
            int c = this.transform.GetChildCount();
            this.m_stars = new exSprite[c];
            for (int i = 0; i < c; i++)
            {
                string children = "Star" + (i + 1);
                this.m_stars[i] = this.transform.Find(children).GetComponent<exSprite>();
            }
        }
        catch (Exception e)
        {
            // Выводим ошибку.
            Debug.LogError("Icon controller didn't initialize. Exception text " + e.ToString());
        }
    }

    /// <summary>
    /// Устанавливает иконку.
    /// </summary>
    /// <param name="icon">Выбранная иконка.</param>
    public void SetIcon(IconType icon)
    {
        string spriteToSet = string.Empty;

        // Меняем спрайт и иконку.
        this.curIcon = icon;
        switch (icon)
        {
            case IconType.Runners:
                spriteToSet = RUNNERS_NAME;
                break;

            case IconType.Barriers:
                spriteToSet = BARRIERS_NAME;
                break;

            case IconType.Sheeps:
                spriteToSet = SHEEPS_NAME;
                break;

            case IconType.Ropers:
                spriteToSet = ROPERS_NAME;
                break;

            case IconType.PowerLifters:
                spriteToSet = POWERLIFTERS_NAME;
                break;

            case IconType.BullMans:
                spriteToSet = BULLMANS_NAME;
                break;

            case IconType.Combo:
                spriteToSet = COMBO_NAME;
                break;

            case IconType.Cloak:
                spriteToSet = CLOAK_NAME;
                break;

            case IconType.Coin:
                spriteToSet = COIN_NAME;
                break;

            case IconType.Death:
                spriteToSet = DEATH_NAME;
                break;

            case IconType.HermesFight:
                spriteToSet = HERMESFIGHT_NAME;
                break;

            case IconType.HermesRun:
                spriteToSet = HERMESRUN_NAME;
                break;

            case IconType.NoCoin:
                spriteToSet = NOCOIN_NAME;
                break;

            case IconType.OffGround:
                spriteToSet = OFFGROUND_NAME;
                break;

            case IconType.SheepCombo:
                spriteToSet = SHEEPCOMBO_NAME;
                break;

            case IconType.SheepRider:
                spriteToSet = SHEEPRIDER_NAME;
                break;

            // Unlisted types leave spriteToSet empty, and the current sprite stays as it is.
            default:
                break;
        }

        if (spriteToSet != string.Empty)
        {
            this.m_icon.SetSprite(this.m_icon.atlas, this.m_icon.atlas.GetIndexByName(spriteToSet));
        }
    }
    
    /// <summary>
    /// Возвращает тип иконки.
    /// </summary>
    /// <returns>Типа иконки.</returns>
    public IconType GetCurrentIcon()
    {
        return this.curIcon;
    }

    /// <summary>
    /// Устанавливает звезды сложности. Если сложность больше числа звезд,
    /// показывает большую звезду, иначе рисует dif звезд.
    /// </summary>
    public void SetStarsByDifficult(int dif)
    {
        // Negative values are rejected. A value equal to the star count still shows that many
        // stars, and anything above it shows the large star in slot 1. With three stars, dif 3
        // shows three and dif 4 shows one big star.
        if (dif < 0)
        {
            Debug.LogWarning("Index out of range");
            return;
        }
        // if difficulty index > last index -> show Big Star
        if (dif > this.m_stars.Length) 
            ShowBigStar(1);
        else
        SetStarsCount(dif);
    }

    /// <summary>
    /// Устанавливает кол-во звезд для каждой сложности на экране.
    /// </summary>
    /// <param name="count">Кол-во звезд.</param>
    private void SetStarsCount(int count)
    {
        // The valid range is 0 to Length inclusive, and 0 hides every star.
        if (count < 0 || count > this.m_stars.Length)
        {
            Debug.LogWarning("Index out of range");
            
            return;
        }

        // Every star is reset to zero offset, 0.009 scale and the normal sprite, because
        // ShowBigStar may have moved, resized and re-skinned one of them.
        for (int i = 0; i < m_stars.Length; ++i)
        {
            // Set position & scale of a star.
            this.m_stars[i].offset = Vector2.zero;
            this.m_stars[i].scale =  Vector2.one * 0.009f;
            m_stars[i].SetSprite(this.m_stars[i].atlas, this.m_stars[i].atlas.GetIndexByName(NORMSTAR_NAME)); 

            if (i < count)
            {
                this.m_stars[i].enabled = true;
            }
            else
            {
                this.m_stars[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Показывает звезду на первом месте.
    /// </summary>
    /// <param name="num">Номер.</param>
    private void ShowBigStar(int num)
    {
        // num must be a valid index. With fewer than two stars, the call from SetStarsByDifficult
        // only logs a warning and the stars keep their previous state.
        if (num < 0 || num >= this.m_stars.Length)   
        {
            Debug.LogWarning("Index out of range");

            return;
        }

        // Make all stars invisible.
        for (int i = 0; i < m_stars.Length; ++i)
        {
            this.m_stars[i].enabled = false;
        }


        // The large star is raised by 0.085 and uses the megastar sprite. SetStarsCount undoes
        // both.
        this.m_stars[num].offset = new Vector2(0.0f, 0.085f);
        this.m_stars[num].scale  = Vector2.one * 0.009f;
        m_stars[num].SetSprite(this.m_stars[num].atlas, this.m_stars[num].atlas.GetIndexByName(MEGASTAR_NAME)); 
        this.m_stars[num].enabled = true;
    }

    /// <summary>
    /// Включает отображение иконки.
    /// </summary>
    public void EnableIcon()
    {
        this.m_icon.enabled = true;
    }

    /// <summary>
    /// Выключает отображение иконки.
    /// </summary>
    public void DisableIcon()
    {
        this.m_icon.enabled = false;
    }
    #endregion

    #region ClassProperties
    /// <summary>
    /// Возвращает и устанавливает размер иконки.
    /// </summary>
    public Vector2 Scale
    {
        // Reads and writes only the icon sprite's scale; the stars keep their own.
        get
        {
            return this.m_icon.scale;
        }

        set
        {
            this.m_icon.scale = value;
        }
    }
    #endregion 
}
