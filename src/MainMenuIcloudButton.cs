/*
 * Drives the settings button that toggles the iCloud menu. Its image shows the iCloud state rather
 * than the press: Refresh shows the normal sprite when Game_iCloudManager reports it is activated
 * and the pushed sprite otherwise. Awake calls Refresh, and outside code can call it again through
 * Instance. Pressing only scales the button.
 */
using UnityEngine;

public class MainMenuIcloudButton : BoxButton, IMainMenuButton
{
    /// <summary>
    /// Set in Awake to the instance that awoke last.
    /// </summary>
    static public MainMenuIcloudButton Instance { get; private set; }

    #region DATA
    private const string PUSHED = "icloud_pushed";
    private const string NORMAL = "icloud";

    #endregion

    private exSprite sprite;

    public void Show()
    {
        BoxButtonListener.GetInstance().AddButton(this, BoxButtonListener.BoxButtonPriority.SettingsButton);
    }

    public void Hide()
    {
        BoxButtonListener.GetInstance().RemoveButton(this);
    }

    [SerializeField]
    private exSprite plate;
    [SerializeField]
    private exSprite alarm;

    public void SetScale(float scale)
    {
        scale *= 0.9f;
        var scal = new Vector2(scale, scale);
        this.GetComponent<exSprite>().scale = scal;
        // Plate and alarm come from the inspector. The hit box below is still measured from the
        // first child.
        plate.scale = scal * 1.25f;
        alarm.scale = scal * 0.75f;
        foreach (exSprite spr in this.transform.GetComponentsInChildren<exSprite>())
        {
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
        this.transform.localScale = Vector3.one * 1.1f;
    }

    public override void Click()
    {
        // Out first clears the enlarged press scale, then the menu is opened or closed depending
        // on its current state.
        Out();
        if (iCloudMenu.Instance.Showed)
            iCloudMenu.Instance.Hide();
        else
            iCloudMenu.Instance.Show();
    }

    public override void Out()
    {
        this.transform.localScale = Vector3.one;
    }

    #endregion

    #region UNITY
    public void Refresh()
    {
        // Refresh redraws and rebuilds the mesh immediately.
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(Game_iCloudManager.GetInstance().IsActivated ? NORMAL : PUSHED), false);
        sprite.ForceUpdateMesh(this.GetComponent<MeshFilter>().sharedMesh);
    }

    private void Awake()
    {
        Instance = this;
        sprite = this.transform.GetComponent<exSprite>();
        Refresh();
    }
    #endregion
}
