/*
 * Drives the main-menu button that asks CmBillingAndroid to show more games. Down swaps in the
 * pushed sprite and enlarges the button to 1.21 times its size. Click first resets the look
 * through Out and then makes the call. SetScale follows the same pattern as the other menu
 * buttons: sprites at 0.9 of the given scale, the child at 1.25 times that, and the hit box sized
 * from the child.
 */
using UnityEngine;

public class MainMenuMoreGameButton : BoxButton, IMainMenuButton
{
    #region DATA
    /// <summary>
    /// Atlas entry names looked up by Down and Out.
    /// </summary>
    private const string PUSHED = "gdyx2";
    private const string NORMAL = "gdyx";

    #endregion

    private exSprite sprite;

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

        this.transform.localScale = Vector3.one * 1.1f * 1.1f;
    }

    public override void Click()
    {
        // The look is reset before the call so the button is not left pressed.
        Out();

        CmBillingAndroid.Instance.ShowMoreGames();
    }

    public override void Out()
    {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL), false);
        this.transform.localScale = Vector3.one;
    }

    #endregion

    #region UNITY

    private void Awake()
    {
        sprite = this.transform.GetComponent<exSprite>();
    }

    #endregion
}
