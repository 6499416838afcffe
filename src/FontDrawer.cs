/*
 * Builds a single-line text mesh from a Font, with one textured, vertex-coloured quad per known
 * character, centred on the object. It also runs in the editor. The mesh is created in Awake and
 * rebuilt on Awake, on a Text change, or on ForceGenerateMesh.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshRenderer)), RequireComponent(typeof(MeshFilter)), ExecuteInEditMode]

public class FontDrawer : MonoBehaviour {

    [SerializeField] private Font font;
    [SerializeField] private string text;
    [SerializeField] private Color color = Color.white;
    [SerializeField] private Vector2 scale = new Vector2(0.01f, 0.01f);
    private Mesh mesh;
	
    public Color Color
    {
        get { return color; }
        set { color = value; }
    }

    public string Text
    {
        get { return text; }
        set
        {
            // Setting the same string skips the rebuild. Color and Scale changes only show after
            // the next rebuild.
            if(text == value) return;
            text = value;
            GenerateMesh();
        }
    }
    public Material Material
    {
    	set 
    	{ 
    		Renderer _renderer = renderer;
    		_renderer.sharedMaterial = value;
    		// Uses the legacy renderer shortcut and turns off shadow casting and receiving.
    		_renderer.castShadows = false;
			_renderer.receiveShadows = false;
    	}
    }
    public Font Font
    {
        get { return font; }
        set { font = value; }
    }
    public Vector2 Scale
    {
        get { return scale; }
        set { scale = value; }
    }
    public Bounds BoundingBox
    {
        get { return mesh.bounds; }
    }

    public void ForceGenerateMesh()
    {
        GenerateMesh();
    }

    /// <summary>
    /// Only swaps the reference. Later rebuilds write into this mesh, but it is not put on the
    /// MeshFilter here, because that assignment only happens when mesh is null.
    /// </summary>
    public void SetExternalMesh(Mesh mesh)
    {
        this.mesh = mesh;
    }

    public Mesh CurrentMesh
    {
        get { return mesh; }
    }

    /// <summary>
    /// A pen walks rightwards in scaled font units, and y grows downward through negation. After
    /// the loop, every vertex is shifted so the line is centred.
    /// </summary>
    private void GenerateMesh()
    {
        if (font == null) return;

        int length = text.Length;
        int bufferSize = length * 4;
        List<Vector3> _vertices = new List<Vector3>(bufferSize);
        List<Vector2> _uv = new List<Vector2>(bufferSize);
        List<Color> _colors = new List<Color>(bufferSize);
        List<int> _triangles = new List<int>(bufferSize);

        float offsetX = 0f;
        float offsetY = 0f;
        int i = 0;
        int r = 0;

        while(i < length)
        {
            int _id = -1;
            // Linear search for the character among the font's ids. Characters with no match add
            // no quad and no advance.
            for (int j = 0, k = font.IDs.Length; j < k; j++)
            {
                if ((ushort)font.IDs[j] == (text[i]))
                {
                    _id = j;
                    break;
                }
            }

            if (_id < 0)
            {
                ++i;
                continue;
            }

            int l1 = r + 0;
            int l2 = r + 1;
            int l3 = r + 2;
            int l4 = r + 3;

            Vector4 uv = font.UVs[_id];
            Vector4 vs = font.VSs[_id];
            Vector3 of = font.OFs[_id];
            // Glyph size, offset and advance are scaled here; the x,y of vss is then overwritten
            // with the pen position plus the offset.
            vs.z *= scale.x;
            vs.w *= scale.y;
            of.x *= scale.x;
            of.y *= scale.y;
            of.z *= scale.x;

            vs.x = offsetX + of.x;
            vs.y = offsetY + of.y;

            // Quad corners go top-left, top-right, bottom-right, bottom-left. The last two reuse
            // coordinates already added.
            _vertices.Add(new Vector3(vs.x,          -vs.y,          0f));
            _vertices.Add(new Vector3(vs.x + vs.z,   -vs.y,          0f));
            _vertices.Add(new Vector3(_vertices[l2].x, -vs.y - vs.w,   0f));
            _vertices.Add(new Vector3(vs.x,          _vertices[l3].y, 0f));

            // UV corners follow the same order, from (x,y) to (z,w).
            _uv.Add(new Vector2(uv.x, uv.y));
            _uv.Add(new Vector2(uv.z, uv.y));
            _uv.Add(new Vector2(uv.z, uv.w));
            _uv.Add(new Vector2(uv.x, uv.w));

            _colors.Add(color);
            _colors.Add(color);
            _colors.Add(color);
            _colors.Add(color);

            // r is the quad's first vertex index, so the quad is drawn as triangles (0,1,2) and
            // (2,3,0).
            _triangles.Add(l1);
            _triangles.Add(l2);
            _triangles.Add(l3);
            _triangles.Add(l3);
            _triangles.Add(l4);
            _triangles.Add(l1);

            offsetX += of.z;

    		++i;
    		r+=4;
        }

        // Centres the line horizontally. For example, two glyphs advancing 0.5 each give a total
        // of 1.0, so every vertex moves by -0.5.
        offsetX = -offsetX * 0.5f;
        // Raises the line by half the scaled line height to centre it vertically.
        float offsetY2 = font.LineHeight * scale.y * 0.5f;

        for(int i1 = 0, i2 = _vertices.Count; i1 < i2; ++i1)
        {
            _vertices[i1] += new Vector3(offsetX, offsetY2, 0f);
        }

        // Creates and attaches the mesh if Awake has not already done so.
        if(mesh == null)
        {
            mesh = new Mesh();
            GetComponent<MeshFilter>().sharedMesh = mesh;
        }

        mesh.Clear();
        mesh.vertices = _vertices.ToArray();
        mesh.uv = _uv.ToArray();
        mesh.colors = _colors.ToArray();
        mesh.triangles = _triangles.ToArray();
        mesh.RecalculateBounds();
        mesh.name = "text (" + text + ")";
    }

    private void Awake()
    {
    
        if (mesh == null)
        {
            mesh = new Mesh();
            GetComponent<MeshFilter>().sharedMesh = mesh;
        }
        
       
        
        GenerateMesh();
    }
	
}
