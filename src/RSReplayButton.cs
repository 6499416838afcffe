/*
 * Result-screen button that restarts the current level. Like the quit button, it registers a
 * singleton in Awake, computes a rest position from the camera width with y at -2.75, starts
 * hidden, and slides in from 10 units right when shown. It differs in drawing at a base scale of
 * 1.5 and in an optional shine from a child ButtonAnimation.
 */
using UnityEngine;

public class RSReplayButton : BoxButton
{
    protected static RSReplayButton instance;
    public static RSReplayButton GetInstance()
    {
        return instance;
    }

    exSprite sprite;
    [SerializeField]
    exSprite plate;

    Interpolator inter;
    Vector3 normalPos;

    const string FIRST_SPRITE_NAME = "retry";
    const string SECOND_SPRITE_NAME = "retry_pushed";

    ButtonAnimation anim;

    void Awake()
    {
        instance = this;
        sprite = GetComponent<exSprite>();

        inter = GetComponent<Interpolator>();

        normalPos = transform.localPosition;
        float offset = 0f;
        Renderer[] all = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < all.Length; ++i)
        {
            offset = Mathf.Max(offset, all[i].bounds.center.x);
        }
        normalPos.x = (UIComponentCamera.cameraWidth + offset) * 0.5f;
        normalPos.y = -2.75f;

        anim = GetComponentInChildren<ButtonAnimation>();

        Hide();
    }

    /// <summary>
    /// shiny drives the child animation; with no argument the shine is on.
    /// </summary>
    public void Show(bool shiny = true)
    {
        BoxButtonListener.GetInstance().AddButton(this, 1);

        sprite.enabled = true;
        plate.enabled = true;
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME));
        sprite.scale = new Vector2(.008f, .008f);
        anim.Animate = shiny;
        inter.SetTo(normalPos);
        transform.localPosition = normalPos + new Vector3(10f, 0, 0);
        // Base scale is 1.5; Down multiplies it by 1.1 to 1.65, and Out restores 1.5.
        transform.localScale = Vector3.one * 1.5f;
        inter.SetFrom(transform.localPosition);
        inter.SetState(InterpolationState.ShowUp);
        inter.Play();
    }

    public void Hide()
    {
        BoxButtonListener BBL = BoxButtonListener.GetInstance();

        if (BBL != null)
        {
            BBL.RemoveButton(this);
        }

        sprite.enabled = false;
        plate.enabled = false;
        // The shine is stopped whenever the button hides.
        anim.Animate = false;
    }

    public override void Down()
    {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(SECOND_SPRITE_NAME));
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);

        transform.localScale = Vector3.one * 1.5f * 1.1f;
    }
    public override void Click()
    {
        // Restores the normal look, hides the game over menu, then restarts the level.
        Out();
        GameOverMenu.Hide();
        LevelController.Instance.RestartLevel();
    }
    public override void Out()
    {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME));
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        transform.localScale = Vector3.one * 1.5f;
    }

    public AnimationCurve Curve
    {
        get { return inter.Curve; }
        set { inter.Curve = value; }
    }
}
