/*
 * Side panel for cloud and notification settings that covers the left 55% of the screen. Awake
 * sizes the panel, text and buttons from the camera and places them by fractions of the view
 * height. Show and Hide toggle the four buttons and every exPlane child, and Showed reports
 * whether the panel's own sprite is enabled.
 */
using UnityEngine;

public class iCloudMenu : MonoBehaviour {
	private const float BUTTONS_IN_SCREEN = 10f;
	[SerializeField]
	private iCloudEnablerButton enablerButton;
	[SerializeField]
	private iCloudResetButton resetButton;
    [SerializeField]
    private iCloudCancelButton cancelButton;
    [SerializeField]
    private iCloudPushButton pushButton;
	[SerializeField]
	private exSpriteFont headText;
	[SerializeField]
	private exSpriteFont text;
	private exSprite sprite;
	private Camera cam;
	public static iCloudMenu Instance {
		get;
		private set;
	}

	public bool Showed {
		get {
			return this.sprite.enabled;
		}
	}

	public void Show(){
        pushButton.Show ();
		foreach(exPlane item in GetComponentsInChildren<exPlane>()){
			item.enabled = true;
		}
		// Refreshes before showing so the label matches the current activation state.
		enablerButton.Refresh ();
		enablerButton.Show ();
        resetButton.Show ();
        cancelButton.Show ();
	}

	public void Hide(){
		enablerButton.Hide ();
        resetButton.Hide ();
        cancelButton.Hide ();
        pushButton.Hide();
		foreach(exPlane item in GetComponentsInChildren<exPlane>()){
			item.enabled = false;
		}
	}

	private void Awake(){
		Instance = this;
		sprite = GetComponent<exSprite>();
		cam = Camera.allCameras[0];
		transform.position = cam.ViewportToWorldPoint(new Vector3(0.275f, 0.5f, 5f));
		// num is the world width of 55% of the viewport; d is twice the world y of the top edge,
		// and the panel is made 10 units taller than that.
		float num = cam.ViewportToWorldPoint(new Vector3(0.55f, 0f, 0f)).x - cam.ViewportToWorldPoint(new Vector3(0f, 0f, 0f)).x;
		float d = cam.ViewportToWorldPoint(new Vector3(0f, 1f, 0f)).y * 2f;
		sprite.scale = new Vector2(num / sprite.width, (d + iCloudMenu.BUTTONS_IN_SCREEN) / sprite.height);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		// Scales text so that ten buttons of the enabler's height fill the view; with
		// orthographicSize 5 and height 1 this is 1.
		float num2 = cam.orthographicSize * 2f / (iCloudMenu.BUTTONS_IN_SCREEN * this.enablerButton.SpriteHeigth);
		text.scale = new Vector2(num2, num2);
		headText.scale = new Vector2(num2, num2);
		enablerButton.transform.localPosition = new Vector3(0f, d * -0.25f, -2f);
		resetButton.transform.localPosition = new Vector3(0f, d * 0.45f, -2f);
         cancelButton.transform.localPosition = new Vector3(0f, d * -0.4f, -2f);
		headText.transform.localPosition = new Vector3(0f, d * 0.3f, -2f);
		text.transform.localPosition = new Vector3(0f, d * 0.15f, -2f);
		headText.text = "Cloud";
        text.text = "使用Cloud \n保存 或 读取";
        pushButton.transform.localPosition = new Vector3(0f, d * 0.05f, -2f);
        pushButton.SetScale(num2);
		enablerButton.SetScale(num2);
		resetButton.SetScale(num2);
        cancelButton.SetScale(num2);
		// Rebuilds every sprite and font mesh so the new scales and texts are drawn.
		foreach(exSprite item in GetComponentsInChildren<exSprite>()){
			item.ForceUpdateMesh(item.transform.GetComponent<MeshFilter>().sharedMesh);
		}
		foreach(exSpriteFont item2 in GetComponentsInChildren<exSpriteFont>()){
			item2.ForceUpdateMesh(item2.transform.GetComponent<MeshFilter>().sharedMesh);
		}
	}
}
