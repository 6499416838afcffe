// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture): keep colour, alpha, size, text, sprite name, fill and texture; draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
}

public class UILabel : UIWidget
{
	[SerializeField] protected string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = string.IsNullOrEmpty(value) ? "" : value; }
	}
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	public Type type = Type.Simple;
	[SerializeField] protected string mSpriteName;
	[SerializeField] protected float mFillAmount = 1f;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	[SerializeField] protected Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}
