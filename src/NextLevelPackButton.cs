/*
 * A button that moves the level picker `count` packs from the current one, placed near the top of
 * the current camera's view.
 */
using UnityEngine;

public class NextLevelPackButton : BoxButton
{
    #region Member Variables

    private exSprite sprite = null;
    [SerializeField]
    private int count = 1;

    #endregion

    #region Public methods and properties

    public void SetScale(float scale)
    {
        // The sprite is looked up lazily, so SetScale and Hide also work before Awake has run.
        if (sprite == null)
            sprite = transform.GetComponent<exSprite>();

        sprite.scale = new Vector2(scale, scale);

        width = sprite.width * scale;
        offset_x = width / -2.0f;
        height = sprite.height * scale;
        offset_y = height / -2.0f;
    }

    public void Show()
    {
        BoxButtonListener.GetInstance().AddButton(this, 1);

        // The viewport x is 0.5 + count/8. With count 1 the button sits at 0.625 of the width,
        // with −1 at 0.375, both at 0.8 height.
        Vector3 position = LevelPickerScreen.Instance.CurrentCamera.ViewportToWorldPoint(new Vector3((0.5f + (float)count / 8.0f), 0.8f, 0.0f));
        position.z = transform.position.z;
        transform.position = position;
        sprite.enabled = true;
    }

    public void Hide()
    {
        if (sprite == null)
            sprite = transform.GetComponent<exSprite>();

        BoxButtonListener.GetInstance().RemoveButton(this);
        sprite.enabled = false;
    }

    public override void Down()
    {
        transform.localScale = Vector3.one * 1.1f;
    }

    public override void Click()
    {
        Out();

        // Adds count to the pack enum value; a negative count moves back.
        LevelPickerScreen.Instance.ShowLevels(LevelPickerScreen.Instance.LevelPack + count);
    }

    public override void Out()
    {
        transform.localScale = Vector3.one;
    }

    void Awake()
    {
        sprite = transform.GetComponent<exSprite>();
    }

    #endregion
}
