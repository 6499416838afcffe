/*
 * A pressable flag for one player on a board. setAvatar puts that player's picture on a quad mesh,
 * and Show and Hide register or unregister the flag with BoxButtonListener, along with its
 * collider and child sprites. A short tap opens the UserInfo popup at the flag. Down also starts a
 * countdown that Update runs each frame while the inherited `down` flag stays set. If the
 * countdown ends before release, the full LevelUserInfo view opens for Uid and the popup closes.
 */
using UnityEngine;

public class FlagPlayer : BoxButton
{
	public exSprite FlagBg;
	public Renderer Avatar;

	public string Meters;
	public string Name;
	public string Uid;
	public bool IsFriend;
	
    /// <summary>
    /// isPressUpdate says whether a long-press countdown is running; pressTime holds the seconds
    /// left, and -1 means idle.
    /// </summary>
    private bool isPressUpdate = false;
    private float pressTime = -1f;
	
	public bool HasSendAdd;
	
	
	void Start()
	{
		HasSendAdd = false;
	}
	
	public void setAvatar(Texture2D avatar)
	{
		// Each call builds a new mesh and material, so flags never share an avatar texture.
		Mesh mesh = new Mesh();

		Vector3[] v = new Vector3[4];
		Vector2[] uv = new Vector2[4];
		int[] tri = new int[6];

		#region Vertex

		// These are half-extents, so the quad spans -0.48 to 0.48, which is 0.96 units a side.
		float w = 0.48f;
		float h = 0.48f;
		v[0] = new Vector3(-1f * w, -1f * h, 0);
		v[1] = new Vector3(1f * w, -1f * h, 0);
		v[2] = new Vector3(1f * w, 1f * h, 0);
		v[3] = new Vector3(-1f * w, 1f * h, 0);

		#endregion

		#region Uv
		
    	uv[0] = new Vector2(0, 0);
		uv[1] = new Vector2(1, 0);
		uv[2] = new Vector2(1, 1);
		uv[3] = new Vector2(0, 1);

		#endregion

		#region Triangle

		// Two triangles, (0,1,2) and (2,3,0), cover the quad, and the UVs map the whole texture
		// onto it.
		tri[0] = 0;
		tri[1] = 1;
		tri[2] = 2;
		tri[3] = 2;
		tri[4] = 3;
		tri[5] = 0;

		#endregion

		mesh.vertices = v;
		mesh.uv = uv;
		mesh.triangles = tri;

        Avatar.GetComponent<MeshFilter>().sharedMesh = mesh;
        Material ma = new Material(Shader.Find("Custom/Atlas/Flat"));
        ma.mainTexture = avatar;
		Avatar.sharedMaterial = ma;

		Avatar.enabled = true;
	}

	public void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 0);
		collider.enabled = true;
		exSpriteBase[] sprites = GetComponentsInChildren<exSpriteBase>();
		foreach(exSpriteBase e in sprites)
		{
			e.enabled = true;
		}
	}
	
	public void Hide()
	{
		BoxButtonListener.GetInstance().RemoveButton(this);
		collider.enabled = false;
		exSpriteBase[] sprites = GetComponentsInChildren<exSpriteBase>();
		foreach(exSpriteBase e in sprites)
		{
			e.enabled = false;
		}
	}

	public override void Click()
	{
        Out();
		UserInfo.Instance.ShowInfo(transform.position, GetComponent<FlagPlayer>());
	}

	public override void Down()
	{
		// The flag grows by 5% as press feedback; Out restores it.
		transform.localScale = Vector3.one * 1.05f;
		
		// The press must be held for 1.5 seconds to count as a long press.
		pressTime = 1.5f;
        isPressUpdate = true;
	}

	public override void Out()
	{
		transform.localScale = Vector3.one;
	}

    // long press opens the player's info
    void Update()
    {
        if (isPressUpdate)
        {
            // A release before the time runs out cancels the long press.
            if (!down)
            {
                pressTime = -1;
                isPressUpdate = false;
                return;
            }

            if (pressTime > 0)
            {
                // At 60 frames per second, 1.5 seconds takes about 90 frames.
                pressTime -= Time.deltaTime;
            }
            else
            {
				
				Debug.Log("show this info");
				LevelUserInfo.instance.OpenUserInfo(Uid);
                UserInfo.Instance.HideInfo();
                pressTime = -1;
                isPressUpdate = false;
            }
        }
    }
}
