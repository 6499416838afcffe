/*
 * Shows the death-tip panel after a loss. Awake builds a flat quad and material for the tip
 * picture, caches the interpolator and wings, and hides everything. Show maps the killer's tag to
 * one of six tip textures, loads it through ImageManager and slides the panel down from 12 units
 * above; in missions it also writes a level heading. Hide disables the renderers and unloads the
 * loaded texture. After the slide-in, InterpolationEnd returns control to the first wing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameOverTricks : MonoBehaviour, IInterpolationListener 
{
    /// <summary>
    /// Pixel size of the tip images, used only to set the quad's aspect ratio.
    /// </summary>
    private const int TRICKS_WIDTH = 457;
    private const int TRICKS_HEIGTH = 347;
	
	public static GameOverTricks Instance
	{
		get;
		set;
	}
	
	[SerializeField]
	private exSpriteFont text;
	[SerializeField]
	private GameObject tricks;
	[SerializeField]
	private exSpriteFont headText;

    /// <summary>
    /// Order matches the values in jl: tag group 0 to 5 selects the path at that index.
    /// </summary>
    private string[] tricksPaths = new string[]
                                       {
                                           "_tricks/0_runner_death",
                                           "_tricks/1_barrier_death",
                                           "_tricks/2_sheep_death",
                                           "_tricks/3_powerlifter_death",
                                           "_tricks/4_laacaon_death",
                                           "_tricks/5_coethrower_death"

                                       };
    /// <summary>
    /// Kept from Show to Hide so that Hide unloads the same path Show loaded. A tag with no entry
    /// reuses the previous index.
    /// </summary>
    private int curIndex = 0;

    private Material material;
	
	private Vector3 normalPos;
	
	private SheepWingsTooltip[] wings;
	
	private Interpolator inter;
	
	/// <summary>
	/// Static and built on the first Show. Several tags share one tip, e.g. SheepBag and SheepFly
	/// both map to 2.
	/// </summary>
	private static Dictionary<string, int> jl;
	
	public void Show()
	{
		foreach(MeshRenderer renderer in GetComponentsInChildren<MeshRenderer>())
		{
			renderer.enabled = true;
		}
		text.enabled = true;
		
		string killerTag = GameInfo.GetInstance().Killer.tag;
		if(killerTag != null)
		{
			if(jl == null)
			{
				jl = new Dictionary<string, int>{ {"Runner", 0},
					                           {"Barrier", 1},
					                           {"Sheep", 2}, 
					                           {"SheepCorpse", 2}, 
					                           {"SheepFly", 2}, 
					                           {"SheepFly_Ground", 2},
					                           {"SheepBag", 2},  
					                           {"SheepBagBang", 2},  
					                           {"PowerLifter", 3}, 
					                           {"PowerLifterBag", 3}, 
					                           {"PowerLifterStick", 3},
					                           {"Ropers", 4},
			                                   { "SheepRope", 4},
					                           {"BullMan", 5}
				};
			}
			
			int result;
			if(jl.TryGetValue(killerTag, out result))
			{
				// Each case copies the mapped value unchanged, so curIndex ends up equal to result
				// for 0 to 5.
				switch(result)
				{
				case 0:
					curIndex = 0;
					break;
				case 1:
					curIndex = 1;
					break;
				case 2:
					curIndex = 2;
					break;
				case 3:
					curIndex = 3;
					break;
				case 4:
					curIndex = 4;
					break;
				case 5:
					curIndex = 5;
					break;
				}
			}
		}
        material.mainTexture = ImageManager.Instance[tricksPaths[curIndex]];
        // Puts the new texture on the single material created in Awake.
        tricks.renderer.sharedMaterial = material;
        wings[0].NeedTooltipControl = false;

        inter.SetTo(normalPos);
        transform.localPosition = normalPos + new Vector3(0f, 12f, 0f);

        inter.SetFrom(transform.localPosition);
        inter.SetState(InterpolationState.ShowUp);

        if (LevelController.IsMission)
        {
            headText.enabled = true;
            int levelPackIndex = -1;
            int currentLevelIndex = -1;
            LevelController.GetLevelPackLevel(out levelPackIndex, out currentLevelIndex);

            if (levelPackIndex >= 0 && currentLevelIndex >= 0)
            {
                // Example: pack 3 with level index 4 gives "Level 3-5"; a negative index leaves
                // the heading blank.
                headText.text = "Level " + levelPackIndex + "-" + (currentLevelIndex + 1);
            }
            else
            {
                headText.text = string.Empty;
            }

            headText.ForceUpdateMesh(headText.GetComponent<MeshFilter>().sharedMesh);
        }
        else
        {
            headText.enabled = false;
        }



        inter.Play();
	}
	
	public void Hide()
	{
		foreach(MeshRenderer renderer in GetComponentsInChildren<MeshRenderer>())
		{
			renderer.enabled = false;
		}
		
		headText.enabled = text.enabled = false;
		
		// Unloading is skipped when no texture is set, as on the Hide called from Awake.
		if(tricks.renderer.material.mainTexture != null)
		{
			tricks.renderer.material.mainTexture = null;
			ImageManager.Instance.UnLoad(tricksPaths[curIndex]);
		}
	}
	
	public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
	{
		if (state == InterpolationState.ShowUp)
		{
			wings[0].NeedTooltipControl = true;
		}
	}

    private void Awake()
    {
        Instance = this;

        // The quad's half-width is 4.25 units. The half-height keeps the 457:347 image ratio: 4.25
        // * 347 / 457 ≈ 3.23.
        float tricksWidth = 4.25f; //half width
        float tricksHeigth = tricksWidth * TRICKS_HEIGTH / TRICKS_WIDTH;

        Mesh m = new Mesh();
        Vector3[] verticies = new Vector3[4];
        Vector2[] uvs = new Vector2[4];
        int[] triangles = new int[6];

        verticies[0] = new Vector3(-1.0f * tricksWidth, -1.0f * tricksHeigth, 0.0f);
        verticies[1] = new Vector3(1.0f * tricksWidth, -1.0f * tricksHeigth, 0.0f);
        verticies[2] = new Vector3(1.0f * tricksWidth, 1.0f * tricksHeigth, 0.0f);
        verticies[3] = new Vector3(-1.0f * tricksWidth, 1.0f * tricksHeigth, 0.0f);

        // The UVs cover the whole texture, with (0,0) at the bottom-left vertex.
        uvs[0] = new Vector2(0.0f, 0.0f);
        uvs[1] = new Vector2(1.0f, 0.0f);
        uvs[2] = new Vector2(1.0f, 1.0f);
        uvs[3] = new Vector2(0.0f, 1.0f);

        // Two triangles, 0-1-2 and 2-3-0, cover the quad, split along the diagonal from vertex 0
        // to vertex 2.
        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 2;
        triangles[3] = 2;
        triangles[4] = 3;
        triangles[5] = 0;


        m.vertices = verticies;
        m.uv = uvs;
        m.triangles = triangles;

        tricks.GetComponent<MeshFilter>().sharedMesh = m;
        // Shader.Find looks the shader up by name, so the shader must be included in the build to
        // be found at runtime.
        material = new Material(Shader.Find("Custom/Atlas/Flat"));
        tricks.renderer.sharedMaterial = material;
		
		inter = GetComponent<Interpolator>();
		inter.SetListener(this);
		
		wings = GetComponentsInChildren<SheepWingsTooltip>();
		
		normalPos = transform.localPosition;
		
		foreach(SheepWingsTooltip wing in wings)
		{
			wing.NeedTooltipControl = false;
		}
		Hide();
    }
}
