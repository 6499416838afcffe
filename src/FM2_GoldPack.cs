/*
 * Defines a gold pack power-up with its upgrade data, a static builder that gathers key/value
 * pairs into one analytics event, a numeric badge widget, and the market grid cells that drive
 * board, text and shine animations. A finished or failed gold pack purchase is reported through
 * MarketStat, and FM2_GoldPackUpgrade credits the coins; both read Coins and Persent, which change
 * while EventTimer.IsEvent holds. MarketCell builds its scene objects in its constructor and keeps
 * item, action and shine states that decide which clip each setter plays, and animation cycle
 * callbacks feed back into those setters. MarketGUI_Cell_Gold specialises the cell for gold packs,
 * where a cell whose store ID is "freecoins" pays out the stored FreeClicks count instead of
 * starting a store purchase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ex2D.detail;
using UnityEngine;


public class FM2_GoldPack : FM2_PowerUpBase
{
	/// <summary>
	/// Appended to the power-up key, giving each differently named gold pack its own key; left
	/// empty, the key is PowerUpKeyPrefix followed by "GoldPack".
	/// </summary>
	[SerializeField] string uniqueName=String.Empty;

	/// <summary>
	/// Example: uniqueName "Small" yields PowerUpKeyPrefix + "GoldPackSmall".
	/// </summary>
	protected override string GetPowerUpKey()
	{
		return PowerUpKeyPrefix + "GoldPack" + uniqueName;
	}

	/// <summary>
	/// The GetCurrentUpgrade&lt;FM2_GoldPackUpgrade&gt; calls below expect the current upgrade to
	/// be of the type returned here.
	/// </summary>
	protected override Type GetUpgradeType()
	{
		return typeof(FM2_GoldPackUpgrade);
	}

	/// <summary>
	/// Runs the base completion first, then sends one iap_currency_offer event for a successful
	/// purchase. The reported price and the amount added to GameInfo.RealSpent both come from
	/// float.Parse of the formatted store price, so that string must parse as a plain number under
	/// the current culture or this throws after the base call has already run.
	/// </summary>
	public override void PurchaseComplete()
	{
		base.PurchaseComplete();
		FM2_GoldPackUpgrade upgrade = GetCurrentUpgrade<FM2_GoldPackUpgrade>();
		
		// Start must come before any Add, and End sends and clears the pairs; each key may appear
		// once per event because Add uses Dictionary.Add.
		MarketStat.Start();
		MarketStat.Add(MarketStat.hard_currency_reward, upgrade.Coins);
		MarketStat.Add(MarketStat.type, DisplayName);
		MarketStat.Add(MarketStat.currency_type, AppStore.currencyCode);
		MarketStat.Add(MarketStat.currency_amount, float.Parse(AppStore.formattedPrice));
		// Only the success path adds to RealSpent; PurchaseFailed reports the same price without
		// counting it.
		GameInfo.RealSpent+=float.Parse(AppStore.formattedPrice);
		MarketStat.Add(MarketStat.is_purchased, true);
		MarketStat.Add(MarketStat.itunes_package_id, AppStore.ID);
		// Uses the event-adjusted Persent, so during an event a pack whose persent is 0 still
		// reports is_discounted true with a discount of eventAdditionalPersent (25 by default).
		MarketStat.Add(MarketStat.is_discounted, upgrade.Persent > 0);
		MarketStat.Add(MarketStat.discount_percent, upgrade.Persent);
		MarketStat.Add(MarketStat.is_canceled, false);
		MarketStat.End(MarketStat.stat_iap_currency_offer);
	}

	/// <summary>
	/// Mirrors PurchaseComplete with is_purchased false and is_canceled true, leaves RealSpent
	/// untouched, and parses the formatted price the same way.
	/// </summary>
	public override void PurchaseFailed()
	{
		base.PurchaseFailed();
		FM2_GoldPackUpgrade upgrade = GetCurrentUpgrade<FM2_GoldPackUpgrade>();

		MarketStat.Start();
		MarketStat.Add(MarketStat.hard_currency_reward, upgrade.Coins);
		MarketStat.Add(MarketStat.type, DisplayName);
		MarketStat.Add(MarketStat.currency_type, AppStore.currencyCode);
		MarketStat.Add(MarketStat.currency_amount, float.Parse(AppStore.formattedPrice));
		MarketStat.Add(MarketStat.is_purchased, false);
		MarketStat.Add(MarketStat.itunes_package_id, AppStore.ID);
		MarketStat.Add(MarketStat.is_discounted, upgrade.Persent > 0);
		MarketStat.Add(MarketStat.discount_percent, upgrade.Persent);
		MarketStat.Add(MarketStat.is_canceled, true);
		MarketStat.End(MarketStat.stat_iap_currency_offer);
	}
	
}

/// <summary>
/// Gold pack data: base coins and discount percent, plus event values that apply while
/// EventTimer.IsEvent is true.
/// </summary>
public class FM2_GoldPackUpgrade : FM2_UpgradeBase
{
	[SerializeField] int coins;
	[SerializeField] int persent;	
	/// <summary>
	/// Takes effect only during an event and only when larger than coins, through Mathf.Max.
	/// </summary>
	[SerializeField] int eventCoins;
	/// <summary>
	/// Added to persent during an event; persent 10 with the default 25 makes Persent read 35.
	/// </summary>
	[SerializeField] int eventAdditionalPersent=25;
	
	/// <summary>
	/// Example: coins 500 and eventCoins 800 give 800 during an event and 500 otherwise; eventCoins
	/// 0 gives 500 in both cases.
	/// </summary>
	public int Coins { get {
		return EventTimer.IsEvent ? Mathf.Max(coins, eventCoins) : coins; 
	} }
	public int Persent { get {
		return EventTimer.IsEvent ? persent+eventAdditionalPersent : persent; 
	} }
		
	/// <summary>
	/// Adds Coins to GameInfo.TotalCoin and passes the same amount to MarketPlace.SetCoin; reading
	/// the property once into a local keeps both calls on one value.
	/// </summary>
	public override void PurchaseComplete()
	{
		int coins = Coins;
		GameInfo.TotalCoin+= coins;
		MarketPlace.Instance.SetCoin(coins,true,false,0);
	}

}


//-------------MarketStat----------------

public static class MarketStat
{
	/// <summary>
	/// Event names passed to End.
	/// </summary>
	public const string stat_upgrade_purchase_attempt = "upgrade_purchase_attempt";
	public const string stat_iap_currency_offer = "iap_currency_offer";
	public const string stat_run_end = "run_end";

	/// <summary>
	/// Key names passed to Add; each event type uses a subset of them.
	/// </summary>
	public const string upgrade_name = "upgrade_name";
	public const string upgrade_level = "upgrade_level";
	public const string cost_in_coins = "cost_in_coins";

	public const string was_cancelled = "was_cancelled";
	public const string offered_coin_purchase = "offered_coin_purchase";
	public const string hard_currency_reward = "hard_currency_reward";

	public const string type = "type";
	public const string currency_type = "currency_type";
	public const string currency_amount = "currency_amount";

	public const string is_purchased = "is_purchased";
	public const string itunes_package_id = "itunes_package_id";
	public const string is_discounted = "is_discounted";
	public const string discount_percent = "discount_percent";
	public const string is_canceled = "is_canceled";

	public const string bull_powerup_distance_used = "bull_powerup_distance_used";
	public const string heart_powerup_lives_given = "heart_powerup_lives_given";
	
	/// <summary>
	/// Pairs for the event being built; null outside a Start/End pair, so Add without a prior Start
	/// throws NullReferenceException and End without Start passes null to Keen.Send.
	/// </summary>
	private static Dictionary<string, object> dic = null;
	
	/// <summary>
	/// Begins a new event and discards any pairs left over from a Start that was never ended.
	/// </summary>
	public static void Start()
	{
		dic = new Dictionary<string, object>();
	}
	
	/// <summary>
	/// Sends the collected pairs under statName, then drops them so the next event needs a fresh
	/// Start.
	/// </summary>
	public static void End(string statName)
	{
		Keen.Send(statName, dic);
		dic = null;
	}
	
	/// <summary>
	/// A name repeated within one event throws ArgumentException from Dictionary.Add.
	/// </summary>
	public static void Add(string name, object value)
	{
		dic.Add(name, value);
	}
}




//-----------MarketGUI_Badge------------

public class MarketGUI_Badge : MonoBehaviour
{
	/// <summary>
	/// Text drawer created by CreateBadge; every other member dereferences it, so a badge works
	/// only when built through CreateBadge.
	/// </summary>
	FontDrawer fontDrawer;

	/// <summary>
	/// When false, SetValue changes only the text and leaves the object's active state alone.
	/// </summary>
	bool activeBadge=true;
	public bool ActiveBadge { get {
		return activeBadge;
	}
	// Setting the flag also syncs the GameObject's active state to it, so turning it off hides the
	// badge whatever value it holds.
	set { 
		activeBadge = value;
		if (gameObject.active!=activeBadge)
			gameObject.SetActiveRecursively(activeBadge);
	} }

	/// <summary>
	/// Clones the badge model, parents it at position under parent, adds a child text object
	/// slightly offset in y and z, then attaches and sets up the MarketGUI_Badge component. The
	/// returned badge starts at value 0, which with ActiveBadge true deactivates it until a
	/// positive value is set.
	/// </summary>
	public static MarketGUI_Badge CreateBadge(ModelSheme mcBadge, Font font, Material fontMaterial, Transform parent, Vector3 position)
	{
		GameObject goBadge = ((ModelSheme)UnityEngine.Object.Instantiate(mcBadge)).gameObject;
		goBadge.name = "Badge of "+parent.name;
		Transform trBadge = goBadge.transform;
		trBadge.parent = parent;
		trBadge.localPosition = position;
		
		GameObject goBadgeText = new GameObject("Badge Text");
		Transform trBadgeText = goBadgeText.transform;
		trBadgeText.parent = trBadge;
		trBadgeText.localPosition = new Vector3(0, 0.03f, -0.01f);
		
		MarketGUI_Badge badge = (MarketGUI_Badge)goBadge.AddComponent<MarketGUI_Badge>();
		badge.SetText(goBadgeText.AddComponent<FontDrawer>(), font, fontMaterial);

		return badge;
	}

	/// <summary>
	/// Sets white colour, a fixed scale, font and material, then applies value 0 so the badge
	/// starts hidden when active.
	/// </summary>
	private void SetText(FontDrawer fontDrawer, Font font, Material fontMaterial)
	{
		this.fontDrawer = fontDrawer;
		fontDrawer.Material = fontMaterial;
		fontDrawer.Color = new Color(1,1,1,1);
		fontDrawer.Scale = new Vector2(0.015f, 0.015f);
		fontDrawer.Font = font;
		fontDrawer.Text = string.Empty;
		SetValue(0);
	}

	/// <summary>
	/// True when no number is shown. SetValue empties the text for counts of 0 or below only while
	/// ActiveBadge is false; on the active path, hiding keeps the last positive text, so Empty
	/// stays false.
	/// </summary>
	public bool Empty
	{
		get
		{
			return fontDrawer.Text == string.Empty;
		}
	}

	/// <summary>
	/// Active badge: a count of 0 or less hides it and keeps the old text, while a positive count
	/// shows it with that number. Inactive badge: only the text changes, e.g. 3 gives "3" and -1
	/// gives empty text.
	/// </summary>
	public void SetValue(int count)
	{
		if (!ActiveBadge) {
			fontDrawer.Text = count>0 ? count.ToString() : string.Empty;
			return;
		}
		
		bool isActive = count>0;
		if (gameObject.active!=isActive)
			gameObject.SetActiveRecursively(isActive);
		if (isActive)
			fontDrawer.Text = count.ToString();
	}

}


//--------------MarletCell----------------

public abstract class MarketCell: IAnimEventListener
{
	private MarketCellItemActions _itemAction=MarketCellItemActions.Buy;
	/// <summary>
	/// Shows or hides the whole board with its child texts, calling SetActiveRecursively only when
	/// the state differs.
	/// </summary>
	protected void SetVisiblePrice(bool visible){
		if(board.gameObject.active!=visible){
			board.gameObject.SetActiveRecursively(visible);
		}
	}
	protected void UseSpecialIcon(){
	}
	
	/// <summary>
	/// Creates the price text under the board's third named object, sets it up from
	/// MarketVisualModel's font and material with shadows off, then clears the price, which
	/// disables its renderer. It needs board, so it runs after the board is created.
	/// </summary>
	private void MakeMarketFontText(){
		priceFontTransform = new GameObject("Price Text").transform;
		priceFontTransform.parent = board.GetNamedObjects()[2].transform;
		priceFontTransform.localPosition = new Vector3(0, 0.03f, -0.11f);

		priceFont = priceFontTransform.gameObject.AddComponent<FontDrawer>();
		priceFont.Font = MarketVisualModel.Instance.MarketFont;
		priceFont.Scale = new Vector2(0.008f, 0.008f);
		priceFont.renderer.sharedMaterial = MarketVisualModel.Instance.MarketFontMaterial;
		priceFont.renderer.castShadows = false;
		priceFont.renderer.receiveShadows = false;

		SetPrice(string.Empty);
	}

	/// <summary>
	/// Centres price text and icon as one row. The total width (text + icon + meshes_offset) is
	/// split around zero, the text's left edge goes to minus half and the icon's right edge to plus
	/// half, and both are shifted by x_offset. Example with bounds centred at zero: text 0.4 and
	/// icon 0.2 give a total of 0.7, so the text centre lands at -0.35+0.2+0.025 = -0.125 and the
	/// icon centre at 0.35-0.1+0.025 = 0.275.
	/// </summary>
	private void AlignTextAndIcon()
	{
		Bounds bFont = priceFontMesh.bounds;
		Bounds bIcon = priceIconMesh.bounds;
		
		Vector3 posFont = priceFontTransform.localPosition;
		Vector3 posIcon = priceIconTransform.localPosition;
		
		float summSize = bFont.size.x + bIcon.size.x + meshes_offset;
		
		float minX = summSize * 0.5f;
		float maxX = -minX;
		
		posFont.x = maxX + bFont.size.x * 0.5f + bFont.center.x + x_offset;
		posIcon.x = minX - bIcon.size.x * 0.5f - bIcon.center.x + x_offset;
		
		priceFontTransform.localPosition = posFont;
		priceIconTransform.localPosition = posIcon;
	}

	/// <summary>
	/// An empty price hides both renderer and drawer. "..." is shown as is, while any other price
	/// goes through MarketGUI_GoldPackInfo.MakeSpaces first. Text and icon are realigned only when
	/// an icon is used and something is shown.
	/// </summary>
	protected void SetPrice(string price)
	{
		bool show = price!=string.Empty;
		priceFont.renderer.enabled = show;
		priceFont.enabled = show;
		priceFont.Text = price!="..." ? MarketGUI_GoldPackInfo.MakeSpaces(price) :  "...";
		if (useSpecialIcon) {
			priceIconTransform.renderer.enabled = show;
			if (show) AlignTextAndIcon();
		}
	}

	/// <summary>
	/// Subclasses override this to refresh the shown price; the base does nothing.
	/// </summary>
	public virtual void UpdatePrice() {}

	
	/// <summary>
	/// Instantiates the board, both text models and the shine, nests them under a new container,
	/// hooks the board's redHide cycle to this cell, places the container in the grid and creates
	/// the price text. The closing setters start from the field defaults (Equped, Show, Show), so
	/// notBought and the hidden board and text clips do play here.
	/// </summary>
	public MarketCell(int coloumn, int row) {
		board = ((ModelSheme)MonoBehaviour.Instantiate(
			MarketVisualModel.Instance.PrefabBoard,
			Vector3.zero, Quaternion.identity));
		textGreen = ((ModelSheme)MonoBehaviour.Instantiate(
			MarketVisualModel.Instance.PrefabTextGreen,
			Vector3.zero, Quaternion.identity));
		textRed = ((ModelSheme)MonoBehaviour.Instantiate(
			MarketVisualModel.Instance.PrefabTextRed,
			Vector3.zero, Quaternion.identity));
		// Spawned SHINE_OFFSET above the origin and then parented to the board, which is still at
		// the origin, so the offset becomes its local position.
		shine = ((ModelSheme)MonoBehaviour.Instantiate(
			MarketVisualModel.Instance.PrefabShine,
			SHINE_OFFSET, Quaternion.identity));
		
		container = new GameObject("MarketCellContainer");
		containerTransform = container.transform;
		
		Transform boardTransform = board.transform;
		boardTransform.parent = containerTransform;
		
		Transform shineTransform = shine.transform;
		shineTransform.parent = boardTransform;
		
		guiShine = shineTransform.gameObject.AddComponent<MarketGUI_Shine>();
		guiShine.Set(shine,
			MarketGUI_ShineController.Instance.ScaleCurve,
			MarketGUI_ShineController.Instance.PulseCurve);
		
		// Slots 0 and 1 on the board receive the red and green text; the redHide cycle callback
		// arrives in AnimCycleEvent.
		board.AddObjectToParent(textRed.transform, 0);
		board.AddObjectToParent(textGreen.transform, 1);
		board.AddCycleEvent(ANIM_NAME_BOARD_RED_HIDE, this);
		
		// Moves the board 0.3 units toward negative z inside the container; items added later sit
		// at their offset plus -0.1 in z.
		board.transform.Translate(0f, 0f, -0.3f);
		
		SetPositionsInGrid(coloumn, row);
		
		MakeMarketFontText();
		
		SetItemState(MarketCellItemStates.NotBought);
		SetItemActionState(MarketCellItemActionStates.Hidden);
		SetShineState(MarketCellItemActionStates.Hidden);
		SetItemAction(MarketCellItemActions.Hidden);
	}
	
	private const float BOARD_SHINE_OFFSET = 2f;
	private static readonly Vector3 SHINE_OFFSET = new Vector3(0, BOARD_SHINE_OFFSET, 0);
	
	/// <summary>
	/// Clip names for the board, texts and shine; redHide is also the cycle name AnimCycleEvent
	/// checks.
	/// </summary>
	private const string ANIM_NAME_BOARD_RED_HIDDEN = "redHidden";
	private const string ANIM_NAME_BOARD_RED_SHOW = "redShow";
	private const string ANIM_NAME_BOARD_RED_HIDE = "redHide";
	private const string ANIM_NAME_BOARD_RED_JUMP = "redJump";
	
	private const string ANIM_NAME_TEXT_GREEN_NOT_BOUGHT = "notBought";
	private const string ANIM_NAME_TEXT_GREEN_JUST_BOUGHT = "justBought";
	private const string ANIM_NAME_TEXT_GREEN_BOUGHT = "bought";
	private const string ANIM_NAME_TEXT_GREEN_JUST_EQUIPED = "justEquiped";
	private const string ANIM_NAME_TEXT_GREEN_EQUIPED = "equiped";
	private const string ANIM_NAME_TEXT_GREEN_JUST_UPGRADED = "justUpgraded";
	private const string ANIM_NAME_TEXT_GREEN_UPGRADED = "upgraded";
	
	private const string ANIM_NAME_TEXT_RED_BUY = "buy";
	private const string ANIM_NAME_TEXT_RED_GET = "get";
	private const string ANIM_NAME_TEXT_RED_EQUIP = "equip";
	private const string ANIM_NAME_TEXT_RED_UPGRADE = "upgrade";
	private const string ANIM_NAME_TEXT_RED_HIDDEN = "hidden";
	
	private const string ANIM_NAME_SHINE_HIDDEN = "hidden";
	private const string ANIM_NAME_SHINE_SHOW = "show";
	private const string ANIM_NAME_SHINE_HIDE = "hide";
	
	/// <summary>
	/// Layout values for AlignTextAndIcon: a shift applied to both meshes and the gap between them.
	/// </summary>
	private const float x_offset = 0.025f;
	private const float meshes_offset = 0.1f;
	
	private ModelSheme board;
	private ModelSheme shine;
	
	protected MarketGUI_Shine guiShine;
	
	private ModelSheme textGreen;
	private ModelSheme textRed;
	
	private GameObject item;
	private GameObject container;
	
	private Transform containerTransform;
	
	private FontDrawer priceFont;
	private Transform priceFontTransform;
	private Transform priceIconTransform;
	
	private Mesh priceFontMesh;
	private Mesh priceIconMesh;
		
	/// <summary>
	/// When true, SetPrice also toggles the price icon renderer and realigns text and icon.
	/// </summary>
	protected bool useSpecialIcon;
	
	public GameObject Container
	{
		get
		{
			return container;
		}
	}
	
	/// <summary>
	/// These start values differ from what the constructor requests, so each of its first setter
	/// calls takes its animating branch.
	/// </summary>
	private MarketCellItemStates _itemState = MarketCellItemStates.Equped;
	private MarketCellItemActionStates _itemActionState = MarketCellItemActionStates.Show;
	private MarketCellItemActionStates _shineState = MarketCellItemActionStates.Show;

	public virtual bool HiddenCell {
		get {
			return false;
		}
	}
	public abstract bool Earn();
	public abstract bool EarnGet();
	public abstract void SetState(bool show);
	public abstract void SetJustState();
	public abstract void SetItemInfo();
	/// <summary>
	/// Rows are stacked 4 units apart going down in the column's local space; row 2 sits at y -8
	/// under Coloumns[coloumn].
	/// </summary>
	public void SetPositionsInGrid(int coloumn, int row)
	{
			SetParent(
			MarketVisualModel.Instance.Coloumns[coloumn],
			new Vector3(0f, -row * 4f, 0f));
	}
	
	/// <summary>
	/// Moves the container to z -10000 in local space while keeping its parent.
	/// </summary>
	public void SetHiddenPosition()
	{
		containerTransform.localPosition = new Vector3(0, 0, -10000);
	}

	/// <summary>
	/// Position is set relative to the parent, but rotation is reset in world space.
	/// </summary>
	public void SetParent(Transform parent, Vector3 offset)
	{
		containerTransform.parent = parent;
		containerTransform.localPosition = offset;
		containerTransform.rotation = Quaternion.identity;
	}
	
	/// <summary>
	/// Puts the item under the container at offset plus -0.1 in z and keeps one reference; a second
	/// call replaces the reference without removing the earlier object.
	/// </summary>
	public void AddItem(GameObject item, Vector3 offset)
	{
		this.item = item;
		Transform itemTransform = this.item.transform;
		itemTransform.parent = container.transform;
		itemTransform.localPosition = offset +new Vector3(0f, 0f, -0.1f);
		itemTransform.rotation = Quaternion.identity;
	}
	
	/// <summary>
	/// Plays the green text clip for the new state. Going from Equped to Bought plays justBought
	/// instead of bought. A repeated JustUpgraded does not restart its clip, and Upgraded is
	/// ignored while JustUpgraded is current, so AnimCycleEvent changes _itemState before asking
	/// for Upgraded.
	/// </summary>
	public void SetItemState(MarketCellItemStates itemState)
	{
		if (_itemState == MarketCellItemStates.Equped && itemState == MarketCellItemStates.Bought) {
			textGreen.Play (ANIM_NAME_TEXT_GREEN_JUST_BOUGHT);
			_itemState = itemState;
			return;
		}
		switch (itemState) {
		case MarketCellItemStates.NotBought:
			textGreen.Play (ANIM_NAME_TEXT_GREEN_NOT_BOUGHT);
			break;
		case MarketCellItemStates.JustBought:
			textGreen.Play (ANIM_NAME_TEXT_GREEN_JUST_BOUGHT);
			break;
		case MarketCellItemStates.Bought:
			textGreen.Play (ANIM_NAME_TEXT_GREEN_BOUGHT);
			break;
		case MarketCellItemStates.JustEqupied:
			textGreen.Play (ANIM_NAME_TEXT_GREEN_JUST_EQUIPED);
			break;
		case MarketCellItemStates.Equped:
			textGreen.Play (ANIM_NAME_TEXT_GREEN_EQUIPED);
			break;
		case MarketCellItemStates.JustUpgraded:
			if (_itemState != MarketCellItemStates.JustUpgraded)
				textGreen.Play (ANIM_NAME_TEXT_GREEN_JUST_UPGRADED);
			break;
		case MarketCellItemStates.Upgraded:
			if (_itemState == MarketCellItemStates.JustUpgraded)
				return;
			textGreen.Play (ANIM_NAME_TEXT_GREEN_UPGRADED);
			break;
		}	
		_itemState = itemState;
	}

	/// <summary>
	/// Stores the action and plays its red text clip; Hidden has no case, so it plays nothing here
	/// and the text is hidden by SetItemActionState(Hidden).
	/// </summary>
	public void SetItemAction(MarketCellItemActions itemAction)
	{
		_itemAction = itemAction;

		switch (itemAction) {
		case MarketCellItemActions.Buy:
			textRed.Play (ANIM_NAME_TEXT_RED_BUY);
			break;
		case MarketCellItemActions.Get:
			textRed.Play (ANIM_NAME_TEXT_RED_GET);
			break;
		case MarketCellItemActions.Equip:
			textRed.Play (ANIM_NAME_TEXT_RED_EQUIP);
			break;
		case MarketCellItemActions.Upgrade:
			textRed.Play (ANIM_NAME_TEXT_RED_UPGRADE);
			break;
		}
	}
	
	/// <summary>
	/// Once Hidden, only Show gets through. Show plays redShow when coming from Hidden or Hide and
	/// redJump when already shown. Hide from a non-hidden state plays redHide and records Hide; the
	/// move to Hidden happens in AnimCycleEvent when that clip cycles.
	/// </summary>
	public void SetItemActionState(MarketCellItemActionStates itemActionState)
	{
		if (_itemActionState == MarketCellItemActionStates.Hidden
		    && itemActionState != MarketCellItemActionStates.Show)
			return;

		switch (itemActionState) {
		case MarketCellItemActionStates.Hidden:
			board.Play(ANIM_NAME_BOARD_RED_HIDDEN);
			textRed.Play (ANIM_NAME_TEXT_RED_HIDDEN);
			break;
		case MarketCellItemActionStates.Show:
			if (_itemActionState != MarketCellItemActionStates.Show)
				board.Play(ANIM_NAME_BOARD_RED_SHOW);
			else board.Play(ANIM_NAME_BOARD_RED_JUMP);
			break;
		case MarketCellItemActionStates.Hide:
			if (_itemActionState != MarketCellItemActionStates.Hidden)
				board.Play(ANIM_NAME_BOARD_RED_HIDE);
			else
				return;
			break;
		}

		_itemActionState = itemActionState;
	}

	/// <summary>
	/// Hide and Hidden both deactivate the shine; only the stored value differs.
	/// </summary>
	public void SetShineState(MarketCellItemActionStates shineState)
	{
		_shineState = shineState;

		switch (shineState) {
		case MarketCellItemActionStates.Hidden:
			guiShine.Deactivate();
			break;
		case MarketCellItemActionStates.Show:
			guiShine.Activate();
			break;
		case MarketCellItemActionStates.Hide:
			guiShine.Deactivate();
			break;
		}
	}

	/// <summary>
	/// Base cells never report themselves as buyable; subclasses override.
	/// </summary>
	public virtual bool CanBuy
	{
		get { return false; }

	}

	public virtual void AnimEvent (string eventName, ModelSheme mdScheme)
	{}
	
	/// <summary>
	/// When redHide completes a cycle, the state is forced to Show so the next Hidden request
	/// passes the guard in SetItemActionState and plays the hidden clips. On a justUpgraded cycle,
	/// _itemState is moved off JustUpgraded so SetItemState(Upgraded) is not ignored and plays
	/// upgraded.
	/// </summary>
	public virtual void AnimCycleEvent(string animName, ModelSheme mdScheme)
	{
		switch (animName)
		{
		case ANIM_NAME_BOARD_RED_HIDE:
			_itemActionState = MarketCellItemActionStates.Show;
			SetItemActionState(MarketCellItemActionStates.Hidden);
			SetItemAction(MarketCellItemActions.Hidden);
			break;
		case ANIM_NAME_TEXT_GREEN_JUST_UPGRADED:
			_itemState = MarketCellItemStates.NotBought;//not actual but pass me
			SetItemState(MarketCellItemStates.Upgraded);
			break;
		}
	}

	public virtual void Update()
	{}
	
	/// <summary>
	/// Hidden is the resting invisible state, and Hide the transition while redHide plays.
	/// </summary>
	public enum MarketCellItemActionStates
	{
		Hidden,
		Show,
		Hide
	}

	public enum MarketCellItemStates
	{
		NotBought,
		JustBought,
		Bought,
		JustEqupied,
		Equped,
		JustUpgraded,
		Upgraded
	}

	public enum MarketCellItemActions
	{
		Buy,
		Get,
		Equip,
		Upgrade,
		Hidden
	}
}

public class MarketGUI_Cell_Gold : MarketCell
{
	/// <summary>
	/// PlayerPrefs key under which FreeClicks is stored.
	/// </summary>
	public const string FreeClicks_prefsID = "(test) free coins";
	
	FM2_Icon icon;
	
	EffectItem fx;
	Transform backLayer;
	
	
	Transform badgeBonus25;
	
	/// <summary>
	/// Stored free coin count; until a value is stored, the getter falls back to LevelLoader's
	/// progress for the survival pack with argument 0.
	/// </summary>
	public static int FreeClicks
	{
		get
		{
			return PlayerPrefsWrapper.GetInt(FreeClicks_prefsID, LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0));
		}
		set { PlayerPrefsWrapper.SetInt(FreeClicks_prefsID, value); }
	}
	
	/// <summary>
	/// Attaches the icon with its lowest point 1.2 units above the container origin, since half the
	/// mesh height minus its centre lifts the bottom of the bounds to that line, then applies the
	/// hidden state. The "freecoins" cell then gets a back layer and effect, both off; other cells
	/// get the bonus badge only if an event is running at construction.
	/// </summary>
	public MarketGUI_Cell_Gold(int coloumn, int row, FM2_Icon icon) : base(coloumn, row) {
		
		UseSpecialIcon();
		this.icon = icon;
		icon.name += " (icon)";
		Bounds boundsIcon = icon.GetComponent<MeshFilter>().sharedMesh.bounds;
		AddItem(icon.gameObject, new Vector3(0f, 1.2f +(boundsIcon.size.y*0.5f -boundsIcon.center.y), 0));
		SetState(false);
		SetItemActionState(MarketCellItemActionStates.Hidden);

//###### Free coins #######

		if(icon.PowerUp.AppStore.ID == "freecoins")
		{
			// Parented to the icon so it moves with it; it starts inactive, and SetState turns it
			// on when shown with FreeClicks above 0.
			backLayer=(Transform)GameObject.Instantiate(MarketVisualModel.Instance.SuperHelmetPrefab);
			backLayer.parent = this.icon.transform;
			backLayer.localPosition = new Vector3(0,-0.3f,0.35f);
			backLayer.localScale = Vector3.one;
			backLayer.gameObject.SetActiveRecursively(false);

			fx=(EffectItem)GameObject.Instantiate(MarketVisualModel.Instance.HelmetEffectPrefab);
			Transform fxTransforms = fx.transform;
			fxTransforms.parent = this.icon.transform;
			fxTransforms.localPosition = new Vector3(0, 0.1f, 0.005f);
			fxTransforms.localScale = Vector3.one;
			// Changes the shader on each renderer's shared material, which affects every object
			// using those materials.
			foreach(Renderer renderer in fx.GetComponentsInChildren<Renderer>())
			{
				renderer.sharedMaterial.shader = MarketVisualModel.Instance.ScrollItemsShaderAdd;
			}
			fx.StopEffect();
		}
		else if(EventTimer.IsEvent)
		{
			// Parented to the icon's parent, which AddItem made the container, rather than to the
			// icon.
			badgeBonus25=(Transform)GameObject.Instantiate(MarketVisualModel.Instance.BadgeIconBonus25Prefab);
			badgeBonus25.parent = this.icon.transform.parent;
			badgeBonus25.localPosition = new Vector3(1f,-0.585f+3.215f,-0.625f+0.02f);
			badgeBonus25.localScale = Vector3.one;
		}

	}//------------Init-----------	

//####### Earn #########

	public override bool EarnGet()
	{
		return false;
	}
	/// <summary>
	/// For "freecoins" with at least one free coin, pays out all of them, zeroes the counter, stops
	/// the effect, plays the buy sound, sends two analytics events, refreshes info and badges, and
	/// saves state. Other cells drop the event badge once the event is over and start a store
	/// purchase. Every path returns false.
	/// </summary>
	public override bool Earn()
	{
		if(icon.PowerUp.AppStore.ID == "freecoins")
		{	
			if(FreeClicks < 1)
			{
				return false;
			}
			
			// Read before zeroing; a stored 120 gives 120 coins and leaves 0 stored.
			int coinsCollected = FreeClicks;
			FreeClicks = 0;
			fx.StopEffect();
			GameInfo.TotalCoin += coinsCollected;
			MarketPlace.Instance.SetCoin(coinsCollected,true,false,0);
			MarketGUI_Sounds.Instance.BuyButtonPressed(MarketGUI_Sounds.BuyButtonAction.Buy);

			// Reported as an iap_currency_offer with price 0, without is_purchased or is_canceled
			// pairs.
			MarketStat.Start();
			MarketStat.Add(MarketStat.hard_currency_reward, coinsCollected);
			MarketStat.Add(MarketStat.type, icon.PowerUp.DisplayName);
			MarketStat.Add(MarketStat.currency_type,"USD");
			MarketStat.Add(MarketStat.currency_amount, 0f);
			MarketStat.Add(MarketStat.itunes_package_id, icon.PowerUp.AppStore.ID);
			MarketStat.Add(MarketStat.is_discounted, false);
			MarketStat.Add(MarketStat.discount_percent, 0);
			MarketStat.End(MarketStat.stat_iap_currency_offer);

			Dictionary<string, object> stat = new Dictionary<string, object>();
			stat.Add("coins_collected", coinsCollected);
			Keen.Send("free_coin_offer", stat);

			SetItemInfo();
			MarketVisualModel.Instance.UpdateBadges();

			// Saves after the coin total and counter have both changed.
			Game_iCloudManager.GetInstance().SaveState();
		}
		else
		{
			// The event badge is removed on a tap only once the event has ended.
			if(badgeBonus25!=null && !EventTimer.IsEvent)
			{
				GameObject.Destroy(badgeBonus25.gameObject);
				badgeBonus25 = null;
			}
		
			icon.PowerUp.TryPurchase();
			MarketGUI_Sounds.Instance.PlaySound(SoundsManager.Instance.GetFolderIndex("Button"));
		}
		return false;
	}
		
	/// <summary>
	/// Refreshes the price only for packs with CanBuyMoreThanOne or with InStock false; an empty
	/// store price shows "...".
	/// </summary>
	public override void UpdatePrice()
	{
		base.UpdatePrice();
		
		FM2_PowerUpBase powerUp = icon.PowerUp;
		if (powerUp.CanBuyMoreThanOne || !powerUp.InStock)
		{
			string price = icon.PowerUp.AppStore.formattedPrice;
			SetPrice(price!=string.Empty ? price : "...");
		}
	}

	/// <summary>
	/// Only the "freecoins" cell can be buyable, and only while FreeClicks is positive.
	/// </summary>
	public override bool CanBuy { get {
			return icon.PowerUp.AppStore.ID == "freecoins" ? FreeClicks>0 : false;
	} }

	/// <summary>
	/// Removes the ended-event badge, toggles the free coin effect and back layer, then chooses a
	/// purchasable layout (NotBought, Get or Buy, price or "...") or an owned layout (Bought, no
	/// action, no price). The owned layout leaves the red action board unchanged; otherwise it
	/// shows or hides with show. The shine always follows show.
	/// </summary>
	public override void SetState(bool show) 
	{
		if(badgeBonus25!=null && !EventTimer.IsEvent)
		{
			GameObject.Destroy(badgeBonus25.gameObject);
			badgeBonus25 = null;
		}
		
		FM2_PowerUpBase powerUp = icon.PowerUp;
		
		bool setActive=true;

		// Only the "freecoins" cell creates fx and backLayer.
		if (fx!=null && backLayer!=null) {
			if(show && FreeClicks>0) {
				fx.PlayEffect();
				backLayer.gameObject.SetActiveRecursively(true);
			}
			else {
				fx.StopEffect();
				backLayer.gameObject.SetActiveRecursively(false);
			} 
		}
		
		if (powerUp.CanBuyMoreThanOne || !powerUp.InStock)
		{
			SetItemState(MarketCellItemStates.NotBought);
			// fx is set only for the "freecoins" cell, so this picks Get for it and Buy for the
			// rest.
			if (show) SetItemAction(fx!=null ? MarketCellItemActions.Get : MarketCellItemActions.Buy);
			string price = icon.PowerUp.AppStore.formattedPrice;
			SetPrice(price!=string.Empty ? price : "...");
		}
		else {
			SetItemState(MarketCellItemStates.Bought);
			SetItemAction(MarketCellItemActions.Hidden);
			SetPrice(string.Empty);
			setActive = false;
		}
		
		if (setActive)
			SetItemActionState(show?MarketCellItemActionStates.Show:MarketCellItemActionStates.Hide);
		if (show)
			guiShine.Activate();
		else guiShine.Deactivate();
	}
	
	/// <summary>
	/// Drops the event bonus badge once the event has ended and does nothing else.
	/// </summary>
	public override void SetJustState()
	{
		if(badgeBonus25!=null && !EventTimer.IsEvent)
		{
			GameObject.Destroy(badgeBonus25.gameObject);
			badgeBonus25 = null;
		}
	}//---------SetJustState-------
	
	/// <summary>
	/// Fills the shared info panels: the free cell shows FreeClicks and fixed text, a gold pack
	/// shows its Coins and Persent, and a coin doubler shows the total coin count with "2x". A gold
	/// pack with Persent of 1 or more keeps whatever description the panel already holds.
	/// </summary>
	public override void SetItemInfo()
	{
		if (icon.PowerUp.AppStore.ID == "freecoins") {
			MarketVisualModel.Instance.ItemInfo.SetInfo(icon.PowerUp.DisplayName, string.Empty, 0, 1, false, true);
			MarketVisualModel.Instance.GoldPackInfo.SetInfo(FreeClicks,0);
			MarketVisualModel.Instance.GoldPackInfo.SetTextDescription("通过新纪录来","获取免费金币！");
		}
		else {
			FM2_UpgradeBase upgrade = icon.PowerUp.GetCurrentUpgrade<FM2_UpgradeBase>();
			MarketVisualModel.Instance.ItemInfo.SetInfo(icon.PowerUp.DisplayName, string.Empty, 0, 1, false, true);
			if (upgrade is FM2_GoldPackUpgrade) {
				FM2_GoldPackUpgrade pack = upgrade as FM2_GoldPackUpgrade;
				MarketVisualModel.Instance.GoldPackInfo.SetInfo(pack.Coins, pack.Persent);
				if (pack.Persent<1)
					MarketVisualModel.Instance.GoldPackInfo.SetTextDescription("金币从来都不够多", "获取一些吧！");
			}
			else if(upgrade is FM2_CoinDoublerUpgrade) {
				MarketVisualModel.Instance.GoldPackInfo.SetInfo(GameInfo.TotalCoin, "2x", false);
				MarketVisualModel.Instance.GoldPackInfo.SetTextDescription("使你现有金币", "翻倍！");
			}
		}
	}//------------SetItemInfo----------	
	

}//-----------MarketGUI_Cell_Gold-------------
