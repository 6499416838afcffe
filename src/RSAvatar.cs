/*
 * Displays one leaderboard avatar on a quad built in Start: ShowRecord puts a given texture on it
 * and turns the child exPlane sprites on, ShowEmpty shows only the fallback texture, and Hide
 * turns off the planes and renderer. The material is created in Start, so ShowEmpty and ShowRecord
 * need Start to have run first.
 */
using UnityEngine;

public class RSAvatar : MonoBehaviour
{
    private Renderer selfRenderer;
    /// <summary>
    /// Looks the renderer up on first use and caches it for later calls.
    /// </summary>
    private Renderer SelfRenderer
    {
        get
        {
            if (selfRenderer == null)
            {
                selfRenderer = renderer;
            }
            return selfRenderer;
        }
    }

    private MeshFilter selfMFilter;
    private MeshFilter SelfMFilter
    {
        get
        {
            if (selfMFilter == null)
            {
                selfMFilter = GetComponent<MeshFilter>();
            }
            return selfMFilter;
        }
    }

    [SerializeField]
    private exSprite positionMarker;
    [SerializeField]
    private exSpriteFont positionText;

    [SerializeField]
    private Texture2D facebookTexture;

    private Material avatarMat;

    public void ShowEmpty()
    {
        foreach (exPlane plane in GetComponentsInChildren<exPlane>())
            plane.enabled = false;

        SelfRenderer.enabled = true;
        avatarMat.mainTexture = facebookTexture;
    }

    public void ShowRecord(Texture2D avatar, int position, DifType type = DifType.NoDif)
    {
        foreach (exPlane plane in GetComponentsInChildren<exPlane>())
            plane.enabled = true;

        SelfRenderer.enabled = true;
        avatarMat.mainTexture = avatar;

        positionText.enabled = false;

        Vector2 markerScale = positionMarker.scale;
        // Only NoDif is handled, hiding the marker; Less and More leave the marker's enabled state
        // untouched here.
        switch (type)
        {
            case DifType.NoDif:
                positionMarker.enabled = false;
                break;
        }
        positionMarker.scale = markerScale;
    }

    public void Hide()
    {
        foreach (exPlane plane in GetComponentsInChildren<exPlane>())
            plane.enabled = false;

        SelfRenderer.enabled = false;
    }

    void Start()
    {
        // Half-width and half-height of the quad, so it spans 1.3 by 1.3 units centred on the
        // object, and the UVs map the whole texture onto it.
        float s = 0.65f;
        float h = 0.65f;
        float u0 = 0;
        float u1 = 1f;
        float v0 = 0;
        float v1 = 1f;

        Mesh m = new Mesh();
        Vector3[] vertices = new Vector3[4];
        Vector2[] uv = new Vector2[4];
        int[] faces = new int[6];

        vertices[0] = new Vector3(-1 * s, -1 * h);
        vertices[1] = new Vector3(1 * s, -1 * h);
        vertices[2] = new Vector3(1 * s, 1 * h);
        vertices[3] = new Vector3(-1 * s, 1 * h);

        uv[0] = new Vector2(u0, v0);
        uv[1] = new Vector2(u1, v0);
        uv[2] = new Vector2(u1, v1);
        uv[3] = new Vector2(u0, v1);

        // Two triangles, 0-1-2 and 2-3-0, cover the quad going counter-clockwise from the
        // bottom-left corner.
        faces[0] = 0;
        faces[1] = 1;
        faces[2] = 2;
        faces[3] = 2;
        faces[4] = 3;
        faces[5] = 0;

        m.vertices = vertices;
        m.uv = uv;
        m.triangles = faces;

        SelfMFilter.sharedMesh = m;
        // A new material per avatar, so setting mainTexture on one avatar leaves the others
        // unchanged.
        avatarMat = new Material(Shader.Find("Custom/Atlas/Flat"));

        SelfRenderer.sharedMaterial = avatarMat;
    }
}
