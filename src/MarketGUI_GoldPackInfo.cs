/*
 * Fills a gold pack label. The coin count is grouped with commas, and the count text and a coin
 * sprite are centred side by side as one row. One of two renderer sets is shown, depending on
 * whether a percentage applies. FirstInit caches the meshes and transforms that SetInfo measures,
 * and builds the description drawers from the renderers used when no percentage applies. It runs
 * from Start or from the first SetInfo, whichever comes first, and SetTextDescription relies on it
 * having run.
 */
using UnityEngine;

public class MarketGUI_GoldPackInfo : MonoBehaviour
{
	private const float x_offset = 0.025f;
	private const float meshes_offset = 0.05f;

	[SerializeField]
	private Transform coinSprite;

	[SerializeField]
	private FontDrawer textCoins;
				  
	[SerializeField]
	private FontDrawer textPersent;

	[SerializeField]
	private Renderer[] withPersent;

	[SerializeField]
	private Renderer[] withoutPersent;

    private FontDrawer[] descriptionText;

	private Mesh mesh1;
	private Mesh mesh2;
	private Transform t1;
	private Transform t2;

	/// <summary>
	/// The mesh1 null check makes this run only once, so SetInfo can be called before Start.
	/// </summary>
	private void FirstInit()
	{
		if (mesh1 == null)
		{
			mesh1 = textCoins.GetComponent<MeshFilter>().sharedMesh;
			mesh2 = coinSprite.GetComponent<MeshFilter>().sharedMesh;
			t1 = textCoins.transform;
			t2 = coinSprite;

            descriptionText = new FontDrawer[withoutPersent.Length];
            for (int i = 0; i < descriptionText.Length; i++)
                descriptionText[i] = withoutPersent[i].GetComponent<FontDrawer>();
		}
	}

	void Start()
	{
		FirstInit();
	}

	/// <summary>
	/// Walks s from the end, keeping only digits and '.'. Once past the decimal point, or from the
	/// start if there is none, it puts a comma before every third digit. The ptr &gt; 0 test keeps
	/// a comma off the front when index 0 was the digit just taken. Example: "1234567" gives
	/// "1,234,567" and "1234.5" gives "1,234.5".
	/// </summary>
	public static string MakeSpaces(string s)
	{
		string r = string.Empty;
		bool noPoints = s.IndexOf('.') > -1;
		int ptr = s.Length - 1;
		int k = noPoints ? 0 : 1;

		for (; ptr >= 0; ptr--)
		{
			if (s[ptr] >= '0' && s[ptr] <= '9' || s[ptr] == '.')
			{
				if (s[ptr] == '.')
					noPoints = false;
				
				r = s[ptr] + r;
				if (!noPoints)
				{
					if (k == 3 && ptr > 0)
					{
						r = ',' + r;
						k = 0;
					}
					k++;
				}
			}
		}
		
		return r;
	}

	public void SetInfo(int coins, int persent)
	{
		// A percentage of 0 or less still builds its text, but switches to the renderers used
		// without a percentage.
		SetInfo(coins, persent.ToString() + '%', persent > 0);
	}

	public void SetInfo(int coins, string persentText, bool persentEnabled = true)
	{
		FirstInit();

		textCoins.Text = MakeSpaces(coins.ToString());
		textPersent.Text = persentText;

        // Bounds are read after Text is assigned, so the widths used are those of the meshes at
        // this point.
        Bounds bounds1 = mesh1.bounds;
        Bounds bounds2 = mesh2.bounds;

        Vector3 localPosition1 = t1.localPosition;
        Vector3 localPosition2 = t2.localPosition;

		// The text sits at the left and the coin at the right of a row w1 + w2 + 0.05 wide,
		// centred on 0. Subtracting each bounds centre cancels the mesh pivot offset, and both are
		// nudged by x_offset. Example: widths 0.6 and 0.3 with centred pivots put the text at
		// -0.15 and the coin at 0.35, leaving a 0.05 gap.
		float scaleWidth = bounds1.size.x + bounds2.size.x + meshes_offset;
		float posWidth = scaleWidth * 0.5f;
		float beginWidth = -posWidth;

        localPosition1.x = beginWidth + bounds1.size.x * 0.5f - bounds1.center.x + x_offset;
        localPosition2.x = posWidth - bounds2.size.x * 0.5f - bounds2.center.x + x_offset;

        t1.localPosition = localPosition1;
        t2.localPosition = localPosition2;

		foreach (var p in withPersent)
			p.enabled = persentEnabled;

		foreach (var p in withoutPersent)
			p.enabled = !persentEnabled;
	}

    /// <summary>
    /// Needs FirstInit to have run and at least two renderers in withoutPersent. line1 goes to the
    /// second drawer and line2 to the first.
    /// </summary>
    public void SetTextDescription(string line1, string line2)
    { 
        descriptionText[1].Text = line1;
        descriptionText[0].Text = line2;
    }
}
