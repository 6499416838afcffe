/*
 * Renders one leaderboard row: an avatar quad, position, name and score texts, a crown and frame
 * for the top three, and a highlight for the current player. Awake builds the avatar mesh and a
 * per-row clipping material, then clears the row. SetRecord, or its wrappers FromHighscoreInfo and
 * AddNew, fills the row, while Clear and Hide empty it. When needRectControl is set, Update keeps
 * the clip rectangle on the avatar, plate and text materials following the UI camera or the active
 * records parent.
 */
using UnityEngine;

public class LeaderboardRecord : MonoBehaviour {

	[SerializeField]
	private Renderer 	avatarRenderer;
	[SerializeField]
	private exSpriteFont positionText;
	[SerializeField]
	private exSpriteFont nameText;
	[SerializeField]
	private exSpriteFont recordText;
	[SerializeField]
	private exSprite 	avatarPlate;
	[SerializeField]
	private exSprite 	crown;
	[SerializeField]
	private exSprite 	avatarFrameUp;
	[SerializeField]
	private exSprite 	avatarFrameDown;
	[SerializeField]
	private exSprite 	avatarFrameLeft;
	[SerializeField]
	private exSprite 	avatarFrameRight;
	[SerializeField]
	private exSprite 	arrow;
	[SerializeField]
	private Transform 	shine;
	[SerializeField]
	private bool 		needRectControl = false;
	
	private Texture2D avatar;
	private Material material;
	private Material plateMaterial;
	private Material textMaterial;
	private exSprite plate;
	
	private Transform camTransform;
	
	private int position = 1;
	private int record = 100;
	private string userName = string.Empty;

	/// <summary>
	/// A single 1x1 texture, shared by all rows and created by the first Awake, stands in for a
	/// missing avatar.
	/// </summary>
	public static Texture2D EMPTY_TEXTURE;
	
	public static readonly string[] avatarOverNames = new string[]{
			"gold",
			"silver",
			"bronze"
	};
	
	public static readonly string[] crownNames = new string[]{
			"crown_gold",
			"crown_silver",
			"crown_bronze"
	};

	public int Position {
		get {
			return position;
		}
		set {
			position = value;
		}
	}

	public float Width {
		get {
			return plate.width * plate.scale.x;
		}
	}

	public float Height {
		get {
			return plate.height * plate.scale.y;
		}
	}

	void Awake () {
		if(EMPTY_TEXTURE == null)
		{
			EMPTY_TEXTURE = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			EMPTY_TEXTURE.name = "Avatar: EMPTY";
		}
		
		float width = 0.5f;
		float height = 0.5f;
		
		// Builds a 1x1 quad centered on the origin with full-texture UVs, made of the triangles
		// 0-1-2 and 2-3-0.
		Mesh temp = new Mesh();
		
		var vertices = new Vector3[4];
		var uvs = new Vector2[4];
		var tris = new int[6];

		vertices[0] = new Vector3(-1.0f * width,  -1.0f * height, 0);
		vertices[1] = new Vector3(1.0f * width,  -1.0f * height, 0);
		vertices[2] = new Vector3(1.0f * width,  1.0f * height, 0);
		vertices[3] = new Vector3(-1.0f * width,  1.0f * height, 0);
		uvs[0] = new Vector2(0.0f, 0.0f);
		uvs[1] = new Vector2(1.0f, 0.0f);
		uvs[2] = new Vector2(1.0f, 1.0f);
		uvs[3] = new Vector2(0.0f, 1.0f);
		tris[0] = 0; tris[1] = 1; tris[2] = 2;
		tris[3] = 2; tris[4] = 3; tris[5] = 0;
		temp.vertices = vertices;
		temp.uv = uvs;
		temp.triangles = tris;
		
		avatarRenderer.GetComponent<MeshFilter>().sharedMesh = temp;
		// A new material per row lets each avatar carry its own texture.
		material = new Material(Shader.Find("ex2D/Alpha Blended (Clipping)"));
		material.mainTexture = avatar;

		camTransform = GameObject.FindGameObjectWithTag("UI_Camera").camera.transform;

		Vector3 pos    = camTransform.position;
		// Clip rectangle: camera x, and camera y lowered by 0.8, plus a fixed 15 and 9 in the last
		// two components; Update recomputes it the same way.
		Vector4 rect   = new Vector4(pos.x, pos.y, 0, 0) + new Vector4(0, -0.8f , 15f, 9f);
		material.SetVector("_ClipRect", rect);
		avatarRenderer.sharedMaterial = material;
		avatarRenderer.enabled = true;
		
		plate = GetComponent<exSprite>();
		// These are shared materials, so setting the clip rectangle here changes it for every
		// renderer that uses them.
		plateMaterial = plate.GetComponent<Renderer>().sharedMaterial;
		plateMaterial.SetVector("_ClipRect", rect);
		textMaterial = nameText.GetComponent<Renderer>().sharedMaterial;
		textMaterial.SetVector("_ClipRect", rect);

		// Must come after the material and plate are set, since Clear uses both.
		Clear();
	}

	public void Hide(){
		foreach(exSpriteBase sp in GetComponentsInChildren<exSpriteBase>())
			sp.enabled = false;
		
		// Position -1, the same empty marker that Clear sets.
		position = -1;
		avatarRenderer.enabled = false;

		if(material != null) {
			material.mainTexture = null;
		}
		
	}

	void Show()
	{
		foreach(exSpriteBase sp in GetComponentsInChildren<exSpriteBase>())
			sp.enabled = true;
		
		avatarRenderer.enabled = true;		
	}

	/// <summary>
	/// Show runs first so that a hidden row becomes visible again; a null avatar falls back to the
	/// shared empty texture.
	/// </summary>
	public void SetRecord(int newPosition, Texture2D newAvatar, string newName, int newRecord) {
		Show();
		
		if(newAvatar == null) {
			newAvatar = EMPTY_TEXTURE;
		}
		
		position = newPosition;
		avatar= newAvatar;
		userName = newName;
		record = newRecord;

		// Positions above 999 display as an ellipsis, while the stored position stays exact.
		if(newPosition > 999)
		{
			positionText.text = "...";
		}else positionText.text = position.ToString();
		
		// Every text change needs ForceUpdateMesh to rebuild the sprite font's mesh.
		positionText.ForceUpdateMesh(positionText.GetComponent<MeshFilter>().sharedMesh);
	
		avatarRenderer.enabled = true;		
	
		material.mainTexture = avatar;

		// Names are cut to 20 characters, and scores are capped at 9999999.
		if(userName.Length > 20) {
			userName = userName.Substring(0, 20);
		} 
		
		nameText.text = userName;
		nameText.ForceUpdateMesh(nameText.GetComponent<MeshFilter>().sharedMesh);
		
		if(record > 9999999)
			record = 9999999;
		recordText.text = record.ToString();
		recordText.ForceUpdateMesh(recordText.GetComponent<MeshFilter>().sharedMesh);

		avatarPlate.enabled = true;
		
		// The background plate shows only on odd positions, so rows alternate, e.g. 1 and 3 are
		// shown and 2 is hidden.
		plate.enabled = position % 2 == 0 ? false : true;

		// Positions 1 to 3 index the name tables at position - 1, e.g. 2 picks "crown_silver",
		// "silver_up", "silver_down" and so on; the plain avatar plate is hidden for these rows.
		if(position > 0 && position < 4)
		{
			crown.enabled = true;
			foreach	(exSprite sp in avatarFrameUp.GetComponentsInChildren<exSprite>())
				sp.enabled = true;

			avatarPlate.enabled = false;
			
			crown.SetSprite(crown.atlas, crown.atlas.GetIndexByName(crownNames[position-1]), false);
			crown.ForceUpdateMesh(crown.GetComponent<MeshFilter>().sharedMesh);
			
			avatarFrameUp.SetSprite(avatarFrameUp.atlas, avatarFrameUp.atlas.GetIndexByName(avatarOverNames[position-1]+"_up"), false);
			avatarFrameUp.ForceUpdateMesh(avatarFrameUp.GetComponent<MeshFilter>().sharedMesh);
			avatarFrameDown.SetSprite(avatarFrameDown.atlas, avatarFrameDown.atlas.GetIndexByName(avatarOverNames[position-1]+"_down"), false);
			avatarFrameDown.ForceUpdateMesh(avatarFrameDown.GetComponent<MeshFilter>().sharedMesh);
			avatarFrameLeft.SetSprite(avatarFrameLeft.atlas, avatarFrameLeft.atlas.GetIndexByName(avatarOverNames[position-1]+"_left"), false);
			avatarFrameLeft.ForceUpdateMesh(avatarFrameLeft.GetComponent<MeshFilter>().sharedMesh);
			avatarFrameRight.SetSprite(avatarFrameRight.atlas, avatarFrameRight.atlas.GetIndexByName(avatarOverNames[position-1]+"_right"), false);
			avatarFrameRight.ForceUpdateMesh(avatarFrameRight.GetComponent<MeshFilter>().sharedMesh);
		}else
		{
			crown.enabled = false;
			foreach	(exSprite sp in avatarFrameUp.GetComponentsInChildren<exSprite>())
				sp.enabled = false;
		}

		// The current player is recognised by a name matching the user panel text, so any other
		// entry with the same name is highlighted too.
		bool isCurrentPlayer = newName == UserInfoPanel.instance.UserName.text;

		foreach(exSprite sp in shine.GetComponentsInChildren<exSprite>())
			sp.enabled = isCurrentPlayer;
		
		// The last saved position is compared with this one and logged; the arrow stays disabled
		// in both branches, and its scale is restored to the value read here.
		if (isCurrentPlayer && RSManager.curState != ResultScreenState.Hide)
		{
			Vector2 arrowScale = arrow.scale;
			
			int lastPos = RSAvatarsManager.LastSavedPos;
			DifType difType = DifType.NoDif;
			
			if (lastPos >= 0) {
				++lastPos;
				
				if (position != lastPos) {
					++lastPos;
					difType = position < lastPos ? DifType.Up : DifType.Down;
				}
				
				Debug.Log("++lastpos = " + lastPos + " curPOs = " + position);
			} else {
				Debug.Log("lastPos = " + lastPos);
				difType = DifType.Up;
			}
			
			arrow.enabled = false;
			
			arrow.scale = arrowScale;
		}
		else
			arrow.enabled = false;
	}

	public void FromHighscoreInfo(int pos, HighscoreInfo info) {
		SetRecord(pos, info.Avatar, info.Name, info.Score);
	}
	
	public void AddNew(int pos, RankingSets.InGameRankInfo info) {
		Texture2D res = null;
		
		// Uses the face texture when one exists, otherwise a new blank 100x100 texture; the
		// current player's entry takes the account head texture instead.
		if(info.Face2d != null && info.Face2d.Face.mainTexture != null)
		{
			res = info.Face2d.Face.mainTexture as Texture2D;
		}else res = new Texture2D(100, 100);
		
		if(info.Name == UserInfoPanel.instance.UserName.text)
			res = EditsAndSubmitofUserAccount.instance.Head1.mainTexture as Texture2D;
		
		// int.Parse throws a FormatException when the score is not an integer.
		SetRecord(pos, res, info.Name, int.Parse(info.score));
	}

	public void Clear() {
		position = -1;
		avatar = EMPTY_TEXTURE;
		userName = string.Empty;
		record = -1;
		
		// Each text mesh is rebuilt only when its text actually changes.
		if(positionText.text != string.Empty)
		{
			positionText.text = string.Empty;
			positionText.ForceUpdateMesh(positionText.GetComponent<MeshFilter>().sharedMesh);
		}
		
		if(avatar == null)
		{
			avatar = EMPTY_TEXTURE;
		}

		material.mainTexture = avatar;
		
		if(nameText.text != userName)
		{
			nameText.text = userName;
			nameText.ForceUpdateMesh(nameText.GetComponent<MeshFilter>().sharedMesh);
		}
		
		if(recordText.text != string.Empty)
		{
			recordText.text = string.Empty;
			recordText.ForceUpdateMesh(recordText.GetComponent<MeshFilter>().sharedMesh);	
		}

		// Hides the avatar, crown, both plates and the sprites under avatarFrameUp; the shine and
		// arrow keep their current state.
		avatarRenderer.enabled = crown.enabled = plate.enabled = avatarPlate.enabled = false;
		foreach	(exSprite sp in avatarFrameUp.GetComponentsInChildren<exSprite>())
			sp.enabled = false;
	}

	void Update () {
		if(!needRectControl)
			return;

		// While the scroll manager is enabled, the rectangle follows the UI camera; otherwise it
		// follows the world or friends records parent.
		if(LBScrollManager.Instance.enabled)
		{
			Vector3 pos    = camTransform.position;
			Vector4 rect   = new Vector4(pos.x, pos.y, 0, 0) + new Vector4(0, -0.8f , 15f, 9f);
			
			// Writes only on change; Unity's Vector4 inequality ignores differences smaller than
			// its tolerance.
			if(material.GetVector("_ClipRect") != rect)
			{
				material.SetVector("_ClipRect", rect);
				plateMaterial.SetVector("_ClipRect", rect);
				textMaterial.SetVector("_ClipRect", rect);
			}
		}else
		{
			Vector4 rect = Vector4.zero; 

			if(LBScrollManager.Instance.isWorld)
			{
				rect   = new Vector4(0, -0.8f , 15f, 9f) + new Vector4(LBScrollManager.Instance.RecordsWorldParent.position.x, LBScrollManager.Instance.RecordsWorldParent.position.y, 0, 0);
			}else{
				rect   = new Vector4(0, -0.8f , 15f, 9f) + new Vector4(LBScrollManager.Instance.RecordsFriendParent.position.x, LBScrollManager.Instance.RecordsFriendParent.position.y, 0, 0);
			}

			if(material.GetVector("_ClipRect") != rect)
			{
				material.SetVector("_ClipRect", rect);
				plateMaterial.SetVector("_ClipRect", rect);
				textMaterial.SetVector("_ClipRect", rect);
			}
		}
	}
	
	
}
