/*
 * Result-screen share button that slides in from the right when shown. On click it saves a screen
 * capture as a PNG under persistentDataPath and passes the file name and a share message to the
 * Android plugin. Awake computes the resting position once and then hides the button, so Show
 * depends on Awake having run. Show registers the button with BoxButtonListener and Hide
 * unregisters it. Down swaps to the pushed sprite and enlarges the button by 10%, and Out restores
 * both. Click calls Out before starting the capture coroutine, so the button is back to normal
 * when the capture starts.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;



public class RSShareButton : BoxButton {
    const string FIRST_SPRITE_NAME = "shared_sreen";
    const string SECOND_SPRITE_NAME = "shared_sreen_pushed";
    
    /// <summary>
    /// Last awakened instance, returned by GetInstance; it is null until Awake runs.
    /// </summary>
    protected static RSShareButton instance;
    private exSprite sprite;

    [SerializeField]
    private exSprite plate;

    private Interpolator inter;
    private Vector3 normalPos;

    public static RSShareButton GetInstance() {
        return instance;
    }

    void Awake() {
        instance = this;
        sprite = GetComponent<exSprite>();
        inter = GetComponent<Interpolator>();

        normalPos = transform.localPosition;
        float rightExtends = 0.0f;
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer rend in renderers) {
            rightExtends = Mathf.Max(rightExtends, rend.bounds.center.x);
        }
        // The resting x is the midpoint between the camera width and the rightmost child
        // renderer's bounds centre, so width 20 and centre 4 give x = 12. The y is fixed at 0.5.
        normalPos.x = (UIComponentCamera.cameraWidth + rightExtends) * 0.5f;
        normalPos.y = 0.5f;

        Hide();
    }

    public void Show() {
        BoxButtonListener.GetInstance().AddButton(this, 1);

        sprite.enabled = true;
        plate.enabled = true;

        inter.SetTo(normalPos);
        // The button starts 10 units right of its resting position, so the ShowUp interpolation
        // slides it in leftwards.
        transform.localPosition = normalPos + new Vector3(10.0f, 0);
        inter.SetFrom(transform.localPosition);

        inter.SetState(InterpolationState.ShowUp);
        inter.Play();

        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME), false);
    }

    public void Hide() {
        BoxButtonListener buttonListener = BoxButtonListener.GetInstance();
        if (buttonListener != null) {
            buttonListener.RemoveButton(this);
        }
        sprite.enabled = false;
        plate.enabled = false;
    }

    public override void Down() {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(SECOND_SPRITE_NAME), false);
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        transform.localScale = Vector3.one * 1.1f;
    }

    public override void Click() {
        Out();
        StartCoroutine(TakeShot());
    }

    private IEnumerator TakeShot()
    {
        //wait for next frame TExture2d will not set correct with oter waiting
        yield return new WaitForEndOfFrame();

        int resWidth = Screen.width;
        int resHeight = Screen.height;

        // RGB24 drops alpha. The texture is destroyed right after encoding because only the PNG
        // bytes are kept.
        Texture2D tex = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0, true);
        tex.Apply();

        byte[] bytes = tex.EncodeToPNG();
        UnityEngine.Object.Destroy(tex);

        // The suffix is drawn from 0..100499, so two shares can pick the same name and overwrite
        // the earlier file.
        string name = "SHSS" + UnityEngine.Random.Range(0, 100500).ToString() + ".png";
        string pathToImage = Path.Combine(Application.persistentDataPath, name);
        
        File.WriteAllBytes(pathToImage, bytes);

        // Only the bare file name is passed, not the full path. The score in the message is read
        // from the PlayerPrefsWrapper key "0/0".
        ElsarexAndroidPlugin.Instance.ShareScreen(name, "天天跳羊羊", "看起来温顺可爱的绵羊居然是毁灭世界的罪魁祸首！ 而唯一可以拯救这个世界的英雄珀尔修斯居然是一个穿着裤衩的大叔！体验最恶搞的跑酷！《天天跳羊羊》我的成绩是" + PlayerPrefsWrapper.GetInt(0 + "/" + 0).ToString() + "！快来挑战我吧！下载地址:http://www.game.example/index.html");
    }

    public override void Out() {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME), false);
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        transform.localScale = Vector3.one;
    }

    public AnimationCurve Curve {
        get {
            return inter.Curve;
        }
        set {
            inter.Curve = value;
        }
    }
}
