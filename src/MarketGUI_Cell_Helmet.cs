/*
 * Runs one market cell for a single outfit item. The constructor places the item's icon in the
 * cell. Items with a HelmetBase component also get a super-helmet model and a glow effect, and
 * items flagged new get a "new" badge. The MarketCell overrides redraw the cell from its ownership
 * state, fill the info panel, and carry out equip or purchase actions. Ownership and equipped
 * state are never cached; every member asks OutfitManager again. The gold price is re-read from
 * the item with GetAchiveTypeData each time. A negative price keeps the cell hidden until the item
 * is owned.
 */
using UnityEngine;

public class MarketGUI_Cell_Helmet
    : MarketCell
{
    /// <summary>
    /// The item this cell shows, equips and buys; every state decision is made by passing it to
    /// OutfitManager.
    /// </summary>
    OutfitItem outfitItem;
    Transform icon;
    /// <summary>
    /// When set, an unowned item shows no price and Earn/EarnGet refuse to act on it; the
    /// constructor sets it to false.
    /// </summary>
    bool hideIfNotBought;

    /// <summary>
    /// Glow created only for helmet items and null for all others, which is why SetState tests it
    /// before playing or stopping it.
    /// </summary>
    EffectItem fx;
	/// <summary>
	/// Exists only while the item was flagged new at construction; Earn, EarnGet, SetState and
	/// SetJustState destroy and null it once the flag reads false, so every use tests for null
	/// first.
	/// </summary>
	Transform badgeNew;

    /// <summary>
    /// Builds the cell's visuals around the given icon; column and row go straight to the base
    /// cell.
    /// </summary>
    public MarketGUI_Cell_Helmet( int coloumn, int row, OutfitItem outfitItem, Transform icon )
        : base( coloumn, row )
    {
        this.outfitItem = outfitItem;
        this.icon = icon;

        icon.gameObject.name += " (icon)";
        
        // Only outfits whose object carries a HelmetBase component get the super-helmet and glow;
        // other outfits keep just their icon.
        if (outfitItem.GetComponent<HelmetBase>() != null)
        {
            // Add superhelmet if this is a helmet
            Transform superHelmetTransform = (Transform)MonoBehaviour.Instantiate(MarketVisualModel.Instance.SuperHelmetPrefab);
            // Assigning parent keeps the world position, so the local position and scale are set
            // afterwards to place the model relative to the icon.
            superHelmetTransform.parent = icon;
            superHelmetTransform.localPosition = new Vector3(0.0f, -0.3f, 0.01f);
            superHelmetTransform.localScale = Vector3.one;


            // Add superhelmet glow if this is a helmet
            fx = (EffectItem)MonoBehaviour.Instantiate(MarketVisualModel.Instance.HelmetEffectPrefab);
            Transform fxTransform = fx.transform;
            fxTransform.parent = icon;
            fxTransform.localPosition = new Vector3( 0, 0.1f, 0.005f);
            fxTransform.localScale = Vector3.one;

            // Set proper material for the effect item renderers
            Renderer[] fxRenderers = fx.GetComponentsInChildren<Renderer>();
            // Changing sharedMaterial edits the material asset itself, so every renderer sharing
            // that material switches to the additive shader, not just this copy of the effect.
            for (int i = 0; i < fxRenderers.Length; ++i)
            {
                fxRenderers[i].sharedMaterial.shader = MarketVisualModel.Instance.ScrollItemsShaderAdd;
            }


            // The glow starts stopped; SetState(true) plays it when the cell is shown.
            fx.StopEffect();
        }

        float price;
        outfitItem.GetAchiveTypeData( OutfitItemAchieveType.GOLD, out price );

        hideIfNotBought = false;


        // The icon goes in at a 2.3 unit vertical offset.
        AddItem( icon.gameObject, new Vector3( 0, 2.3f, 0 ) );
        // Puts the cell in its unselected look with the action button hidden.
        UpdatePrice();

        // Only has an effect when hideIfNotBought is set and the item is unowned.
        if( hideIfNotBought && !OutfitManager.IsBought(outfitItem) )
            SetVisiblePrice( false );


        if (outfitItem.outfitIsNew)
        {
            badgeNew = (Transform)MonoBehaviour.Instantiate(MarketVisualModel.Instance.BadgeIconNewPrefab);
            // The badge hangs from the icon's parent rather than from the icon, so its offsets are
            // in the parent's space. For example, y works out to 2.79 - 0.16 = 2.63.
            badgeNew.parent = this.icon.transform.parent;
            badgeNew.localPosition = new Vector3(1f, 2.79f - 0.16f, -0.605f );
            badgeNew.localScale = Vector3.one;
        }
    }

    #region MarketGUI_Cell_Helmet Properties

    public OutfitItem OutfitItem
    {
        get
        {
            return outfitItem;
        }
    }

    #endregion

    #region MarketCell Members

    /// <summary>
    /// Computes no price itself: it redraws through SetState(false), whose branches set the price
    /// text, then hides the action button.
    /// </summary>
    public override void UpdatePrice()
    {
        SetState( false );
        SetItemActionState( MarketCellItemActionStates.Hidden );
    }

    /// <summary>
    /// Equips an owned item, or buys an unowned one by taking the coins locally and recording it as
    /// earned, with no balance check and no Connect request. It returns false only when
    /// hideIfNotBought blocks an unowned item; an item that is already equipped still returns true.
    /// </summary>
    public override bool EarnGet()
    {
        if (hideIfNotBought && !OutfitManager.IsBought(outfitItem))
            return false;

        if (OutfitManager.IsBought(outfitItem))
        {
            if (!OutfitManager.IsEquped(outfitItem))
            {
                OutfitManager.SetOutfit(outfitItem);
                MarketGUI_Sounds.Instance.BuyButtonPressed(MarketGUI_Sounds.BuyButtonAction.Equip);
                MarketVisualModel.Instance.ItemInfo.PlayManikenAnimation("jump");
            }
        }
        else
        {
            // Opens a stats record that the Add calls fill and End closes under
            // "upgrade_purchase_attempt"; the Adds belong between Start and End.
            MarketStat.Start();
            MarketStat.Add("upgrade_name", outfitItem.outfitName);
            MarketStat.Add("upgrade_level", 0);

            float price;
            outfitItem.GetAchiveTypeData(OutfitItemAchieveType.GOLD, out price);
            // The price is rounded, then made positive, so the stored sign does not matter: 1499.6
            // gives 1500, and -1500 also gives 1500.
            int costInCoins = Mathf.Abs(Mathf.RoundToInt(price));
            int currentAmount = GameInfo.GetTotalCoin();

            MarketStat.Add("cost_in_coins", costInCoins);

            Debug.Log("Buy");

            // The cost is passed negated so the coin total drops by it; a cost of 1500 is sent as
            // -1500.
            MarketPlace.Instance.SetCoin(-costInCoins, true, false, 0f);
            // After this call OutfitManager reports the item as bought, so a later action on this
            // cell takes the equip branch.
            OutfitManager.EarnOutfit(outfitItem, OutfitItemAchieveType.GOLD);

            MarketGUI_Sounds.Instance.BuyButtonPressed(MarketGUI_Sounds.BuyButtonAction.Buy);

            MarketStat.Add("was_cancelled", false);
            MarketStat.Add("offered_coin_purchase", false);
            MarketStat.End("upgrade_purchase_attempt");

            // State is saved only after a purchase; the equip branch does not call SaveState.
            Game_iCloudManager.GetInstance().SaveState();
        }

        // The badge is only removed if the item's new flag is already false at this point;
        // otherwise it survives the action.
        if (badgeNew != null && !outfitItem.outfitIsNew)
        {
            GameObject.Destroy(badgeNew.gameObject);
            badgeNew = null;
        }

        return true;
    }

    /// <summary>
    /// Same equip-or-buy split as EarnGet, but it goes through Connect. An equip is applied locally
    /// and then reported with changeEquipment when online. A purchase is handed to
    /// Connect.instance.BuyItem rather than charged here. It returns false when an online player is
    /// short of coins.
    /// </summary>
    public override bool Earn()
    {
        if (hideIfNotBought && !OutfitManager.IsBought(outfitItem))
            return false;

        if (OutfitManager.IsBought(outfitItem))
        {
           
            if (!OutfitManager.IsEquped(outfitItem))
            {
                Debug.Log("Equipt HELMET");
                OutfitManager.SetOutfit(outfitItem);
                MarketGUI_Sounds.Instance.BuyButtonPressed(MarketGUI_Sounds.BuyButtonAction.Equip);
                MarketVisualModel.Instance.ItemInfo.PlayManikenAnimation("jump");
                
                // The local equip has already happened; offline, nothing is sent and nothing is
                // queued here.
                if (Connect.instance.HasInternet)
                {
                    // Maps the exact outfitName text to the code sent to changeEquipment; any name
                    // without a case sends nothing.
                    switch (outfitItem.outfitName)
                    {
                        case ("斯巴达头盔"):
                            {
                                Connect.instance.changeEquipment("2001");
                                break;
                            }
                        case ("金色飞贼"):
                            {
                                Connect.instance.changeEquipment("2002");
                                break;
                            }
                        case ("磁力头盔"):
                            {
                                Connect.instance.changeEquipment("2003");
                                break;
                            }
                        case ("奶牛至尊"):
                            {
                                Connect.instance.changeEquipment("2004");
                                break;
                            }
                        case ("土豪头盔"):
                            {
                                Connect.instance.changeEquipment("2005");
                                break;
                            }
                        case ("寻宝头盔"):
                            {
                                Connect.instance.changeEquipment("2006");
                                break;
                            }
                        case ("骑士头盔"):
                            {
                                Connect.instance.changeEquipment("2007");
                                break;
                            }
                        case ("维京海盗头盔"):
                            {
                                Connect.instance.changeEquipment("2008");
                                break;
                            }
                        case ("杰克船长帽"):
                            {
                                Connect.instance.changeEquipment("2009");
                                break;
                            }
                        case ("绵羊帽"):
                            {
                                Connect.instance.changeEquipment("2010");
                                break;
                            }
                        case ("小猪存钱罐"):
                            {
                                Connect.instance.changeEquipment("2011");
                                break;
                            }
                        case ("爱尔兰风情帽"):
                            {
                                Connect.instance.changeEquipment("2012");
                                break;
                            }
                        case ("螺旋桨帽"):
                            {
                                Connect.instance.changeEquipment("2013");
                                break;
                            }
                        case ("印第安头饰"):
                            {
                                Connect.instance.changeEquipment("2014");
                                break;
                            }
                        case ("美式足球运动员"):
                            {
                                Connect.instance.changeEquipment("2015");
                                break;
                            }
                        case ("山姆大叔帽"):
                            {
                                Connect.instance.changeEquipment("2016");
                                break;
                            }
                        case ("猛犸象帽"):
                            {
                                Connect.instance.changeEquipment("2017");
                                break;
                            }
                        case ("火星人大脑"):
                            {
                                Connect.instance.changeEquipment("2018");
                                break;
                            }
                        case ("书呆子头饰"):
                            {
                                Connect.instance.changeEquipment("2019");
                                break;
                            }
                        case ("爆炸头"):
                            {
                                Connect.instance.changeEquipment("2020");
                                break;
                            }
                        case ("猫王头饰"):
                            {
                                Connect.instance.changeEquipment("2021");
                                break;
                            }
                        case ("非主流头饰"):
                            {
                                Connect.instance.changeEquipment("2022");
                                break;
                            }
                        case ("罗宾汉头饰"):
                            {
                                Connect.instance.changeEquipment("2023");
                                break;
                            }
                        case ("毕业生头饰"):
                            {
                                Connect.instance.changeEquipment("2024");
                                break;
                            }
                        case ("小丑帽"):
                            {
                                Connect.instance.changeEquipment("2025");
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
        }
        else
        {
            MarketStat.Start();
            MarketStat.Add("upgrade_name", outfitItem.outfitName);
            MarketStat.Add("upgrade_level", 0);

            float price;
            outfitItem.GetAchiveTypeData(OutfitItemAchieveType.GOLD, out price);
            int costInCoins = Mathf.Abs(Mathf.RoundToInt(price));
            int currentAmount = GameInfo.GetTotalCoin();

            MarketStat.Add("cost_in_coins", costInCoins);

            // Offline, the balance is not checked here and the purchase always proceeds. For
            // example, cost 3000 with a balance of 2000 shows the top-up dialog online but calls
            // BuyItem offline.
            if ( currentAmount >= costInCoins || !Connect.instance.HasInternet )  //本地验证或者没有接入网络
            {
                Debug.Log( "Buy Helmet:" + outfitItem.outfitName );
                // Each case passes the code, a fixed price string written into the case (not
                // costInCoins), the quantity and the item. A name without a case reaches default,
                // so no request is sent and Earn still returns true.
                switch (outfitItem.outfitName)
                {
                    case ("金色飞贼"):
                        {
                            Connect.instance.BuyItem("2002", "140000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("磁力头盔"):
                        {
                            Connect.instance.BuyItem("2003", "100000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("奶牛至尊"):
                        {
                            Connect.instance.BuyItem("2004", "80000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("土豪头盔"):
                        {
                            Connect.instance.BuyItem("2005", "60000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("寻宝头盔"):
                        {
                            Connect.instance.BuyItem("2006", "50000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("骑士头盔"):
                        {
                            Connect.instance.BuyItem("2007", "40000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("维京海盗头盔"):
                        {
                            Connect.instance.BuyItem("2008", "36000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("杰克船长帽"):
                        {
                            Connect.instance.BuyItem("2009", "32000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("绵羊帽"):
                        {
                            Connect.instance.BuyItem("2010", "30000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("小猪存钱罐"):
                        {
                            Connect.instance.BuyItem("2011", "28000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("爱尔兰风情帽"):
                        {
                            Connect.instance.BuyItem("2012", "22000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("螺旋桨帽"):
                        {
                            Connect.instance.BuyItem("2013", "20000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("印第安头饰"):
                        {
                            Connect.instance.BuyItem("2014", "18000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("美式足球运动员"):
                        {
                            Connect.instance.BuyItem("2015", "16000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("山姆大叔帽"):
                        {
                            Connect.instance.BuyItem("2016", "10000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("猛犸象帽"):
                        {
                            Connect.instance.BuyItem("2017", "6000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("火星人大脑"):
                        {
                            Connect.instance.BuyItem("2018", "5000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("书呆子头饰"):
                        {
                            Connect.instance.BuyItem("2019", "3400", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("爆炸头"):
                        {
                            Connect.instance.BuyItem("2020", "3000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("猫王头饰"):
                        {
                            Connect.instance.BuyItem("2021", "2600", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("非主流头饰"):
                        {
                            Connect.instance.BuyItem("2022", "2400", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("罗宾汉头饰"):
                        {
                            Connect.instance.BuyItem("2023", "1500", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("毕业生头饰"):
                        {
                            Connect.instance.BuyItem("2024", "1200", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                    case ("小丑帽"):
                        {
                            Connect.instance.BuyItem("2025", "1000", string.Empty, "1", outfitItem, null, true);
                            break;
                        }
                        default:
                        break;
                }
            }
            else
            {
                // The dialog is given the shortfall: cost 3000 with a balance of 2000 gives 1000.
                int nCurrencyToBuy = costInCoins - currentAmount;

                MarketDialog.Instance.Show(nCurrencyToBuy);

                MarketStat.Add("was_cancelled", true);
                MarketStat.Add("offered_coin_purchase", true);
                MarketStat.End("upgrade_purchase_attempt");

                // Returning here skips the badge cleanup below, so the badge stays.
                return false;
            }
        }

        if (badgeNew != null && !outfitItem.outfitIsNew)
        {
            GameObject.Destroy(badgeNew.gameObject);
            badgeNew = null;
        }

        return true;
    }

    /// <summary>
    /// Redraws the cell as selected (show true) or unselected. It removes a stale badge, toggles
    /// the glow, picks item state, action and price from ownership, and switches the shine. When
    /// hideIfNotBought hides an unowned item, it returns before any of the later steps.
    /// </summary>
    public override void SetState( bool show )
    {
		if (badgeNew != null && !outfitItem.outfitIsNew) {
			GameObject.Destroy(badgeNew.gameObject);
			badgeNew = null;
		}

        if( hideIfNotBought && !OutfitManager.IsBought(outfitItem) )
        {
            SetVisiblePrice( false );
            return;
        }

        SetVisiblePrice( true );

        if( fx != null )
        {
            
            if ( show )
            {
                fx.PlayEffect();
            }
            else
            {
                fx.StopEffect();
            }
        }


        // Stays true unless the item is equipped; an equipped cell leaves its action state
        // untouched below.
        bool isItemStateUpdated = true;

        if (OutfitManager.IsBought(outfitItem))
        {
            
            if (OutfitManager.IsEquped(outfitItem))
            {
                SetItemState(MarketCellItemStates.Equped);
                SetItemAction(MarketCellItemActions.Hidden);
                SetPrice(string.Empty);

                isItemStateUpdated = false;
            }
            else
            {
                
                SetItemState(MarketCellItemStates.Bought);
                // The action is only changed when showing; when unselected the old action stays,
                // but its state is set to Hide further down.
                if (show)
                {
                    SetItemAction(MarketCellItemActions.Equip);
                }
                SetPrice(string.Empty);
            }
        
        }
        else
        {
            SetItemState(MarketCellItemStates.NotBought);
            if (show)
            {
                SetItemAction(MarketCellItemActions.Buy);
            }

            // The shown price uses the same rounding and sign removal as the purchase: -1500.4
            // displays as "1500".
            float price;
            outfitItem.GetAchiveTypeData(OutfitItemAchieveType.GOLD, out price);
            SetPrice( Mathf.Abs(Mathf.RoundToInt(price)).ToString() );
        }


        if( isItemStateUpdated )
        {
            SetItemActionState( show ? MarketCellItemActionStates.Show : MarketCellItemActionStates.Hide );
        }


        // guiShine comes from the base cell and follows the selection.
        if (show)
        {
            guiShine.Activate();
        }
        else
        {
            guiShine.Deactivate();
        }

    }

    /// <summary>
    /// Applies the look shown just after a purchase or equip. For an unowned item it only shows the
    /// action, leaving item state and price as they were.
    /// </summary>
    public override void SetJustState()
    {
		if (badgeNew != null && !outfitItem.outfitIsNew) {
			GameObject.Destroy(badgeNew.gameObject);
			badgeNew = null;
		}

        if( OutfitManager.IsBought( outfitItem ) )
        {
            
            if( OutfitManager.IsEquped( outfitItem ) )
            {
                SetItemState( MarketCellItemStates.JustEqupied );
                SetItemAction( MarketCellItemActions.Hidden );
                SetItemActionState( MarketCellItemActionStates.Hide );
                SetPrice( string.Empty );
            }
            else
            {
                SetItemState( MarketCellItemStates.JustBought );
                SetItemAction( MarketCellItemActions.Equip );
                SetPrice( string.Empty );
            }

        }
        else
        {
            SetItemActionState( MarketCellItemActionStates.Show );
        }

    }

    public override void SetItemInfo()
    {
        float price;
        outfitItem.GetAchiveTypeData(OutfitItemAchieveType.GOLD, out price);

        // The last flag is true for negative-price items, the same condition that hides an unowned
        // cell.
        MarketVisualModel.Instance.ItemInfo.SetInfoLines( outfitItem.outfitName, outfitItem.outfitDescList, false, price < 0 );
        MarketVisualModel.Instance.ItemInfo.SetHelmetToManikin(this.outfitItem);
    }

    /// <summary>
    /// Ownership, a hidden cell and a zero or negative price each rule out buying before the
    /// balance is compared. For example, price 1500 with 1200 coins gives false.
    /// </summary>
    public override bool CanBuy
    {
        get
        {
            if (HiddenCell || OutfitManager.IsBought(outfitItem))
                return false;

            float price;
            outfitItem.GetAchiveTypeData(OutfitItemAchieveType.GOLD, out price);
            
            if (price <= 0 )
                return false;

            // No Abs is needed here because the previous check already guarantees a positive
            // price.
            if ( GameInfo.TotalCoin < Mathf.RoundToInt(price))
                return false;

            return true;
        }
    }
    #endregion
    /// <summary>
    /// True only when the item is owned and its price is not negative, so an owned item with a
    /// negative price reports false here even though OutfitManager counts it as bought.
    /// </summary>
    public bool IsBought
    {
        get
        {
            float price;
            outfitItem.GetAchiveTypeData(OutfitItemAchieveType.GOLD, out price);
            return OutfitManager.IsBought(outfitItem) && price >= 0;
        }
    }
    /// <summary>
    /// A negative price hides the cell only while the item is unowned; once it is owned the cell
    /// shows.
    /// </summary>
    public override bool HiddenCell
    {
        get
        {
            float price;
            outfitItem.GetAchiveTypeData(OutfitItemAchieveType.GOLD, out price);
            return price < 0 && !OutfitManager.IsBought(outfitItem);
        }
    }
}
