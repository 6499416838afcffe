// Written from its callers: builds bitmap-font texts on the UI camera, placed by viewport coordinates, each with an Interpolator to move it.
using UnityEngine;

public class BmpTextManager : MonoBehaviour
{
	// Local distance of the texts in front of the UI camera.
	public const float TEXT_DEPTH = 1f;

	private static BmpTextManager instance;

	[SerializeField]
	private exBitmapFont font;

	private void Awake()
	{
		instance = this;
	}

	private static BmpTextManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (BmpTextManager)FindObjectOfType(typeof(BmpTextManager));
			}
			return instance;
		}
	}

	private static Transform CameraTransform
	{
		get
		{
			UIComponentCamera ui = UIComponentCamera.GetInstance();
			if (ui != null)
			{
				return ui.transform;
			}
			return Camera.main != null ? Camera.main.transform : null;
		}
	}

	// Viewport (0..1 each way, 0.5 the middle) to a position local to the UI camera; z adds to TEXT_DEPTH.
	public static Vector3 GetLocalToCameraCoord(Vector3 viewport)
	{
		return new Vector3((viewport.x * 2f - 1f) * UIComponentCamera.cameraWidth, (viewport.y * 2f - 1f) * UIComponentCamera.cameraHeight, TEXT_DEPTH + viewport.z);
	}

	public static exSpriteFont BuildText(string text, Vector2 viewport, Color topColor, Color botColor, exPlane.Anchor anchor)
	{
		GameObject go = new GameObject("bmpText");
		Transform cam = CameraTransform;
		if (cam != null)
		{
			go.transform.parent = cam;
			go.layer = cam.gameObject.layer;
		}
		go.transform.localPosition = GetLocalToCameraCoord(viewport);
		go.transform.localRotation = Quaternion.identity;
		exSpriteFont label = go.AddComponent<exSpriteFont>();
		BmpTextManager manager = Instance;
		if (manager != null && manager.font != null)
		{
			label.fontInfo = manager.font;
		}
		label.text = text;
		label.topColor = topColor;
		label.botColor = botColor;
		label.anchor = anchor;
		go.AddComponent<Interpolator>();
		return label;
	}
}
