/*
 * Drives the main-menu button that opens and closes the leaderboard. It registers with the shared
 * BoxButtonListener at a priority. Show(true) re-registers it at tooltip priority and moves it 5
 * units toward lower z from the resting z recorded in Awake, so Awake must run before Show. Down
 * swaps in the pushed sprite and enlarges the button by 10%. Click toggles LeaderboardManager, and
 * Out restores the normal look only while the leaderboard is hidden, so the button stays pressed
 * while the panel is open.
 */
using UnityEngine;

public class MainMenuHighscoresButton : BoxButton, IMainMenuButton
{
    /// <summary>
    /// Assigned in Awake, so it is null until an instance has awakened and then holds the last one
    /// that did.
    /// </summary>
    static public MainMenuHighscoresButton Instance { get; private set; }

    #region DATA
    private const string PUSHED = "leaderboards_pushed";
    private const string NORMAL = "leaderboards";

    #endregion

    private exSprite sprite;

    /// <summary>
    /// Resting local z; Show offsets from this stored value rather than from the current z, so
    /// repeated Show(true) calls do not keep moving the button.
    /// </summary>
    private float normalZ;

    public void Show()
    {
        Show(false);
    }
    
    public void Show(bool forward)
    {
        // Removing before adding keeps the button from being registered twice and lets a priority
        // change take effect.
        BoxButtonListener.GetInstance().RemoveButton(this);

        if (forward)
        {
            BoxButtonListener.GetInstance().AddButton(this, BoxButtonListener.BoxButtonPriority.TooltipPanel);
        }
        else
        {
            BoxButtonListener.GetInstance().AddButton(this, BoxButtonListener.BoxButtonPriority.MainMenuCommonButton);
        }

        Vector3 pos = transform.localPosition;
        // With normalZ 2, forward gives z -3, and a later Show(false) returns it to 2.
        pos.z = normalZ + (forward ? -5f : 0);
        transform.localPosition = pos;
    }

    public void Hide()
    {
        BoxButtonListener.GetInstance().RemoveButton(this);
    }

    public void SetScale(float scale)
    {
        // The 0.9 factor shrinks every sizing below, including the hit box: a scale of 1 becomes
        // 0.9, and a child sprite 1 unit wide gives width 1.8 and offset_x -0.9, which centres the
        // box.
        scale *= 0.9f;
        var scal = new Vector2(scale, scale);
        this.GetComponent<exSprite>().scale = scal;
        this.transform.GetChild(0).GetComponent<exSprite>().scale = scal * 1.25f;
        foreach (exSprite spr in this.transform.GetComponentsInChildren<exSprite>())
        {
            // Meshes are rebuilt so the new scale becomes visible.
            spr.ForceUpdateMesh(spr.transform.GetComponent<MeshFilter>().sharedMesh);
        }
        this.offset_x = (this.width = this.transform.GetChild(0).GetComponent<exSprite>().width * scale * 2) / -2f;
        this.offset_y = (this.height = this.transform.GetChild(0).GetComponent<exSprite>().height * scale * 1.25f) / -2f;
    }

    public void SetBadgeValue(float f)
    {
    }

    #region ButtonEvents

    public override void Down()
    {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(PUSHED), false);
        sprite.ForceUpdateMesh(this.GetComponent<MeshFilter>().sharedMesh);

        this.transform.localScale = Vector3.one * 1.1f;
    }

    public override void Click()
    {
        if (LeaderboardManager.Instance.Showed)
        {
            LeaderboardManager.Instance.Hide();
            // Out runs after Hide so that Showed is already false and the pushed sprite is
            // actually reset.
            Out();
        }
        else
        {
            LeaderboardManager.Instance.Show();
        }
    }

    public override void Out()
    {
        // While the leaderboard is open the pushed sprite and enlarged scale are kept.
        if (!LeaderboardManager.Instance.Showed)
        {
            sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL), false);
            sprite.ForceUpdateMesh(this.GetComponent<MeshFilter>().sharedMesh);

            this.transform.localScale = Vector3.one;
        }
    }

    #endregion

    #region UNITY

    private void Awake()
    {
        sprite = this.transform.GetComponent<exSprite>();
        this.normalZ = this.transform.localPosition.z;
        Instance = this;
    }

    #endregion
}
