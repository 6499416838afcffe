/*
 * Drives the main-menu button that opens the Info panel; clicking it does not close the panel.
 * FixedUpdate polls Info.Instance.Showed. When the value changes, it pulls the button 5 units
 * toward lower world z while the panel is open and returns it when the panel closes. On close it
 * calls Out, because the pushed sprite from Down stays in place until then.
 */
using UnityEngine;

public class MainMenuInfoButton : BoxButton, IMainMenuButton
{
    #region DATA
    private const string PUSHED = "info_pushed";
    private const string NORMAL = "info";

    #endregion

    private exSprite sprite;

    private float normalZ;

    public void Show()
    {
        BoxButtonListener.GetInstance().AddButton(this, BoxButtonListener.BoxButtonPriority.MainMenuCommonButton);
    }

    public void Hide()
    {
        BoxButtonListener.GetInstance().RemoveButton(this);
    }

    public void SetScale(float scale)
    {
        scale *= 0.9f;
        var scal = new Vector2(scale, scale);
        this.GetComponent<exSprite>().scale = scal;
        this.transform.GetChild(0).GetComponent<exSprite>().scale = scal * 1.25f;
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
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(PUSHED), false);
        sprite.ForceUpdateMesh(this.GetComponent<MeshFilter>().sharedMesh);

        // 1.1 × 1.1 enlarges the pressed button to 1.21 times its size.
        this.transform.localScale = Vector3.one * 1.1f * 1.1f;
    }

    public override void Click()
    {
        Info.Instance.Show();
    }

    public override void Out()
    {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL), false);
        sprite.ForceUpdateMesh(this.GetComponent<MeshFilter>().sharedMesh);

        this.transform.localScale = Vector3.one;
    }

    #endregion

    #region UNITY

    private void Awake()
    {
        this.sprite = this.transform.GetComponent<exSprite>();     
        // Unlike the other menu buttons, this records world z, and FixedUpdate moves world
        // position to match.
        this.normalZ = this.transform.position.z;
    }

    /// <summary>
    /// The panel state seen on the previous check; only a difference from it triggers a move.
    /// </summary>
    bool opened = false;

    private void FixedUpdate()
    {
        if (Info.Instance.Showed != opened)
        {
            Vector3 pos = transform.position;
            // Opened still holds the old state: false means the panel just opened, so 5 is
            // subtracted, and true means it just closed, so normalZ is restored.
            pos.z = normalZ + (opened ? 0f : -5f);
            transform.position = pos;

            // Click never calls Out, so the pushed sprite is reset here when the panel closes.
            if(opened)
                this.Out();
            opened = Info.Instance.Showed;
        }
    }

    #endregion
}
