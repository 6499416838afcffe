/*
 * In-game HUD for coins and, in survival mode, distance, drawn with Digit sprites and a pulsing
 * coin icon. It registers with MainThread in Start and resets on each LevelStart, placing the coin
 * row at its editor height in survival and at y 0 otherwise. SetCoin either redraws at once or
 * lets Update count toward a target, and a pointer press jumps straight to it. ShowOff and ShowUp
 * restart a curve-driven slide of the distance and coin roots toward y 5 or y 0.
 */
using UnityEngine;

public class InfoPanel : MonoBehaviour, IMainThread {

	private const int animationCoinsLength = 3000;

	/// <summary>
	/// At 1 or above the root slide is idle; Update advances it only while it is below 1.
	/// </summary>
	private float animT  = 1f;

	private static InfoPanel instance;

	[SerializeField] private exSprite distanceM;

	[SerializeField] private exSprite coinSprite;

	[SerializeField] private Digit[] coin;

	[SerializeField] private Digit[] distance;
	
	private float normalCoinY;
	
	private CoinIco coinIcon;
	
	private float animationTime;
	private int animationCoinsCurrent;
	private int animationCoinsTarget;
	private int animationCoinsStep;
	
	private bool animationEnabled;
	
	//menu inner animation
	[SerializeField] private Transform distanceRoot;
	[SerializeField] AnimationCurve distanceRootAnimation;
	[SerializeField] private Transform coinsRoot;
	
	bool showOff;
	
	
	
	public static InfoPanel GetInstance() {
		return instance;
	}
	
	public void LevelStart () {
		Reset();
		ShowUp();
		// ShowUp sets animT to 0, but it is forced back to 1 and one step is applied, so a level
		// start makes a single move with the curve evaluated just past 1 instead of playing the
		// slide.
		animT = 1f;
		LerpToPos();
	}
	
	public void LevelEnd () {}
	public void PlayerFinish () {}
	public void PlayerDeath () {}
	public void PlayerDeathStart () {}
	
	private void Start() {
		instance = this;
		MainThread.GetInstance().AddListener(this);
		coinIcon = coinSprite.GetComponent<CoinIco>();
		
		Reset();
	}

	public void Reset() {
		// The distance row and its unit sprite are visible only in survival.
		distanceM.enabled = LevelController.IsSurvival;
		
		foreach (var d in distance) {
			d.Sprite.enabled = LevelController.IsSurvival;
		}
		
		foreach (var c in coin) {
			var t = c.transform;
			var pos = t.localPosition;
			
			// Coin digits and icon share one height: normalCoinY in survival, where the distance
			// row is shown, and 0 otherwise.
			pos.y = LevelController.IsSurvival ? normalCoinY : 0f;
			
			t.localPosition = pos;
		}
		
		{
			var t = coinSprite.transform;
			var pos = t.localPosition;
			
			pos.y = LevelController.IsSurvival ? normalCoinY : 0f;
			
			t.localPosition = pos;
		}
		
		animationCoinsCurrent = animationCoinsTarget = 0;
		animationEnabled = false;
		
		
		SetDistance(0);
		SetCoin(0);
	}
	
	public void SetDistance(int meters) {
		// distance[0] is the ones place, drawn in the red style; unused higher slots show 0 at
		// alpha 0.3, and 0 meters leaves every slot faded.
		int remains = meters, currentDigitIndex = 0, maxDigits = distance.Length;
		while (remains > 0 && currentDigitIndex < maxDigits) {
			int currentDigit = remains % 10;
			remains /= 10;
			
			distance[currentDigitIndex].SetBlend(false, 0.3f);
			distance[currentDigitIndex++].SetNumber(currentDigit, false);
		}
		
		for (; currentDigitIndex < maxDigits; currentDigitIndex++) {
			distance[currentDigitIndex].SetBlend(true, 0.3f);
			distance[currentDigitIndex].SetNumber(0, false);
		}
	}
	
	public void SetCoin(int count, bool animated = false) {
		animationEnabled = animated;
		animationTime = 0;
		
		if (!animated) {
			SetCoinInternal(count);
			animationCoinsCurrent = animationCoinsTarget = count;
		} else {
			// The count restarts from the previous target and the target becomes count; the screen
			// updates on the next Update, e.g. target 50 shown at 30, then SetCoin(80, true)
			// counts from 50 to 80.
			animationCoinsCurrent = animationCoinsTarget;
			animationCoinsTarget += count - animationCoinsTarget;
		}
	}
	
	private void SetCoinInternal(int count) {
		int remains = count, currentDigitIndex = 0, maxDigits = coin.Length;
		while (remains > 0 && currentDigitIndex < maxDigits) {
			int currentDigit = remains % 10;
			remains /= 10;
			
			coin[currentDigitIndex].SetBlend(false, 0.3f);
			coin[currentDigitIndex++].SetNumber(currentDigit);
		}
		
		for (; currentDigitIndex < maxDigits; currentDigitIndex++) {
			coin[currentDigitIndex].SetBlend(true, 0.3f);
			coin[currentDigitIndex].SetNumber(0);
		}
		
		// Called on every redraw, including each animated frame, so the icon stays enlarged while
		// counting runs.
		coinIcon.SetBig();
	}
	
	private void Update() {
		if (animT < 1f) {
		    LerpToPos();
		}
		
		if (animationEnabled && animationCoinsCurrent != animationCoinsTarget) {
			if (InputSwitcher.GetPointerDown(0)) {
				animationCoinsCurrent = animationCoinsTarget;
			} else {
				// Steps a tenth of the gap, truncated, but at least 1, in the gap's direction:
				// from 0 toward 95 the first step is 9, then 8 (gap 86 gives 8.6).
				animationCoinsCurrent += (int)(Mathf.Max(1f, Mathf.Abs(animationCoinsTarget - animationCoinsCurrent) * 0.1f) * Mathf.Sign(animationCoinsTarget - animationCoinsCurrent));			
			}
			SetCoinInternal(animationCoinsCurrent);
		}
	}
	
	/// <summary>
	/// Lerps from the current height, so the curve value is the fraction of the remaining gap
	/// closed each frame; the coin root gets the distance root's whole position, x and z included.
	/// </summary>
	void LerpToPos () {
		animT += Time.deltaTime;
		float anim = distanceRootAnimation.Evaluate (animT);
		
		Vector3 position = distanceRoot.localPosition;
		float y = 0f;
		
		if (showOff) {
			y = Mathf.Lerp (position.y, 5, anim);
		} else {
			y = Mathf.Lerp (position.y, 0, anim);
		}
		
		position.y = y;

		distanceRoot.localPosition = position;
		coinsRoot.localPosition = position;
	}
	
	void Awake () {
		// Read in Awake, before Start's Reset can move the icon to y 0, so the survival height is
		// the one set in the editor.
		normalCoinY = coinSprite.transform.localPosition.y;
	}
	
	public void ShowOff () { animT = 0; showOff = true; }
	public void ShowUp () { animT = 0; showOff = false; }
	
}
