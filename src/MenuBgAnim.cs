/*
 * Drives the main-menu background: a set of ModelSheme animations, the play button and a plaque
 * that shows the survival record. Awake sets the singleton, hides the object at zero scale, wires
 * animation events and parents the button model under the button root. OnShow activates everything
 * and starts the start or midStart animation; scale and positions are restored a few frames later,
 * or at once for midStart. UpdateProgress reads the survival progress and, when it is positive,
 * builds a skinned mesh that merges the border plaque with generated digit geometry. AnimEvent
 * switches the border to its wind animation and reacts to the showed event.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuBgAnim : MonoBehaviour, IAnimEventListener
{

    private const string ANIM_NAME_HITLONG_NAME = "start";

    // 动画播放结束
    private const string ANIM_EVENT_SHOWED = "showed";

    /// <summary>
    /// Used by index: 0 explosion, 1 source of the showed event, 2 border, 3 button model, 4 button
    /// root. Awake and InitButton depend on this order.
    /// </summary>
    [SerializeField] private ModelSheme[] animClips;

    [SerializeField] private Digit recordText;
    [SerializeField] private exSprite recordMLetter;
    /// <summary>
    /// Combined plaque mesh built at runtime by UpdateProgress; OnDestroy destroys it.
    /// </summary>
    private Mesh recordBorderMesh;
    /// <summary>
    /// The border's original mesh and materials, captured on the first UpdateProgress. Later
    /// rebuilds start from the unmodified mesh rather than from the previous combined one.
    /// </summary>
    private Mesh borderBaseMesh;
    private Material[] borderBaseMaterials;

    /// <summary>
    /// Cleared by InitMenu. Until then, Update counts frames after OnShow.
    /// </summary>
    private bool firstPlay = true;

    public MenuBackState state { get; private set; }
    public static MenuBgAnim Instance { get; private set; }

    private ModelSheme border;
    private ModelSheme explosion;

    private ModelSheme buttonRoot;
    private ModelSheme buttonModel;
    private MainMenuPlayButton button;
    public GameObject back;
    // init method
    public void Awake()
    {
        Instance = this;

        // The menu stays invisible at zero scale until InitMenu sets the scale to one.
        transform.localScale = Vector3.zero;

        animClips[1].AddEvent(ANIM_EVENT_SHOWED, ANIM_NAME_HITLONG_NAME, this);

        explosion = animClips[0];

        // InitButton must run first, because it fills buttonModel, which the next lines use.
        InitButton();
        buttonRoot = this.animClips[4];
        buttonRoot.AddObjectToParent(this.buttonModel.transform, 0);

        // animClips[2] -> border
        border = animClips[2];

        // Both border events reach AnimEvent, which handles any border event the same way.
        border.AddEvent("afterStart", ANIM_NAME_HITLONG_NAME, this);
        border.AddEvent("afterMidStart", "midStart", this);
    }

    private void Start()
    {
        if (recordText != null)
        {
            // Named objects 2 to 4 of the border belong to the record plaque and are shown and
            // hidden together with the digits.
            recordText.gameObject.SetActiveRecursively(false);
            recordMLetter.gameObject.SetActiveRecursively(false);
            this.border.GetNamedObjects()[2].gameObject.SetActiveRecursively(false);
            this.border.GetNamedObjects()[3].gameObject.SetActiveRecursively(false);
			this.border.GetNamedObjects()[4].gameObject.SetActiveRecursively(false);
        }

        UpdateProgress();
    }

    public void UpdateProgress()
    {
        if (recordText != null)
        {
            recordText.gameObject.SetActiveRecursively(false);
            recordMLetter.gameObject.SetActiveRecursively(false);
            this.border.GetNamedObjects()[2].gameObject.SetActiveRecursively(false);
            this.border.GetNamedObjects()[3].gameObject.SetActiveRecursively(false);
			this.border.GetNamedObjects()[4].gameObject.SetActiveRecursively(false);
        }
        // The progress of level 0 in the survival pack is used as the record. A value of zero or
        // less keeps the plaque hidden and ends here.
        int recordValue = LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0);
        print("RecordValue:" + recordValue);

        if (recordValue <= 0)
        {
            if (recordText != null)
            {
                recordText.gameObject.SetActiveRecursively(false);
                recordMLetter.gameObject.SetActiveRecursively(false);
                this.border.GetNamedObjects()[2].gameObject.SetActiveRecursively(false);
                this.border.GetNamedObjects()[3].gameObject.SetActiveRecursively(false);
				this.border.GetNamedObjects()[4].gameObject.SetActiveRecursively(false);
            }
            return;
        }
        if (recordText != null)
        {
            recordText.gameObject.SetActiveRecursively(true);
            recordMLetter.gameObject.SetActiveRecursively(true);
            this.border.GetNamedObjects()[2].gameObject.SetActiveRecursively(true);
            this.border.GetNamedObjects()[3].gameObject.SetActiveRecursively(true);
			this.border.GetNamedObjects()[4].gameObject.SetActiveRecursively(true);
        }
        else
        {
            return;
        }
        recordText.SetNumber(1, true);
        MeshFilter mf = recordText.GetComponent<MeshFilter>();
        Renderer r = recordText.GetComponent<Renderer>();

        // The same filter's shared mesh is read again on each pass, after SetNumber has been
        // called for that digit.
        Mesh baseCH = mf.sharedMesh;
        string text = recordValue.ToString();

        List<Vector3> verticeList = new List<Vector3>(text.Length * 4);
        List<Vector2> uvList = new List<Vector2>(verticeList.Count);
        List<Color32> colorList = new List<Color32>(verticeList.Count);
        List<int> triangleList = new List<int>(verticeList.Count);

        int[] triangles = baseCH.triangles;
        int trianglesOffset = 0;
        float lengthCounter = 0.0f;

        // Digits are laid out left to right. Each digit's vertices are shifted by the running
        // width, which then grows by that digit's largest x. For 42, the 4 sits at offset 0 and
        // the 2 starts at the 4's largest x.
        for (int i = 0, Size = text.Length; i < Size; i++)
        {
            //Get meshDigit
            Mesh meshDigit = baseCH;
            if (i < Size)
            {
                char value = text[i];
                int iValue = 0;
                int.TryParse(value.ToString(), out iValue);
                recordText.SetNumber(iValue, false);
            }
            else
            {
                meshDigit = recordMLetter.GetComponent<MeshFilter>().sharedMesh;
            }
            // Mesh.vertices returns a copy, so shifting these values leaves the shared mesh
            // unchanged.
            Vector3[] baseVertices = meshDigit.vertices;
            //iLetter
            float letterWidth = float.MinValue;

            for (int j = 0, jSize = baseVertices.Length; j < jSize; j++)
            {
                Vector3 v = baseVertices[j];
                if (letterWidth < v.x)
                {
                    letterWidth = v.x;
                }
                v.x += lengthCounter;
                baseVertices[j] = v;
            }
            lengthCounter += letterWidth;

            //Size of "triangles" of single mesh
            for (int j = 0, jSize = triangles.Length; j < jSize; j++)
                triangles[j] += trianglesOffset;
            trianglesOffset = baseVertices.Length;

            verticeList.AddRange(baseVertices);
            uvList.AddRange(meshDigit.uv);
            colorList.AddRange(meshDigit.colors32);
            triangleList.AddRange(triangles);
        }
        Material[] rBaseMat = r.sharedMaterials;

        //BorderMesh---------------------------------------------------------
        //Get borderBone from Bones of border
        Transform borderBone = this.border.GetNamedObjects()[2].transform;
        SkinnedMeshRenderer skinMeshRenderer = borderBone.GetComponent<SkinnedMeshRenderer>();

        BoneWeight[] boneWeights = new BoneWeight[verticeList.Count];

        if (borderBaseMesh == null)
        {
            borderBaseMesh = skinMeshRenderer.sharedMesh;
            borderBaseMaterials = skinMeshRenderer.GetComponent<Renderer>().sharedMaterials;
        }
        Mesh bottomBaseCH = borderBaseMesh;
        Matrix4x4[] bindposes = bottomBaseCH.bindposes;
        // The clone is only a container: its vertices, weights, UVs, colors and triangles are
        // overwritten below, and it takes the border's bindposes.
        Mesh newMeshDigit = (Mesh)GameObject.Instantiate(baseCH);
        newMeshDigit.bindposes = bindposes;

        // The small values land in the bottom row, so MultiplyPoint divides each point by 1 +
        // 0.075x + 0.0065y. For x=2, y=0 the divisor is 1.15.
        Matrix4x4 transmatrix = new Matrix4x4();
        transmatrix.SetColumn(0, new Vector4(1, 0, 0, 0.15f / 2));
        transmatrix.SetColumn(1, new Vector4(0, 1, 0, 0.013f / 2));
        transmatrix.SetColumn(2, new Vector4(0, 0, 1, 0));
        transmatrix.SetColumn(3, new Vector4(0, 0, 0, 1));

        Transform boneObj = this.border.GetNamedObjects()[1].transform;
        Matrix4x4 bonemartix = new Matrix4x4();
        // After that, each digit vertex is moved 0.95 down and rotated by -4 degrees.
        bonemartix.SetTRS(new Vector3(0, -0.95f, -0), Quaternion2DHelper.RotationWithDegrees(-4), Vector3.one);

        for (int i = 0, Size = verticeList.Count; i < Size; i++)
        {
            Vector3 vert = verticeList[i];
            BoneWeight boneWeight = new BoneWeight();
            boneWeight.boneIndex0 = 0;
            boneWeight.boneIndex1 = 1;
            // Every vertex is bound to bones 0 and 1. Vertices above y=0 split the weight evenly;
            // those at or below it give bone 1 a weight of 0.75.
            if (vert.y > 0)
            {
                boneWeight.weight0 = 0.5f;
                boneWeight.weight1 = 0.5f;
            }
            else
            {
                boneWeight.weight0 = 0.25f;
                boneWeight.weight1 = 0.75f;
            }
            // Subtracting half the total width centres the digits on x=0 before the two
            // transforms.
            vert.x -= lengthCounter * 0.5f;
            Vector3 vert2 = transmatrix.MultiplyPoint(vert);
            verticeList[i] = bonemartix.MultiplyPoint(vert2);
            boneWeights[i] = boneWeight;
        }
        newMeshDigit.vertices = verticeList.ToArray();
        newMeshDigit.boneWeights = boneWeights;
        newMeshDigit.uv = uvList.ToArray();
        newMeshDigit.colors32 = colorList.ToArray();
        newMeshDigit.triangles = triangleList.ToArray();
        newMeshDigit.RecalculateBounds();

        Vector3[] locateVer = newMeshDigit.vertices;
        // The bounds centre is recomputed after the transforms, and x is shifted by it so the
        // distorted digits are centred again.
        float borderX = newMeshDigit.bounds.center.x;
        for (int i = 0, Size = locateVer.Length; i < Size; i++)
        {
            Vector3 locaVert = locateVer[i];
            locaVert.x -= borderX;
            locateVer[i] = locaVert;
        }
        newMeshDigit.vertices = locateVer;
        // The border mesh comes first and the digits second; the submesh order must match matList,
        // which lists border materials and then digit materials.
        Mesh[] mesharray = { bottomBaseCH, newMeshDigit };

        List<Material> matList = new List<Material>();
        matList.AddRange(borderBaseMaterials);
        matList.AddRange(rBaseMat);
        List<Vector3> lstVertice = new List<Vector3>();
        List<Vector2> lstUV = new List<Vector2>();
        List<BoneWeight> lstBW = new List<BoneWeight>();
        List<Color32> lstColor = new List<Color32>();

        for (int i = 0, Size = mesharray.Length; i < Size; i++)
        {
            lstVertice.AddRange(mesharray[i].vertices);
            lstUV.AddRange(mesharray[i].uv);
            lstBW.AddRange(mesharray[i].boneWeights);
            Color32[] vColor = mesharray[i].colors32;
            // A mesh without vertex colors gets default colors, so the color array keeps one entry
            // per vertex.
            if (vColor == null || vColor.Length == 0)
                vColor = new Color32[mesharray[i].vertexCount];
            lstColor.AddRange(vColor);
        }
        // newMeshDigit was only staging; its data has already been copied into the lists.
        GameObject.Destroy(newMeshDigit);
        recordBorderMesh = new Mesh();
        recordBorderMesh.vertices = lstVertice.ToArray();
        recordBorderMesh.uv = lstUV.ToArray();
        recordBorderMesh.boneWeights = lstBW.ToArray();
        recordBorderMesh.colors32 = lstColor.ToArray();

        // There is one submesh per source mesh. Each source's triangle indices are shifted by the
        // vertex count of the meshes before it: with a 100-vertex border, the digit triangles
        // start at index 100.
        recordBorderMesh.subMeshCount = mesharray.Length;
        int trianglesOffset_1 = 0;
        for (int i = 0, Size = mesharray.Length; i < Size; i++)
        {
            int[] tri = mesharray[i].triangles;
            for (int j = 0, jSize = tri.Length; j < jSize; j++)
                tri[j] += trianglesOffset_1;
            trianglesOffset_1 += mesharray[i].vertexCount;
            recordBorderMesh.SetTriangles(tri, i);
        }
        // Bindposes come from the border mesh; the digit weights use bone indices 0 and 1 from the
        // same set.
        recordBorderMesh.bindposes = bottomBaseCH.bindposes;
        skinMeshRenderer.sharedMesh = recordBorderMesh;
        skinMeshRenderer.GetComponent<Renderer>().sharedMaterials = matList.ToArray();
    }

	private int updateCounter;

	private bool onShow;
	
	private void Update()
	{
		// Once shown, the menu waits until the fourth counted frame before InitMenu restores scale
		// and positions.
		if(firstPlay && onShow)
		{
			++updateCounter;
			
			if(updateCounter > 3)
				InitMenu();
		}
	}

    /// <summary>
    /// Every clip is stopped and restarted with one name: start by default, or midStart for
    /// MidStart, which also calls InitMenu immediately.
    /// </summary>
    public void SetAnimState(MenuBackAnimState menuState)
    {
        string animName = ANIM_NAME_HITLONG_NAME;
        switch (menuState)
        {
            case MenuBackAnimState.MidStart:
                animName = "midStart";
                InitMenu();
                break;
            default:
                break;
        }

        for (int i = 0, Size = animClips.Length; i < Size; i++)
        {
            ModelSheme scheme = animClips[i];
            scheme.CurAnimStop();
            scheme.Play(animName);
        }

    }

    private void InitMenu()
    {
        transform.localScale = Vector3.one;
        firstPlay = false;
        SetPositions();
    }

    private void InitButton()
    {
        if (this.button == null)
        {
            this.buttonModel = this.animClips[3];
            this.button = this.buttonModel.GetComponent<MainMenuPlayButton>();
        }
    }

    internal void OnShow()
    {
        onShow = true;
        gameObject.SetActiveRecursively(true);

        button.Show();

        // When the first camera's aspect is below 1.4, explosion named objects 1 to 4 are hidden.
        if(Camera.allCameras[0].aspect < 1.4f)
        {
            Transform[] trans = this.explosion.GetNamedObjects();
            
            for (int i = 1; i < 5; ++i)
    		{
                trans[i].gameObject.SetActiveRecursively(false);
    		}
        }


        // The MainComics flag chooses between the midStart and start entry animations.
        if (MainMenuStats.MainComics)
        {
            SetAnimState(MenuBackAnimState.MidStart);
        }
        else
        {
            SetAnimState(MenuBackAnimState.Start);
        }
    }

    public void SetPositions()
    {
        // Wanna use bounds from OrthoCamera?
        Camera cm = Camera.allCameras[0];
        // Half the visible width in world units for an orthographic camera.
        float maxCamBoundsX = cm.orthographicSize * cm.aspect;

        float buttonoffsetX = maxCamBoundsX - 5.7f;

        float targetAspect = 1.7777778f;
        float aspectRange = targetAspect - (4f / 3f);

        Vector3 curPos = transform.position;
        // The offset scales with aspect. At 16:9 the factor is 1, giving -0.15 times the half
        // width; at 4:3 it is 0, putting the menu at x=0.
        curPos.x = maxCamBoundsX * -0.15f * (1.0f - ((targetAspect - cm.aspect) / aspectRange));
        transform.position = curPos;

        Vector3 buttonPos = transform.position;
        // The button sits 5.7 units in from the right edge, 0.45 of the orthographic size below
        // centre, and 6 lower on z than the menu.
        buttonPos.x = buttonoffsetX;
        buttonPos.y = cm.orthographicSize * -0.45f;
        buttonPos.z = curPos.z - 6.0f;
        buttonRoot.transform.position = buttonPos;
    }

    internal void OnHide(bool gcControl = true)
    {
        gameObject.SetActiveRecursively(false);

        InitButton();
        button.Hide();

        // Passing false hides the menu without calling SignInGPG(false).
        if (gcControl)
        {
            ElsarexAndroidPlugin.Instance.SignInGPG(false);
        }
    }

    #region IAnimEvents implementation
    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {

        // Any event from the border, whatever its name, restarts it on windMove; only events from
        // other schemes reach the switch.
        if (mdScheme == border)
        {
            border.CurAnimStop();
            border.Play("windMove");
            return;
        }
        switch (eventName)
        {
            case ANIM_EVENT_SHOWED:
                 ElsarexAndroidPlugin.Instance.SignInGPG(false);
                 break;
        }
                
    }

    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
    }
    #endregion

    //clear memory
    void OnDestroy()
    {
        // The combined plaque mesh was created at runtime, so it is destroyed here along with the
        // singleton reference.
        GameObject.Destroy(recordBorderMesh);
        Instance = null;
    }
}
