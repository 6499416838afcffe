/*
 * A level-select tile that shows a level number, its lock state and up to three stars, and opens
 * the level when clicked. Awake registers it with the shared button listener and sizes it from the
 * UI camera. The Number, Opened and Extreme setters redraw the tile, and redrawing the number also
 * rebuilds the stars from saved progress. Clicking an opened first level may show a comic first.
 * This button listens to the comic and opens the level when the comic reports "hide".
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelButton : BoxButton, IComicsListener
{
    #region constants

    private const string OPEN_LVL = "lvl";
    private const string CLOSE_LVL = "lvl_locked";
    private const string OPEN_EXTR_LVL = "extreme_lvl";
    private const string CLOSE_EXTR_LVL = "extreme_locked";
    /// <summary>
    /// About 5.8 tiles fit in the UI camera's vertical view; Awake uses this to derive the tile
    /// scale.
    /// </summary>
    private const float BUTTONS_IN_SCREEN = 5.8f;

    #endregion

    #region Unity Inspector Variables

    [SerializeField]
    private GameObject star;

    #endregion

    #region Member Variables

    bool opened = false;
    bool extreme = false;
    exSprite sprite = null;
    exSprite number1 = null;
    int number = 1;
    List<GameObject> starsList = null;

    static Dictionary<string, int> jm;

    #endregion

    #region Unity lifecycle

    void Awake()
    {
        // Registered at priority 1; Show uses the same value again.
        BoxButtonListener.GetInstance().AddButton(this, 1);

        sprite = GetComponent<exSprite>();
        number1 = transform.GetChild(0).GetComponent<exSprite>();
        sprite.updateFlags = exPlane.UpdateFlags.No_Offset;
        // orthographicSize * 2 is the visible world height. With size 5 and a 100-unit sprite, the
        // scale is 10 / (5.8 * 100) ≈ 0.0172, so the tile is about 1.72 units tall.
        SetScale((GameObject.FindGameObjectWithTag("UI_Camera").camera.orthographicSize * 2) / (BUTTONS_IN_SCREEN * GetComponent<exSprite>().height));
    }

    #endregion

    #region Public methods and properties

    public int Number
    {
        get { return number; }
        set
        {
            // Values outside 1–74 are silently ignored, and the previous number stays.
            if (value < 1
                || value > 74)
                return;

            number = value;
            UpdateNumber();
        }
    }

    public bool Opened
    {
        get { return opened; }
        set
        {
            opened = value;
            UpdateOpened();
        }
    }

    public bool Extreme
    {
        get { return extreme; }
        set
        {
            extreme = value;
            UpdateOpened();
        }
    }

    public float Width
    {
        get { return sprite.width * sprite.scale.x; }
    }

    public float Height
    {
        get { return sprite.height * sprite.scale.y; }
    }

    /// <summary>
    /// Replaces the star children with `stars` fresh copies of the star prefab. Counts outside 0–3
    /// leave the current stars untouched.
    /// </summary>
    public void SetStars(int stars)
    {
        if (stars < 0
            || stars > 3)
            return;

        if (starsList != null)
        {
            // Each pass destroys the first star's object and drops it from the list, until the
            // list is empty.
            while (starsList.Count > 0)
            {
                Object.Destroy(starsList[0].gameObject);
                starsList.Remove(starsList[0]);
            }
        }

        starsList = new List<GameObject>();

        for (int i = 0; i < stars; ++i)
        {
            starsList.Add(Instantiate(star) as GameObject);
            starsList[i].transform.parent = transform;
            exSprite s = starsList[i].GetComponent<exSprite>();
            // (i - 1) centres the row: with three stars, their x offsets are −1, 0 and +1 star
            // widths. Extreme tiles place the row at −0.38 of the tile height instead of −0.43.
            s.transform.localPosition = new Vector3(s.width * s.scale.x * (i - 1),
                                                    Height * (extreme ? -0.38f : -0.43f), -0.01f);
        }

        UpdateMesh();
    }

    public void Show()
    {
        BoxButtonListener.GetInstance().AddButton(this, 1);
        sprite.enabled = true;

        gameObject.SetActiveRecursively(true);
    }

    public void Hide()
    {
        BoxButtonListener.GetInstance().RemoveButton(this);
        sprite.enabled = false;

        gameObject.SetActiveRecursively(false);
    }

    public override void Down()
    {
        transform.localScale = Vector3.one * 1.1f;
    }

    public override void Click()
    {
        // Out restores the normal scale whether or not the level opens.
        Out();

        if (opened == false)
            return;

        if (this.number == 1)
        {
            ComicsPicture comicsType = ComicsPicture.Runner;
            // Packs not listed here keep the Runner picture.
            switch (LevelPickerScreen.Instance.LevelPack)
            {
                case Constants.LevelPack.BARRIER: comicsType = ComicsPicture.Barrier; break;
                case Constants.LevelPack.SHEEP: comicsType = ComicsPicture.Sheep; break;
                case Constants.LevelPack.POWERLIFTER: comicsType = ComicsPicture.PowerLifter; break;
                case Constants.LevelPack.ROPERS: comicsType = ComicsPicture.Pullers; break;
                case Constants.LevelPack.BULLMAN: comicsType = ComicsPicture.Bullman; break;
                case Constants.LevelPack.HERMES: comicsType = ComicsPicture.Hermes; break;
            }

            if (comicsType != ComicsPicture.None)
            {
                Comics.Instance.ShowTexture(comicsType);
                // Registering makes ComicsAnimEvent receive the comic's events, and the level
                // opens from there.
                Comics.Instance.AddListener(this);
            }
            else
                OpenLevel();
        }
        else
            OpenLevel();
    }

    public override void Out()
    {
        transform.localScale = Vector3.one;
    }

    #endregion

    #region Private methods

    void UpdateNumber()
    {
        number1.enabled = true;
        int index = this.number;
        // Only single-digit sprites are looked up: numbers 1–9 pick "<n>_red", and any larger
        // number picks "0_red".
        if (index > 9)
            index = 0;
        number1.SetSprite(number1.atlas, number1.atlas.GetIndexByName(index.ToString() + "_red"));

        // Progress is read with a zero-based index, so level 1 reads entry 0.
        SetStars(LevelLoader.Instance.GetLevelProgress(LevelPickerScreen.Instance.LevelPack, this.number - 1));

        UpdateMesh();
    }

    /// <summary>
    /// Scales the tile and sets the inherited hit box to the scaled size. Offsets of minus half the
    /// size centre that box on the transform.
    /// </summary>
    void SetScale(float scale)
    {
        sprite.updateFlags = exPlane.UpdateFlags.No_Offset;
        sprite.scale = new Vector2(scale, scale);
        // Scaling the star prefab itself makes every star that SetStars later instantiates match
        // the tile scale.
        star.GetComponent<exSprite>().scale = new Vector2(scale, scale);

        UpdateNumber();
        width = sprite.width * scale;
        offset_x = width / -2.0f;
        height = sprite.height * scale;
        offset_y = height / -2.0f;
    }

    private void UpdateMesh()
    {
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        number1.ForceUpdateMesh(number1.transform.GetComponent<MeshFilter>().sharedMesh);

        if (starsList != null)
        {
            foreach (var star in starsList)
            {
                star.GetComponent<exSprite>().ForceUpdateMesh(star.transform.GetComponent<MeshFilter>().sharedMesh);
            }
        }
    }

    /// <summary>
    /// Picks the open or locked sprite, in its extreme or normal variant. A locked tile hides its
    /// number, and an open one redraws the number and stars.
    /// </summary>
    private void UpdateOpened()
    {
        if (extreme)
        {
            if (opened)
            {
                sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(OPEN_EXTR_LVL));
                UpdateNumber();
            }
            else
            {
                sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(CLOSE_EXTR_LVL));
                number1.enabled = false;
            }
        }
        else
        {
            if (opened)
            {
                sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(OPEN_LVL));
                UpdateNumber();
            }
            else
            {
                sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(CLOSE_LVL));
                number1.enabled = false;
            }
        }

        UpdateMesh();
    }

    private void OpenLevel()
    {
        // The level index is zero-based, one less than the displayed number.
        LevelLoader.Instance.OpenLevel(LevelPickerScreen.Instance.LevelPack, number - 1);
    }

    #endregion

    #region IComicsListener

    public void ComicsAnimEvent(string eventName)
    {
        switch (eventName)
        {
            case "hide":
            {
                // The comic can also fire for a tile that is not opened. The check keeps such a
                // tile from loading a level.
                if (opened == true)
                {
                    Camera[] allCameras = Camera.allCameras;
                    // Every camera is turned off before the level loads.
                    for (int cameraInd = 0, count = allCameras.Length; cameraInd < count; ++cameraInd)
                        (allCameras[cameraInd] as Camera).enabled = false;

                    OpenLevel();
                }
            } break;
        }
    }

    #endregion
}
