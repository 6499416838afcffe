/*
 * One market slot that holds either an FM_Item or an OutfitItem. Setting one clears the other, and
 * the held item drives the price bar text. A tap inside the slot's box sends the item to the info
 * panel and the buy button, then asks MarketUI_Slots to make this slot active. SetActive starts an
 * eased scale toward 1.05 for the active slot or 0.7 for the others. UpdateScale moves the item
 * and the slot to that scale, ties the shine's size, alpha and depth to it, and pulses the shine
 * only while the slot is active.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MarketUI_Slot : MonoBehaviour {
	//CONSTS
	private const float sizeW = 1.35f;
	private const float sizeH = 1.17f;
	private const float scaleMax = 1.05f;
	private const float scaleMin = 0.7f;
	private const float scaleDelta = scaleMax - scaleMin;
	/// <summary>
	/// Maps a scale to a 0 to 1 glow factor: (scale - 0.7) / 0.35 gives 0 at 0.7 and 1 at 1.05.
	/// </summary>
	private const float divScaleDelta = 1f/scaleDelta;
	private const float tenDivNine = 1f/0.9f;
	
	[SerializeField] MarketUI_PriceBar priceBar;
	[SerializeField] MarketUI_ItemInfo itemInfo;
	[SerializeField] MarketUI_BuyButton buyButton;
	[SerializeField] Transform shineTransform;
	[SerializeField] exSprite shineSprite;
	
	[SerializeField] Camera CameraUI;
	[SerializeField] MarketUI_Slots slots;
	[SerializeField] MarketUI_Sounds sounds;

	FM_Item fm_item = null;
	OutfitItem of_item = null;
	MarketUI_Item ui_item;
			
	Vector3 startScale = Vector3.one;
	Vector3 targetScale = Vector3.one;
	float time = 0f;
	double scaleTime;
	double scaleCoef;
	
	public void SetFM_Item(MarketUI_Item ui_item, FM_Item item) {
		this.ui_item = ui_item;
		fm_item = item;
		of_item = null;
		
		int purchasedCount = item.PurchasedCount();
		// A constant item counts as bought after one purchase, and any other item once it reaches
		// maximumPurchase. With maximumPurchase 3, for example, 2 purchases still show the price
		// and 3 show BOUGHT.
		if((item.constant && purchasedCount > 0) || (!item.constant && purchasedCount >= item.maximumPurchase)) {
			priceBar.SetDisplayInfo(MarketUI_PriceBar.PriceDisplayMode.BOUGHT, item.Price, item.priceType == FM_Item.PriceType.REAL_MONEY, purchasedCount);
		} else {
			priceBar.SetDisplayInfo(MarketUI_PriceBar.PriceDisplayMode.TEXT, item.Price, item.priceType == FM_Item.PriceType.REAL_MONEY, purchasedCount);
		}
	}
	
	public void SetOutfitItem(MarketUI_Item ui_item, OutfitItem item) {
		this.ui_item = ui_item;
		fm_item = null;
		of_item = item;
		item.PlayAnimIdle();

		//set the pricebar
		if (OutfitManager.IsBought(item)) {
			if (OutfitManager.IsEquped(item))
				priceBar.SetDisplayInfo(MarketUI_PriceBar.PriceDisplayMode.EQUIPPED, string.Empty, false, 0);
			else
				priceBar.SetDisplayInfo(MarketUI_PriceBar.PriceDisplayMode.BOUGHT, string.Empty, false, 0);
		} else {            
			float price;
			item.GetAchiveTypeData(OutfitItemAchieveType.GOLD, out price);

			// The gold price is truncated, so 149.9 shows as "149".
			priceBar.SetDisplayInfo(MarketUI_PriceBar.PriceDisplayMode.TEXT, ((int)price).ToString(), false, 0);             
		}        
	}
	
	/// <summary>
	/// Reapplies the held item to the price bar. The buy button is refreshed only when it is
	/// showing this same item.
	/// </summary>
	public void UpdateInfo() {
		if(fm_item != null) {
			SetFM_Item(ui_item, fm_item);
			if(buyButton.GetFuckingItem() == fm_item) {
				buyButton.SetFM_Item(fm_item);
			}
		} else if(of_item != null) {
			SetOutfitItem(ui_item, of_item);
			if(buyButton.GetOutfitItem() == of_item) {
				buyButton.SetOutfitItem(of_item);
			}
		}
	}
	
	public void Pressed(bool soundEnabled = false) {
		if(fm_item != null) {
			// The count passed as the maximum is maximumPurchase only for real-money items that
			// allow more than one purchase, and 1 in every other case.
			itemInfo.SetInfo(fm_item.Title, fm_item.Description, fm_item.PurchasedCount(), fm_item.canBuyMoreThanOne && fm_item.priceType == FM_Item.PriceType.REAL_MONEY ? fm_item.maximumPurchase : 1, false, true);
			buyButton.SetFM_Item(fm_item);
			if(soundEnabled) {
				sounds.SelectFuckingItem(fm_item);
			}
		}
		if(of_item != null) {
			itemInfo.SetInfo(of_item.outfitName, of_item.outfitDesc, 0, 1, false, true);
			buyButton.SetOutfitItem(of_item);
			if(soundEnabled) {
				sounds.SelectOutfitItem(of_item);
			}
		}
		// Runs even when no item is set, so an empty slot still becomes the active one.
		slots.SetActiveSlot(this);
	}
		
	public void SetActive(bool active) {
		Vector3 newTarget = Vector3.one * (active ? scaleMax : scaleMin);
		// Returning on an unchanged target keeps repeated calls from restarting the animation.
		if(newTarget == targetScale) {
			return;
		}
		startScale = ui_item.transform.localScale;
		targetScale = newTarget;
		time = 0f;
		if(active) {
			scaleTime = 0d;
			// Activation restarts the shine pulse from phase 0. Deactivation sets the rate to 0,
			// which freezes the pulse where it is.
			scaleCoef = 1d;
		}else {
			scaleCoef = 0d;
		}
	}
	
	public void ResetScale() {
		// Zero matches neither target, so the next SetActive call always restarts the scale
		// animation.
		targetScale = Vector3.zero;
	}
	
	void UpdateScale() {
		if(time <= 1f && ui_item != null) {
			// The easing overshoots. For example, time 0 gives 0, time 0.5 gives about 0.935, near
			// 0.69 it peaks near 1.11, and time 1 ends at sin(2)/0.9, about 1.01. A move from 0.7
			// to 1.05 therefore settles near 1.054.
			float t = Mathf.Sin(1f - Mathf.Cos(time*Mathf.PI)) * tenDivNine;
			Vector3 newScale = startScale + (targetScale - startScale) * t;
			ui_item.transform.localScale = newScale;
			transform.localScale = newScale;
			
			float glowScale = Mathf.Max(0f, (newScale.x - scaleMin) * divScaleDelta);
			Vector3 position = transform.localPosition;
			// At full glow the slot is moved 1.4 units toward negative z, and at scale 0.7 or
			// below it stays at z = 0.
			position.z = glowScale * -1.4f;
			transform.localPosition = position;
			shineTransform.localScale = new Vector3(glowScale, glowScale, 1f);
			shineSprite.color = new Color(1f, 1f, 1f, Mathf.Min(1f, glowScale));
			
			if(time == 1f) {
				time = 2f;
			} else {
				// At 3 units per second the move lasts about a third of a second. The clamp makes
				// time hit exactly 1 for one final frame, after which 2 stops it.
				time = Mathf.Min(1f, time + Time.deltaTime*3f);
			}
		}
		
		scaleTime += Time.deltaTime*scaleCoef;
        // The shine size swings between 0.0165 and 0.0195, with one cycle about every 0.63 s of
        // active time.
        float scale = 0.018f + 0.0015f*Mathf.Sin((float)scaleTime*10);
        shineSprite.scale = new Vector2(scale, scale);
	}
		
	void Awake () {
		if(CameraUI == null)
			CameraUI = Camera.mainCamera;
	}
	
	void Update() {
		Vector3 leftDownVertice = new Vector3(-sizeW, 0f, 0f);
		Vector3 rightVerice = new Vector3(sizeW, 0f, 0f);
		Vector3 upperVerice = new Vector3(0f, sizeH, 0f);
		Vector3 downVerice = new Vector3(0f, -sizeH, 0f);
		
		Vector3 pos = transform.position;
		// A 2.7 by 2.34 box centred on the slot's world position. Because of ExecuteInEditMode,
		// this check also runs in the editor.
		Rect rect = new Rect(pos.x + leftDownVertice.x, pos.y + downVerice.y, sizeW*2f, sizeH*2f);
        
        if (InputSwitcher.GetPointerDown(0) && rect.Contains(CameraUI.ScreenToWorldPoint(InputSwitcher.GetPointerPosition(0)))) {
			Pressed(true);
		}
		
		UpdateScale();
	}
}
