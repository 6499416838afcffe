/*
 * Glyph data for FontDrawer, held as parallel arrays indexed by glyph slot, plus a scale and a
 * line height.
 */
using UnityEngine;

public class Font : MonoBehaviour {

    /// <summary>
    /// For each slot, ids holds the character code, uvs the texture rectangle (x,y to z,w), vss the
    /// glyph size in z,w, and ofs the x,y draw offset and the z pen advance.
    /// </summary>
    [SerializeField] private int[] ids;
    [SerializeField] private Vector4[] uvs;
    [SerializeField] private Vector4[] vss;
    [SerializeField] private Vector3[] ofs;
    [SerializeField] private Vector2 scale;
    [SerializeField] private float lineHeight;
	
    public int[] IDs
    {
        get { return ids; }
        set { ids = value; }
    }
    public Vector4[] UVs
    {
        get { return uvs; }
        set { uvs = value; }
    }
    public Vector4[] VSs
    {
        get { return vss; }
        set { vss = value; }
    }
    public Vector3[] OFs
    {
        get { return ofs; }
        set { ofs = value; }
    }
    public Vector2 Scale
    {
        get { return scale; }
        set { scale = value; }
    }
    public float LineHeight
    {
        get { return lineHeight; }
        set { lineHeight = value; }
    }
}
