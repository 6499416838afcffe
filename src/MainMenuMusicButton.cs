/*
 * Drives the settings button that toggles MusicPlayer.MusicOn. The sprite reflects the setting,
 * normal when music is on and pushed when it is off. Awake sets the sprite from the current value,
 * so MusicPlayer.Instance must exist by then. Unlike buttons that only unregister, Show and Hide
 * also enable or disable every child sprite, so a hidden button is invisible as well as inert.
 * Pressing only scales the button.
 */
using UnityEngine;

public class MainMenuMusicButton : BoxButton, IMainMenuButton
{
    #region DATA
    private const string PUSHED = "music_gold_pushed";
    private const string NORMAL = "music_gold";

    #endregion

    private exSprite sprite;

    public void Show()
    {
        BoxButtonListener.GetInstance().AddButton(this, BoxButtonListener.BoxButtonPriority.SettingsButton);
        // GetComponentsInChildren also returns this object's own sprite, so the root is toggled
        // too.
        foreach (exSprite spr in this.transform.GetComponentsInChildren<exSprite>())
        {
            spr.enabled = true;
        }
    }

    public void Hide()
    {
        BoxButtonListener.GetInstance().RemoveButton(this);
        foreach (exSprite spr in this.transform.GetComponentsInChildren<exSprite>())
        {
            spr.enabled = false;
        }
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
        this.transform.localScale = Vector3.one * 1.1f * 1.1f;
    }

    public override void Click()
    {
        Out();

        // The setting is flipped first, and the sprite is then chosen from the new value.
        MusicPlayer.Instance.MusicOn = !MusicPlayer.Instance.MusicOn;
        if (MusicPlayer.Instance.MusicOn)
        {
            sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL), false);
        }
        else
        {
            sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(PUSHED), false);
        }

        // The mesh is rebuilt so the sprite swap shows at once.
        sprite.ForceUpdateMesh(sprite.transform.GetComponent<MeshFilter>().sharedMesh);
    }



    public override void Out()
    {
        this.transform.localScale = Vector3.one;
    }

    #endregion

    #region UNITY

    private void Awake()
    {
        sprite = this.transform.GetComponent<exSprite>();

        // Same choice as in Click, so the icon matches the setting saved before the menu loaded.
        if (MusicPlayer.Instance.MusicOn)
        {
            sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL), false);
        }
        else
        {
            sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(PUSHED), false);
        }

        sprite.ForceUpdateMesh(sprite.transform.GetComponent<MeshFilter>().sharedMesh);
    }

    #endregion
}
