/*
 * Restore-purchases button for the market. It plays an intro move and scale from startPos and
 * startScale to the layout the transform had in Awake. A pointer press inside rect shows the
 * pressed icon, plays a sound and calls InAppPurchase.RestorePurchases. Once InAppPurchase reports
 * completion, it puts the normal icon back and asks MarketUI_Slots to refresh. Because of
 * ExecuteInEditMode, Update also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MarketUI_RestoreButton : MonoBehaviour {
	//constants
	private const string TEX_NAME_UP = "restore_2";
	private const string TEX_NAME_DOWN = "restore_3";
	
	[SerializeField] exSprite icon;
	[SerializeField] Rect rect;
	[SerializeField] Camera CameraUI;
	
	/// <summary>
	/// The intro ends at finishPos and finishScale, which are captured in Awake.
	/// </summary>
	[SerializeField] Vector3 startPos;
	[SerializeField] Vector3 startScale;
	[SerializeField] float animationTime = .5f;
	[SerializeField] AnimationCurve animationCurve;
	[SerializeField] MarketUI_Sounds sounds;
		
	Vector3 finishPos;
	Vector3 finishScale;
			
	/// <summary>
	/// A value of 2 means idle. StartAnimation sets it to 0, and Update steps it to 1, evaluates
	/// exactly 1 once, then sets it back to 2.
	/// </summary>
	float time = 2f;
	/// <summary>
	/// Works as a flag. Pressed sets it to 0 to mark a pending restore, and the completion check
	/// sets it to 10, so slots refresh once per press. The starting 100 counts as no pending
	/// restore.
	/// </summary>
	float timeToUp = 100f;
	
	int tex_id_up;
	int tex_id_down;
	
	public void SetUpIcon() {
		icon.SetSprite(icon.atlas, tex_id_up, false);
	}
	
	void Pressed() {
        icon.SetSprite(icon.atlas, tex_id_down, false);
		timeToUp = 0f;
		sounds.RestorePurchasePressed();
		InAppPurchase.RestorePurchases();
	}
	
	void Awake () {
		if(CameraUI == null)
			CameraUI = Camera.mainCamera;
			
		tex_id_up = icon.atlas.GetIndexByName(TEX_NAME_UP);
		tex_id_down = icon.atlas.GetIndexByName(TEX_NAME_DOWN);
		
		finishPos = transform.localPosition;
		finishScale = transform.localScale;
	}
		
	public void SetStartOfAnimation() {
		transform.localPosition = startPos;
		transform.localScale = startScale;
	}
	
	public void StartAnimation() {
		time = 0f;
	}
		
	void Update () {
		if(time <= 1f) {
			// time runs 0..1 but is divided by animationTime (capped at 1), so with the default 0.5
			// the curve is sampled from 0 to 2.
			float t = animationCurve.Evaluate(time / Mathf.Min(animationTime, 1f));
			transform.localPosition = startPos + (finishPos - startPos) * t;
			transform.localScale = startScale + (finishScale - startScale) * t;
			// Clamping to 1 makes the last animated frame land exactly on time 1 before time goes
			// to 2.
			if(time < 1f) {
				time = Mathf.Min(1f, time + Time.deltaTime);
			} else {
				time = 2f;
			}
		}
		
		if(timeToUp <= 5f && InAppPurchase.RestorePurchaseCompeted) {
			SetUpIcon();
			timeToUp = 10f;		
			MarketUI_Slots slots = (MarketUI_Slots)FindObjectOfType(typeof(MarketUI_Slots));
			if(slots != null) {
				slots.UpdateSlots();
			}
		}
        
        // rect is relative to the button, so its centre is shifted by the world x and y. For
        // example, a rect centred at (0,0) on a button at (3,1) is tested around (3,1), against
        // the pointer converted to world space by CameraUI.
        Vector2 screenPos = transform.position;
        Rect newRect = rect;
        newRect.center += screenPos;
        
        if (InputSwitcher.GetPointerDown(0) && newRect.Contains(CameraUI.ScreenToWorldPoint(InputSwitcher.GetPointerPosition(0)))) {
            Pressed();
		}
	}
}
