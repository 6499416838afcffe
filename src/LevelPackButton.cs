/*
 * A map button for one level pack, sized so about six fit in the UI camera's height. Awake caches
 * the sprite and the two leg children, scales everything and starts hidden. SetLevelPack picks the
 * pack art and lock look, Show registers the button and fills in its progress label, and Click
 * opens the pack's level list, starts survival directly, or plays a refusal sound when the pack is
 * locked. AnimateOpened and Update together play an unlock sequence. The button drops from above
 * onto a locked-looking copy, spawns dust, and shakes the first camera with decaying strength.
 * Input to all buttons stays disabled until the shake ends.
 */
using UnityEngine;

public class LevelPackButton : BoxButton
{
    #region Constants

    protected const string SOUND_LEVELPACK_OPEN = "Map/LevelPackOpened";
    protected const float INCREASE_SCALE = 1.1f;
    protected const float BUTTONS_IN_SCREEN = 6.0f;
    protected const string SURVIVAL_NAME = "survival_lvl_pack";
    protected const string RUNNER_NAME = "runner_lvl_pack";
    protected const string BARRIER_NAME = "barrier_lvl_pack";
    protected const string SHEEP_NAME = "sheep_lvl_pack";
    protected const string POWERLIFTER_NAME = "powerlifter_lvl_pack";
    protected const string ROPERS_NAME = "sheeppullers_lvl_pack";
    protected const string BULLMAN_NAME = "cowthrower_lvl_pack_new";
    protected const string HERMES_NAME = "germes_lvl_pack";
    protected const string ACTIVED_BORDER = "lvl_pack_bunner_active";
    protected const string LOCKED_BORDER = "lvl_pack_bunner-normal";
    protected const string ACTIVED_LEG = "lvl_pack_bunner_active_leg";
    protected const string LOCKED_LEG = "lvl_pack_bunner_leg";
    protected const string ACTIVED_SURV_PLANK = "infinity_sign_active";
    protected const string LOCKED_SURV_PLANK = "infinity_sign";
    protected const string ACTIVE_EYES = "red_eyes_active-1";
    protected const string PASSIVE_EYES = "red_eyes_passive";
    protected const string ACTIVE_CORNER = "lvl_pack_bunner_conner";
    protected const string PASSIVE_CORNER = "corner";
    /// <summary>
    /// Besides the drop duration, this value is reused as a 0.3 factor for label positions and text
    /// scale.
    /// </summary>
    protected const float ANIMATION_TIME = 0.3f;
    protected const string WRONG_SOUND = "Market/WrongClick";

    #endregion

    #region Unity Inspector Variables

    [SerializeField]
    protected Transform border = null;
    [SerializeField]
    protected Transform shadow = null;
    [SerializeField]
    protected exSprite plate = null;
    [SerializeField]
    protected exSpriteFont progressText = null;
    [SerializeField]
    protected exSpriteFont numberText = null;
    [SerializeField]
    protected exSprite numberPlank = null;
    [SerializeField]
    protected exSprite locked = null;

    #endregion

    #region Member Variables

    protected Constants.LevelPack levelPack = Constants.LevelPack.RUNNER;
    /// <summary>
    /// Copy left in place during AnimateOpened and destroyed when the drop lands.
    /// </summary>
    protected GameObject clone = null;
    /// <summary>
    /// leg1 and leg2 are the first two children of the first child transform, set in Awake.
    /// </summary>
    protected Transform leg1 = null;
    protected Transform leg2 = null;
    /// <summary>
    /// Dust transforms from the landing splash. While dustBack is non-null, Update keeps shaking
    /// the camera.
    /// </summary>
    protected Transform dustFront = null;
    protected Transform dustBack = null;
    protected exSprite sprite = null;
    /// <summary>
    /// Last scale passed to SetScale, which SetLevelPack and the dust size build on.
    /// </summary>
    protected float defaultScale = 0.0f;
    protected float animationTime = 0.0f;
    protected bool unlocked = false;
    protected bool animateOpened = false;
    /// <summary>
    /// Maximum random camera offset per axis during the shake. It decays each frame from 0.5.
    /// </summary>
    protected float quakePower = 0.5f;
    protected bool needCamNormolize = false;
    /// <summary>
    /// Holds the button's resting position during the drop, then the camera's resting position
    /// during the shake.
    /// </summary>
    protected Vector3 normalPos;
    protected Vector3 startPos;

    #endregion

    #region Public methods and properties

    public virtual float Heigth { get { return border.GetComponent<exSprite>().height * border.GetComponent<exSprite>().scale.y; } }
    public virtual float Width { get { return border.GetComponent<exSprite>().width * border.GetComponent<exSprite>().scale.x; } }
    public float Scale { get { return defaultScale; } }

    public bool Opened { get { return unlocked; } }

    public Constants.LevelPack LevelPack { get { return levelPack; } }

    /// <summary>
    /// Reads the unlock state from LevelLoader and applies the pack's art to both plate and sprite.
    /// </summary>
    public virtual void SetLevelPack(Constants.LevelPack id)
    {
        levelPack = id;
        unlocked = LevelLoader.Instance.LevelPackOpened(id);
        SetActive(unlocked);
        // The Roman numeral comes from the enum's integer value.
        numberText.text = RomeByInt((int)id);
        numberText.ForceUpdateMesh(numberText.transform.GetComponent<MeshFilter>().sharedMesh);
        plate.SetSprite(plate.atlas, plate.atlas.GetIndexByName(LevelPackName(id)));
        plate.ForceUpdateMesh(plate.GetComponent<MeshFilter>().sharedMesh);
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(LevelPackName(id)));
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        border.GetComponent<exSprite>().ForceUpdateMesh(border.GetComponent<MeshFilter>().sharedMesh);
        numberPlank.enabled = id == Constants.LevelPack.SURVIVAL;

        if (levelPack == Constants.LevelPack.SURVIVAL)
        {
            // This reads defaultScale, so each call for survival grows the button by another
            // factor of 1.2.
            SetScale(defaultScale * 1.2f);
            plate.offset = sprite.offset = new Vector2(defaultScale * -6, defaultScale * 5);
            plate.ForceUpdateMesh(plate.transform.GetComponent<MeshFilter>().sharedMesh);
            sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        }
    }

    /// <summary>
    /// Registers at priority 0 and re-reads the unlock state, so a pack opened since the last Show
    /// is drawn active.
    /// </summary>
    public virtual void Show()
    {
        BoxButtonListener.GetInstance().AddButton(this, 0);
        sprite.enabled = true;

        gameObject.SetActiveRecursively(true);

        // Label reads "done/size" for normal packs and "<value>m" for survival.
        if (levelPack != Constants.LevelPack.SURVIVAL)
            progressText.text = LevelLoader.Instance.GetLevelPackProgress(levelPack) + "/"
                + LevelLoader.Instance.GetLevelPackSize(levelPack);
        else
            progressText.text = LevelLoader.Instance.GetLevelPackProgress(levelPack) + "m";
        progressText.ForceUpdateMesh(progressText.transform.GetComponent<MeshFilter>().sharedMesh);
        
        unlocked = LevelLoader.Instance.LevelPackOpened(levelPack);
        
        SetActive(unlocked);

        Vector3 position;
        // Label placement depends on the pack's artwork. Unlisted packs put the label at the
        // button's origin, and depth is kept from the current label.
        switch (levelPack)
        {
            case Constants.LevelPack.RUNNER:
            case Constants.LevelPack.BARRIER:
            case Constants.LevelPack.SHEEP:
            case Constants.LevelPack.BULLMAN:
            case Constants.LevelPack.HERMES: position = new Vector3(Width * ANIMATION_TIME, Heigth * -0.3f); break;
            case Constants.LevelPack.POWERLIFTER:
            case Constants.LevelPack.ROPERS: position = new Vector3(0.0f, Heigth * ANIMATION_TIME); break;
            case Constants.LevelPack.SURVIVAL: position = new Vector3(Width * 0.25f, Heigth * ANIMATION_TIME); break;
            default: position = Vector3.zero; break;
        }
        position.z = progressText.transform.localPosition.z;
        progressText.transform.localPosition = position;
    }

    public virtual void Hide()
    {
        BoxButtonListener.GetInstance().RemoveButton(this);
        sprite.enabled = false;

        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Enlarges x and y by 1.1 and moves the button one unit toward the camera. Out undoes the
    /// move, so the two must stay paired.
    /// </summary>
    public override void Down()
    {
        Vector3 scale = Vector3.one * INCREASE_SCALE;
        scale.z = 1.0f;
        transform.localScale = scale;
        transform.localPosition += new Vector3(0.0f, 0.0f, -1.0f);

        // Locked packs clear needSound.
        needSound = unlocked;
    }

    public override void Click()
    {
        Out();
        // Survival skips the lock check and opens level 0 of its pack.
        if (levelPack == Constants.LevelPack.SURVIVAL)
        {
            LevelLoader.Instance.OpenLevel(levelPack, 0);
            return;
        }

        if (unlocked == true)
            LevelPickerScreen.Instance.ShowLevels(levelPack);
        else
            SoundsPlayer.Instance.PlayClip(UISourcesStorage.Instance.AudioSourceClick, SoundsManager.Instance.GetRandomClipFromFolder(WRONG_SOUND), QueueType.NotEnqueueForce);
    }

    public override void Out()
    {
        transform.localScale = Vector3.one;
        transform.localPosition -= new Vector3(0.0f, 0.0f, -1.0f);
    }

    /// <summary>
    /// normalPos is captured before the button is raised 10 units, and Update then lerps it back
    /// down. The clone is pushed 2 units deeper, forced to the locked look, and loses its
    /// LevelPackButton component, so it neither registers nor runs Update.
    /// </summary>
    public virtual void AnimateOpened()
    {
        animateOpened = true;
        animationTime = 0.0f;

        normalPos = transform.localPosition;
        clone = Instantiate(this.gameObject) as GameObject;
        clone.transform.position += new Vector3(0.0f, 0.0f, 2.0f);
        clone.SetActiveRecursively(true);
        clone.GetComponent<LevelPackButton>().SetLevelPack(levelPack);
        clone.GetComponent<LevelPackButton>().SetActive(false);
        Destroy(clone.GetComponent<LevelPackButton>());

        transform.localPosition += new Vector3(0.0f, 10.0f, 0.0f);
        startPos = transform.localPosition;

        quakePower = 0.5f;
    }

    /// <summary>
    /// Switches every part between the unlocked (true) and locked (false) look, then rebuilds all
    /// child meshes so the changes show.
    /// </summary>
    public virtual void SetActive(bool actived = true)
    {
        MeshRenderer r = locked.GetComponent<MeshRenderer>();

        locked.enabled = r.enabled = !actived;
        // Color takes 0–1 floats, so the channel values are divided by 255 afterwards. That
        // division also turns alpha from 1 into about 0.004, so alpha is reset to 1.
        Color color = actived ? new Color(89, 80, 66) : new Color(69, 58, 37);
        color /= 255;
        color.a = 1.0f;
        sprite.GetComponent<exSprite>().color = color;
        sprite.GetComponent<exSprite>().ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);

        exSprite b = border.GetComponent<exSprite>();
        exSprite l = leg1.GetComponent<exSprite>();
        exSprite l2 = leg2.GetComponent<exSprite>();

        b.SetSprite(b.atlas, b.atlas.GetIndexByName(actived ? ACTIVED_BORDER : LOCKED_BORDER));
        l.SetSprite(b.atlas, l.atlas.GetIndexByName(actived ? ACTIVED_LEG : LOCKED_LEG));
        l2.SetSprite(b.atlas, l2.atlas.GetIndexByName(actived ? ACTIVED_LEG : LOCKED_LEG));
        l.ForceUpdateMesh(leg1.GetComponent<MeshFilter>().sharedMesh);
        l2.ForceUpdateMesh(leg2.GetComponent<MeshFilter>().sharedMesh);

        progressText.useShadow = actived;
        progressText.topColor = progressText.botColor = actived ? new Color(89 / 255.0f, 80 / 255.0f, 66 / 255.0f) :
            new Color(69 / 255.0f, 58 / 255.0f, 37 / 255.0f);

        leg1.transform.localPosition = new Vector3(0.0f, Heigth * -0.03f, 0.1f);
        leg2.transform.localPosition = new Vector3(0.0f, Heigth * -0.03f, 0.1f);

        shadow.GetComponent<exSprite>().enabled = actived;
        plate.enabled = actived;

        numberPlank.SetSprite(numberPlank.atlas, numberPlank.atlas.GetIndexByName(actived ? ACTIVE_CORNER : PASSIVE_CORNER));
        numberText.topColor = numberText.botColor = actived ? new Color(183 / 255.0f, 168 / 255.0f, 137 / 255.0f) :
            new Color(190 / 255.0f, 157 / 255.0f, 106 /255.0f);

        numberPlank.ForceUpdateMesh(numberPlank.gameObject.GetComponent<MeshFilter>().sharedMesh);
        numberText.ForceUpdateMesh(numberText.gameObject.GetComponent<MeshFilter>().sharedMesh);

        foreach (var e in GetComponentsInChildren<exSprite>())
            e.ForceUpdateMesh(e.GetComponent<MeshFilter>().sharedMesh);
    }

    #endregion

    #region Static methods

    /// <summary>
    /// Maps 1–11 to Roman numerals. Any other value gives an empty string, which leaves the number
    /// label blank.
    /// </summary>
    public static string RomeByInt(int number)
    {
        switch (number)
        {
            case 1: return "I";
                case 2: return "II";
                case 3: return "III";
                case 4: return "IV";
                case 5: return "V";
                case 6: return "VI";
                case 7: return "VII";
                case 8: return "VIII";
                case 9: return "IX";
                case 10: return "X";
                case 11: return "XI";
            default: return string.Empty;
        }
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Returns the atlas sprite name for a pack, or an empty string for an unlisted pack.
    /// </summary>
    protected string LevelPackName(Constants.LevelPack id)
    {
        switch (id)
        {
            case Constants.LevelPack.SURVIVAL: return SURVIVAL_NAME;
            case Constants.LevelPack.RUNNER: return RUNNER_NAME;
            case Constants.LevelPack.BARRIER: return BARRIER_NAME;
            case Constants.LevelPack.SHEEP: return SHEEP_NAME;
            case Constants.LevelPack.POWERLIFTER: return POWERLIFTER_NAME;
            case Constants.LevelPack.ROPERS: return ROPERS_NAME;
            case Constants.LevelPack.BULLMAN: return BULLMAN_NAME;
            case Constants.LevelPack.HERMES: return HERMES_NAME;
        }

        return string.Empty;
    }

    /// <summary>
    /// Scales every part from one base factor. The lock icon is ×1.17, and the pack art is ×0.95
    /// for survival or ×1.15 otherwise. It then sets the inherited hit box to the scaled border
    /// size, centred by offsets of minus half.
    /// </summary>
    protected virtual void SetScale(float scale)
    {
        defaultScale = scale;
        locked.scale = new Vector2(scale, scale) * 1.17f;
        sprite.scale = plate.scale = new Vector2(scale, scale) * (levelPack == Constants.LevelPack.SURVIVAL ? 0.95f : 1.15f);

        numberPlank.scale = border.GetComponent<exSprite>().scale = new Vector2(scale, scale);
        border.GetComponent<exSprite>().ForceUpdateMesh(border.GetComponent<MeshFilter>().sharedMesh);
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        numberPlank.ForceUpdateMesh(numberPlank.transform.GetComponent<MeshFilter>().sharedMesh);

        // Label texts are scaled down relative to the frame: progress ×0.3, number ×0.25.
        progressText.scale = new Vector2(scale, scale) * ANIMATION_TIME;
        numberText.scale = new Vector2(scale, scale) * 0.25f;

        leg1.GetComponent<exSprite>().scale = leg2.GetComponent<exSprite>().scale = new Vector2(scale, scale);
        leg1.GetComponent<exSprite>().ForceUpdateMesh(leg1.GetComponent<MeshFilter>().sharedMesh);
        leg2.GetComponent<exSprite>().ForceUpdateMesh(leg2.GetComponent<MeshFilter>().sharedMesh);

        shadow.GetComponent<exSprite>().scale = new Vector2(scale, scale) * 2.0f;
        shadow.GetComponent<exSprite>().ForceUpdateMesh(shadow.GetComponent<MeshFilter>().sharedMesh);
        // Width and Heigth read the border's scale, set above. The shadow and number positions
        // must therefore come after that assignment.
        shadow.transform.localPosition = new Vector3(Width * 0.55f, Heigth * -0.25f, 0.6f);

        plate.ForceUpdateMesh(plate.transform.GetComponent<MeshFilter>().sharedMesh);
        plate.transform.localPosition = new Vector3(sprite.width * sprite.scale.x * -0.01f, sprite.height * sprite.scale.y * -0.01f,
                                                    0.1f);

        // Hit-box size follows the border, not the art sprite.
        width = Width;
        offset_x = width / -2.0f;
        height = Heigth;
        offset_y = height / -2.0f;

        foreach (var e in GetComponentsInChildren<exSprite>())
            e.ForceUpdateMesh(e.transform.GetComponent<MeshFilter>().sharedMesh);
        progressText.ForceUpdateMesh(progressText.gameObject.GetComponent<MeshFilter>().sharedMesh);
        numberText.ForceUpdateMesh(numberText.gameObject.GetComponent<MeshFilter>().sharedMesh);
        numberText.transform.localPosition = new Vector3(Width * 0.38f, Heigth * 0.37f, -0.6f);
    }

    void Update()
    {
        if (animateOpened == true)
        {
            // The drop waits while a comic is on screen.
            if (Comics.Instance.Showed)
                return;

            BoxButtonListener.GetInstance().enabled = false;
            // Time advances at half speed, falling back to fixedDeltaTime when deltaTime is zero.
            // With a 0.3 duration, the drop takes 0.6 s.
            animationTime += (Time.deltaTime == 0.0f ? Time.fixedDeltaTime : Time.deltaTime) * 0.5f;
            // Mathf.Min clamps t at 1, so the position lands exactly on normalPos and the equality
            // check below succeeds.
            transform.localPosition = Vector3.Lerp(startPos, normalPos, Mathf.Min(1.0f, animationTime / ANIMATION_TIME));

            if (transform.localPosition == normalPos)
            {
                animateOpened = false;

                Transform[] dustTransforms = EffectManager.Instance.SpawDustSplash(transform.position + new Vector3(Width * 0.1f,
                    Heigth * -0.1f, 0.1f), defaultScale * 1.7f, null, false);

                // Only a splash of at least two transforms starts the shake, with the first as
                // back and the second as front.
                if (dustTransforms != null && dustTransforms.Length > 1)
                {
                    dustBack = dustTransforms[0];
                    dustFront = dustTransforms[1];
                }
                Destroy(clone);

                // normalPos is reused here to hold the camera's resting position for the shake.
                normalPos = Camera.allCameras[0].transform.position;
                needCamNormolize = true;

                AudioSource f = GetComponent<AudioSource>();
                if (f == null)
                    f = gameObject.AddComponent<AudioSource>();

                SoundsPlayer.Instance.PlayFolder(f, SOUND_LEVELPACK_OPEN, QueueType.NotEnqueueForce);
            }
        }
        else
            if (dustBack != null)
        {
            dustBack.GetComponent<exSprite>().ForceUpdateMesh(dustBack.GetComponent<MeshFilter>().sharedMesh);
            dustFront.GetComponent<exSprite>().ForceUpdateMesh(dustFront.GetComponent<MeshFilter>().sharedMesh);

            // The offset is re-rolled around the resting position each frame. From 0.5 with ×0.97
            // per frame, the power drops under 0.05 after about 76 frames and is then zeroed.
            Camera.allCameras[0].transform.position = normalPos + new Vector3(Random.Range(-quakePower, quakePower), Random.Range(-quakePower, quakePower), 0);
            quakePower *= 0.97f;
                // Once zeroed, the camera stays at rest until the dust objects are gone.
                if (quakePower < 0.05f)quakePower = 0;
        }
        else 
            if (needCamNormolize)
            {
                needCamNormolize = false;
                Camera.allCameras[0].transform.position = normalPos;
                BoxButtonListener.GetInstance().enabled = true;
            }
    }

    void Awake()
    {
        sprite = GetComponent<exSprite>();
        leg1 = transform.GetChild(0).GetChild(0);
        leg2 = transform.GetChild(0).GetChild(1);

        Camera UICamera = GameObject.FindGameObjectWithTag("UI_Camera").camera;
        float scaleY = UICamera.orthographicSize * 2.0f;
        // Same sizing rule as the level tiles, with six buttons per screen height measured on the
        // border sprite.
        SetScale(scaleY / (BUTTONS_IN_SCREEN * border.GetComponent<exSprite>().height));
        Hide();

    }

    #endregion
}
