/*
 * Result-screen button that asks for confirmation and then returns to level selection. Awake
 * registers the singleton, computes the on-screen rest position and hides. Show registers with
 * BoxButtonListener and slides in from 10 units right. Down, Out and Click are the press, release
 * and click handlers, swapping between the normal and pushed sprites.
 */
using UnityEngine;

public class RSQuitButton : BoxButton
{
    private static RSQuitButton instance;
    public static RSQuitButton GetInstance()
    {
        return instance;
    }

    exSprite sprite;
    exSprite plate;

    Interpolator inter;
    Vector3 normalPos;

    private const string FIRST_SPRITE_NAME = "menu";
    private const string SECOND_SPRITE_NAME = "menu_pushed";

    void Awake()
    {
        instance = this;
        sprite = GetComponent<exSprite>();
        plate = transform.GetChild(0).GetComponent<exSprite>();

        inter = GetComponent<Interpolator>();

        normalPos = transform.localPosition;
        float offset = 0f;
        Renderer[] all = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < all.Length; ++i)
        {
            offset = Mathf.Max(offset, all[i].bounds.center.x);
        }
        // The rest x is the midpoint of cameraWidth and the largest renderer bounds center x; for
        // example, a width of 8 and an offset of 1 give 4.5.
        normalPos.x = (UIComponentCamera.cameraWidth + offset) * 0.5f;
        normalPos.y = 3.25f;
        Hide();
    }

    public void Show()
    {
        BoxButtonListener.GetInstance().AddButton(this, 1);

        sprite.enabled = true;
        plate.enabled = true;
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME));
        inter.SetTo(normalPos);
        transform.localPosition = normalPos + new Vector3(10f, 0, 0);
        inter.SetFrom(transform.localPosition);
        inter.SetState(InterpolationState.ShowUp);
        inter.Play();
    }

    public void Hide()
    {
        BoxButtonListener BBL = BoxButtonListener.GetInstance();

        // Hide tolerates a missing listener; Show does not check.
        if (BBL != null)
        {
            BBL.RemoveButton(this);
        }

        sprite.enabled = false;
        plate.enabled = false;
    }

    public override void Down()
    {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(SECOND_SPRITE_NAME));
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        transform.localScale = Vector3.one * 1.1f;
    }
    public override void Click()
    {
		// The callback proceeds only when the pressed button's label equals the first label in the
		// array.
		PopupManager.ShowPaper ("你确定要\n回到关卡选择页面吗？", new string[] { "确定", "取消" }, (id,clickType,info) =>{
		
			if (clickType == PopupManager.ClickType.ON_BUTTON && info == "确定") {
				
				RSManager.Hide();
				int singlePackID = -1, singleLevelID = -1;
				LevelController.GetLevelPackLevel (out singlePackID, out singleLevelID);
				// The scene to load after the loading scene is set before the async load starts.
				MainMenuStats.SceneToLoad = LoadingScene.LevelMenu;
				Loader.LoadManager.LoadLevelAsync ("LoadingScene");
			}

		});

		// Runs right after the popup opens, without waiting for the answer, restoring the normal
		// look.
		Out ();
    }

    public override void Out()
    {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME));
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Exposes the slide-in curve; RSManager sets it to the resume button's curve.
    /// </summary>
    public AnimationCurve Curve
    {
        get { return inter.Curve; }
        set { inter.Curve = value; }
    }
}
