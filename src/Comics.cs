/*
 * Shows full-screen comic pages as one tappable box button, with a single instance kept in a
 * static field that Awake sets. ShowTexture loads a page's ModelSheme prefab from Resources and
 * marks the page as viewed in PlayerPrefs under "comics_" plus its index. Show then instantiates
 * that prefab, plays it in front of the first camera and masks the cameras to this object's layer.
 * A click either fast-forwards the animation or calls Hide. Hide destroys the page, restores the
 * cameras, notifies and clears the listeners, and runs the completion action.
 * ShowTextureWithDelegate sets that action only after ShowTexture, because ShowTexture clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Comics : BoxButton
{
	private static Comics instance;
	private CameraManager cmMask;
	private List<IComicsListener> listeners;
	private Action completitionHandler;

    private const String PREF_COMICS = "comics_";
	public const string EVENT_HIDE = "hide";

    private static readonly string[] TEXTURE_PATHS = 
    {
        "_comics/1_intro",
        "_comics/2_cant_stop",
        "_comics/3_barrier",
        "_comics/4_sheep",
        "_comics/5_powerlifter",
        "_comics/6_sheep_pullers",
        "_comics/7_cow_thrower",
        "_comics/8_hermes",
        "_comics/9_final"
    };
    /// <summary>
    /// Derived from TEXTURE_PATHS, so adding a path also widens the valid indices and the range
    /// that SetAllComicsAsViewed walks.
    /// </summary>
    public static readonly int COMICS_QUANTITY = TEXTURE_PATHS.Length;
	
	/// <summary>
	/// -1 means no page is loaded yet, so the first ShowTexture call with any index always loads.
	/// </summary>
	private int curTextureIndex = -1;
	private Camera cam;
    private ModelSheme prefabModelScheme;
	/// <summary>
	/// Holds the page instantiated by Show; UnloadComics destroys it and OnDestroy clears the
	/// static reference.
	/// </summary>
	private static ModelSheme instModelScheme;

	private void Start()
	{
		PlayerPrefsWrapper.SetFloat("LevelGoal", 0);
	}
	//===================
	//	public methods
	//===================
	public static Comics Instance {
		get {
			return instance;
		}
	}
	
	private bool showed;
	public bool Showed {
		get {
			return showed;
		}
	}
	
	public static bool IsComicsShowed(int index)
	{
        return PlayerPrefsWrapper.HasKey(PREF_COMICS + index);
	}
	//===================
	//	MonoBehaviour
	//===================
	private void OnDestroy()
	{
		instModelScheme = null;
		instance = null;
	}
	//===================
	//	Logic
	//===================
	private void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 2);

		enabled = true;
		gameObject.SetActiveRecursively(true);
		showed = true;
		
		renderer.enabled = false;
		
		instModelScheme = (ModelSheme)Instantiate(prefabModelScheme);
		Transform t = instModelScheme.transform;
		t.parent = transform;
		t.localPosition = new Vector3(0, 0, 0);
		// Scale is the aspect ratio relative to 4:3, capped at 1.14; for example 16:9 gives 1.778
		// / 1.333 = 1.333, capped to 1.14, while 4:3 gives exactly 1.
		float scl = Camera.allCameras[0].aspect / 1.3333334f; // менять булет в зависимости от соотношения сторон на бумаге
        scl = Mathf.Min(1.14f, scl);
		t.localScale = new Vector3(scl, scl, 1);
		instModelScheme.SetCurAnimSpeed(1);
		instModelScheme.Play();
		
		// Puts the comic 2 units along z from the first camera, so it renders in front of that
		// camera.
		transform.position = Camera.allCameras[0].transform.position + new Vector3(0, 0, 2);
		
		// Masks the cameras to this object's layer; RevertCameras in Hide undoes it.
		cmMask.SetCameraMask(gameObject.layer, 0);
	}
	
	public void Hide()
	{
		BoxButtonListener.GetInstance().RemoveButton(this);
		
		gameObject.SetActiveRecursively(false);
		showed = false;
        UnloadComics();
		cmMask.RevertCameras();
		SendEvent(EVENT_HIDE);
		// Listeners are cleared after the hide event, so each registration receives at most one
		// hide notification.
		listeners.Clear();

		// The handler is null when the page was opened through plain ShowTexture; that case only
		// logs a stack trace.
		if (completitionHandler != null) {
			completitionHandler();
		} else {
			Debug.Log("NULL completitionHandler in comics" + StackTraceUtility.ExtractStackTrace());
		}
	}
	
	public void ShowTexture(ComicsPicture picture)
	{
		ShowTexture((int)picture);
	}
	public void ShowTexture(int index)
	{
		// Asking again for the current index skips the reload and the viewed flag and re-shows the
		// already loaded prefab.
		if(curTextureIndex != index)
		{
            UnloadComics();
            curTextureIndex = index;
            string comicsResource = TEXTURE_PATHS[curTextureIndex];
            UnityEngine.Object res = Resources.Load(comicsResource, typeof(ModelSheme));
            if (res != null)
            {
                prefabModelScheme = (ModelSheme) res;
            }
            SetIsViewed(curTextureIndex);
		}
		Show();
		// Cleared after Show so a plain ShowTexture call never fires an action left over from an
		// earlier page.
		completitionHandler = null;
	}

    public void ShowTextureWithDelegate(int index, Action completitionAction)
    {
        ShowTexture(index);
		completitionHandler = completitionAction;
    }
    private static void SetIsViewed(int comicsIndex)
    {
        PlayerPrefsWrapper.SetInt(PREF_COMICS + comicsIndex, 1);
    }

    /// <summary>
    /// true writes the viewed key for every index from 0 to COMICS_QUANTITY-1; false deletes those
    /// keys, so IsComicsShowed then returns false for each.
    /// </summary>
    public static void SetAllComicsAsViewed(bool val)
    {
        int trackComics = COMICS_QUANTITY;
        for (int i = 0; i < trackComics ; i++)
        {
            if (val)
            {
                SetIsViewed(i);
            }
            else
            {
                PlayerPrefsWrapper.DeleteKey(PREF_COMICS + i);
            }
        }
    }
    private void UnloadComics()
    {
        if (instModelScheme != null)
        {
            DestroyImmediate(instModelScheme.gameObject);
            // Unloading runs after DestroyImmediate, so the destroyed page's assets are no longer
            // referenced when Unity sweeps unused assets.
            Resources.UnloadUnusedAssets();
        }
    }
	
	#region BUTTON
	public override void Down(){}
	
	public override void Click()
	{
		// While the animation is under 90% done and still playing, a click sets speed 100 to rush
		// it; for example time 3 of length 10 gives 0.3, so it speeds up. A click once the ratio
		// reaches 0.9, or once playback stops, hides the page.
		if(instModelScheme.GetCurAnimTime() / instModelScheme.GetCurAnimLenght() < 0.9f && instModelScheme.IsPlaying())
		{
			instModelScheme.SetCurAnimSpeed(100);
		}
		else
		{
			Hide();
		}
	}
	
	public override void Out(){}
	#endregion
	
	public void DestroyComics() {
		UnloadComics();
		Destroy(renderer.sharedMaterial);
		
		Destroy(gameObject);
	}
	
	#region UNITY
	private void Awake()
	{
		instance = this;
		listeners = new List<IComicsListener>();
		
		cmMask = new CameraManager();
		
		cam = GameObject.FindGameObjectWithTag("UI_Camera").camera;
		
		// The quad is fitted to a texture aspect of 1.5609756. On a wider camera the width
		// shrinks, otherwise the height shrinks. For example, orthographic size 5 with aspect
		// 1.778 gives count 8.89; 1.778 > 1.56, so width = 7.8 and height = 5.
		float camHeight = cam.orthographicSize;
		float count = camHeight * cam.aspect;

		
		float camAspect = cam.aspect;
		float textureAspect = 1.5609756f;
		float width = count;
		float height = camHeight;
		
		if(camAspect > textureAspect)
		{
			width = camHeight * textureAspect;
		}
		else
		{
			height = count / textureAspect;
		}
		Mesh m = new Mesh();
		Vector3[] verts = new Vector3[4];
		Vector2[] uvs = new Vector2[4];
		int[] tris = new int[6];
		
		// The x extent comes from height and the y extent from width; with the UVs below, u runs
		// along -y and v along +x, so the texture is mapped a quarter turn.
		verts[0] = new Vector3(-1.00f * height, -1.00f * width, 0);
		verts[1] = new Vector3( 1.00f * height, -1.00f * width, 0);
		verts[2] = new Vector3( 1.00f * height,  1.00f * width, 0);
		verts[3] = new Vector3(-1.00f * height,  1.00f * width, 0);

		uvs[0] = new Vector2(1, 0);
		uvs[1] = new Vector2(1, 1);
		uvs[2] = new Vector2(0, 1);
		uvs[3] = new Vector2(0, 0);
		
		// Two triangles, 0-1-2 and 2-3-0, cover the quad.
		tris[0] = 0;
		tris[1] = 1;
		tris[2] = 2;
		tris[3] = 2;
		tris[4] = 3;
		tris[5] = 0;
		
		m.vertices = verts;
		m.uv = uvs; 
		m.triangles = tris;
		
		GetComponent<MeshFilter>().sharedMesh = m;

        Material sharedMaterial = new Material(Shader.Find("Custom/Atlas/Flat"));
        renderer.sharedMaterial = sharedMaterial;
		
		// The hit area spans the whole camera view (2*count by 2*camHeight), centred by negative
		// half offsets, so a tap anywhere reaches Click.
		offset_x = (this.width = count * 2) / -2f;
		offset_y = (this.height = camHeight * 2) / -2f;
	}
	#endregion
	
	#region EVENTS
	public void AddListener(IComicsListener listener)
	{
		// A listener that is already registered is ignored, so it is never notified twice.
		if(!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}
	
	public void RemoveListener(IComicsListener listener)
	{
		if(listeners.Contains(listener))
		{
			listeners.Remove(listener);
		}
	}	
	
	private void SendEvent(string eventName)
	{
		int count = listeners.Count;
		for(int i = 0; i < count; i++)
		{
			listeners[i].ComicsAnimEvent(eventName);
		}
	}
	#endregion
}
