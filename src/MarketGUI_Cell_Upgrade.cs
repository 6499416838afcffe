/*
 * Runs a market cell for one power-up upgrade. It shows the power-up's icon above a progress bar
 * made of chunk sprites, one per upgrade step, with chunks filled up to the current upgrade index.
 * Earn sends the next upgrade purchase through Connect.instance.BuyItem and passes along the chunk
 * filters and meshes. SetState and SetJustState redraw price and action from PowerUp.CanUpgrade.
 * Update advances the bar's pulse animation every frame. Connect.instance.IsBuying blocks a second
 * purchase from starting while one is marked in progress.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarketGUI_Cell_Upgrade
    : MarketCell
{
    FM2_Icon icon;

    /// <summary>
    /// The default is replaced in MakeProgressBar by the power-up's upgrade count minus one.
    /// </summary>
    int chunksCount = 5;

    Mesh chunkMesh;
    Mesh chunkDisabledMesh;
    Mesh progressBarMesh;
    /// <summary>
    /// One MeshFilter per chunk, in left-to-right order; UpdateProgressBar swaps their shared
    /// meshes between the filled and empty versions.
    /// </summary>
    List<MeshFilter> chunksMF = new List<MeshFilter>();
    /// <summary>
    /// Number of filled chunks, equal to the upgrade index read at the last refresh.
    /// </summary>
    int chunksEnabled;

    GameObject progressBarGO;

    /// <summary>
    /// Pulse state: while progressBarAnimation is set, the time runs toward 1 at
    /// progressBarAnimSpeed. A negative speed runs it backward until it clamps at 0, where the
    /// speed flips back to 1.
    /// </summary>
    AnimationCurve progressBarCurve;
    float progressBarAnimSpeed = 1;
    float progressBarAnimTime = 0;
    bool progressBarAnimation = false;

    public MarketGUI_Cell_Upgrade( int coloumn, int row, FM2_Icon icon, Mesh progressBarMesh )
        : base( coloumn, row )
    {
        this.icon = icon;

        icon.gameObject.name += " (icon)";

        Vector3 iconMeshCenter = icon.GetComponent<MeshFilter>().sharedMesh.bounds.center;
        Vector3 iconMeshSize = icon.GetComponent<MeshFilter>().sharedMesh.bounds.size;

        // Adding half the mesh height and subtracting its centre puts the mesh bottom at 1.55. For
        // example, height 1 and centre 0.2 give 1.85, and the bottom lands at 1.85 + 0.2 - 0.5 =
        // 1.55.
        AddItem( icon.gameObject, new Vector3( 0, 1.55f + iconMeshSize.y * 0.5f - iconMeshCenter.y, 0 ) );
        MakeProgressBar( progressBarMesh );

        // State is set after the bar is built so the first look matches the current upgrade.
        SetState( false );
        SetItemActionState( MarketCellItemActionStates.Hidden );
    }

    #region MarketGUI_Cell_Upgrade Properties

    /// <summary>
    /// A null icon counts as upgradable here, while Upgraded treats it as not upgraded.
    /// </summary>
    public bool CanUpgrade
    {
        get
        {
            return icon == null || icon.PowerUp.CanUpgrade;
        }
    }

    public bool Upgraded
    {
        get
        {
            return icon == null ? false : icon.PowerUp.CurrentUpgradeIndex > 0;
        }
    }

    #endregion

    #region MarketGUI_Cell_Upgrade fields and methods

    /// <summary>
    /// The scale is 1 + 0.2 times the curve value at the current time, read before the time
    /// advances; a curve value of 0.5 gives 1.1. At speed 1 the time grows five times faster than
    /// smoothDeltaTime, so a pass lasts about 0.2 seconds. The pulse stops once the time reaches 1.
    /// </summary>
    void AnimateProgressBar()
    {
        if( !progressBarAnimation )
            return;

        float progressBarTimeScale = 1 + 0.2f * progressBarCurve.Evaluate( progressBarAnimTime );
        progressBarAnimTime += Time.smoothDeltaTime * progressBarAnimSpeed * 5;

        if ( progressBarAnimTime < 0 )
        {
            progressBarAnimTime = 0;
            progressBarAnimSpeed = 1;
        }

        progressBarGO.transform.localScale = new Vector3( progressBarTimeScale, progressBarTimeScale, 1 );

        if ( progressBarAnimTime >= 1.0f )
            progressBarAnimation = false;
    }

    /// <summary>
    /// Creates a bare object with the mesh and no shadows. It reuses the icon's shared material so
    /// the bar and chunks render with the icon's material.
    /// </summary>
    GameObject AddSprite(string name, Mesh mesh)
    {
        GameObject go = new GameObject( name );

        MeshFilter mf = go.AddComponent<MeshFilter>();
        mf.sharedMesh = mesh;

        MeshRenderer mr = go.AddComponent<MeshRenderer>();
        mr.castShadows = false;
        mr.receiveShadows = false;

        mr.sharedMaterial = icon.renderer.sharedMaterial;

        return go;
    }

    void MakeProgressBar( Mesh progressBarMesh )
    {
        this.progressBarMesh = progressBarMesh;
        progressBarCurve = MarketVisualModel.Instance.ProgressBarCurve;

        // Upgrade steps beyond the first each get a chunk: 6 upgrades give 5 chunks.
        chunksCount = icon.PowerUp.UpgradesCount - 1;
        chunksEnabled = icon.PowerUp.CurrentUpgradeIndex;

        // Both chunk meshes are built once and shared by all chunks, which lets UpdateProgressBar
        // switch a chunk just by swapping meshes.
        chunkMesh = MarketGUI_UpgradeChunk.MakeMesh( MarketVisualModel.Instance.ProgressBarChunkMesh, progressBarMesh, 0.17f, 0.05f, chunksCount );
        chunkDisabledMesh = MarketGUI_UpgradeChunk.MakeMesh( MarketVisualModel.Instance.ProgressBarChunkDisabledMesh, progressBarMesh, 0.17f, 0.05f, chunksCount );
        
        // The bar object is stored in progressBarGO and added to the cell 1.32 up and -1 on z in
        // one step.
        AddItem( progressBarGO = AddSprite("upgrade_progress", progressBarMesh), new Vector3( 0, 1.32f, -1f ) );

        Bounds progressBarBounds = progressBarMesh.bounds;
        // Spacing leaves 0.1 of the bar width as margin: width 2.1 with 5 chunks gives 0.4 per
        // chunk.
        float chunkDistance = ( progressBarBounds.size.x - 0.1f ) / chunksCount;
        float chunkShift = -progressBarBounds.size.x * 0.5f + chunkMesh.bounds.size.x * 0.5f;
        float chunkFillScale = ( chunksCount - 1 ) / progressBarBounds.size.x;

        for ( int i = 0; i < chunksCount; ++i )
        {
            // Chunk centres are measured from the bar's left edge and then shifted by half the
            // width. With width 2.1 and spacing 0.4, chunk 0 sits at 0.25 - 1.05 = -0.8 and chunk
            // 4 at 1.85 - 1.05 = 0.8, which is symmetric.
            float chunkPositionX = 0 + i * chunkDistance + chunkDistance * 0.5f + 0.05f;
            Transform chunkTransform = AddSprite( "chunk #" + ( i + 1 ), i < chunksEnabled ? chunkMesh : chunkDisabledMesh ).transform;
            chunkTransform.parent = progressBarGO.transform;
            // The small negative z places each chunk just off the bar's plane.
            chunkTransform.localPosition = new Vector3( chunkPositionX - progressBarBounds.size.x * 0.5f, 0, -0.001f );

            chunksMF.Add( chunkTransform.GetComponent<MeshFilter>() );
        }
    }

    /// <summary>
    /// Re-reads the upgrade index and swaps meshes. It relies on chunksMF holding chunksCount
    /// entries from MakeProgressBar.
    /// </summary>
    public void UpdateProgressBar()
    {
        chunksEnabled = icon.PowerUp.CurrentUpgradeIndex;
        for ( int i = 0; i < chunksCount; ++i )
            chunksMF[i].sharedMesh = i < chunksEnabled ? chunkMesh : chunkDisabledMesh;

    }

    #endregion

    #region MarketCell Members

    /// <summary>
    /// Upgrades have no direct-purchase path.
    /// </summary>
    public override bool EarnGet()
    {
        return false;
    }

    /// <summary>
    /// Returns true once a purchase request is started. It returns false when the power-up is
    /// maxed, a purchase is already marked in progress, the tutorial gate blocks, or coins are
    /// short while online.
    /// </summary>
    public override bool Earn()
    {
        if( icon.PowerUp.CanUpgrade && !Connect.instance.IsBuying )
        {
            MarketStat.Start();
            MarketStat.Add("upgrade_name", icon.PowerUp.DisplayName);
            MarketStat.Add("upgrade_level", icon.PowerUp.CurrentUpgradeIndex + 1 );
            MarketStat.Add("cost_in_coins", icon.PowerUp.Cost);

            int costInCoins = icon.PowerUp.GetNextUpgrade<FM2_UpgradeBase>().Cost;
            int accoutGoldCoins = GameInfo.TotalCoin;

            if( accoutGoldCoins >= costInCoins|| !Connect.instance.HasInternet )  //本地验证或者没有接入网络
            {
                // Set before any request so repeated taps fail the IsBuying guard above; the
                // tutorial branch clears it again before returning.
                Connect.instance.IsBuying = true;
                Debug.Log( icon.PowerUp.DisplayName + ":" + ( icon.PowerUp.CurrentUpgradeIndex + 1 ).ToString() );
                // Maps the display name to an item code; BuyItem also receives the cost, the next
                // level, the icon and the progress-bar pieces.
                switch ( icon.PowerUp.DisplayName )
                {
                    case ( "不死小强" ):
                        {
                            Connect.instance.BuyItem( "1001", costInCoins.ToString(), ( icon.PowerUp.CurrentUpgradeIndex + 1 ).ToString(), "1", null, icon,false,chunksEnabled,chunksMF,progressBarMesh);
                            break;
                        }
                    case ( "联邦快递" ):
                        {
                            // Blocks while the saved "playinglevel" is 1 to 3. Zero, which is also
                            // the default when nothing is saved, or 4 and above pass. When
                            // blocked, it shows a toast, refreshes the info panel and closes the
                            // stats record as cancelled.
                            if(PlayerPrefsWrapper.GetInt("playinglevel",0)!=0&&PlayerPrefsWrapper.GetInt("playinglevel",0)<4)
                            {
                                EtceteraAndroid.showToast("请先完成教学关卡",true);
                                SetItemInfo();
                                MarketStat.Add("was_cancelled", true);
                                MarketStat.Add("offered_coin_purchase", true);
                                MarketStat.End("upgrade_purchase_attempt");
                                Connect.instance.IsBuying = false;
                                return false;
                            }

                            Connect.instance.BuyItem( "1002", costInCoins.ToString(), ( icon.PowerUp.CurrentUpgradeIndex + 1 ).ToString(), "1", null, icon,false,chunksEnabled,chunksMF,progressBarMesh);
                            break;
                        }
                    case ( "披风" ):
                        {
                            Connect.instance.BuyItem( "1003", costInCoins.ToString(), ( icon.PowerUp.CurrentUpgradeIndex + 1 ).ToString(), "1", null, icon,false,chunksEnabled,chunksMF,progressBarMesh);
                            break;
                        }
                    case ( "降落伞达人" ):
                        {
                            Connect.instance.BuyItem( "1004", costInCoins.ToString(), ( icon.PowerUp.CurrentUpgradeIndex + 1 ).ToString(), "1", null, icon,false,chunksEnabled,chunksMF,progressBarMesh);
                            break;
                        }
                    case ( "攻击力" ):
                        {
                            Connect.instance.BuyItem( "1005", costInCoins.ToString(), ( icon.PowerUp.CurrentUpgradeIndex + 1 ).ToString(), "1", null, icon,false,chunksEnabled,chunksMF,progressBarMesh);
                            break;
                        }
                    case ( "防御力" ):
                        {
                            Connect.instance.BuyItem( "1006", costInCoins.ToString(), ( icon.PowerUp.CurrentUpgradeIndex + 1 ).ToString(), "1", null, icon,false,chunksEnabled,chunksMF,progressBarMesh);
                            break;
                        }
                    case ( "金币吸铁石" ):
                        {
                            Connect.instance.BuyItem( "1007", costInCoins.ToString(), ( icon.PowerUp.CurrentUpgradeIndex + 1 ).ToString(), "1", null, icon,false,chunksEnabled,chunksMF,progressBarMesh);
                            break;
                        }
                    case ( "盾牌" ):
                        {
                            Connect.instance.BuyItem( "1008", costInCoins.ToString(), ( icon.PowerUp.CurrentUpgradeIndex + 1 ).ToString(), "1", null, icon,false,chunksEnabled,chunksMF,progressBarMesh);
                            break;
                        }
                    case ( "奶牛巴士" ):
                        {
                            Connect.instance.BuyItem( "1009", costInCoins.ToString(), ( icon.PowerUp.CurrentUpgradeIndex + 1 ).ToString(), "1", null, icon,false,chunksEnabled,chunksMF,progressBarMesh);
                            break;
                        }
                        default:
                        break;
                }
                return true;
            }
            else
            {
                // The shortfall is worked out again from the next upgrade's cost: cost 2000 with
                // 500 coins gives 1500.
                int nCurrencyToBuy = icon.PowerUp.GetNextUpgrade<FM2_UpgradeBase>().Cost - GameInfo.TotalCoin;
                MarketDialog.Instance.Show(nCurrencyToBuy);

                MarketStat.Add("was_cancelled", true);
                MarketStat.Add("offered_coin_purchase", true);
                MarketStat.End("upgrade_purchase_attempt");

                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Shows the next upgrade's cost and the Upgrade action while more upgrades remain. Otherwise
    /// it shows the upgraded look with no price and leaves the action state alone.
    /// </summary>
    public override void SetState( bool show )
    {
        FM2_PowerUpBase powerup = icon.PowerUp;

        bool isItemStateUpdated = true;
        if ( powerup.CanUpgrade )
        {
            SetItemState( MarketCellItemStates.NotBought );
            if ( show )
            {
                SetItemAction( MarketCellItemActions.Upgrade );
            }

            SetPrice( icon.PowerUp.GetNextUpgrade<FM2_UpgradeBase>().Cost.ToString() );

        }
        else
        {
            SetItemState( MarketCellItemStates.Upgraded );
            SetItemAction( MarketCellItemActions.Hidden );
            SetPrice( string.Empty );

            isItemStateUpdated = false;
        }

        if ( isItemStateUpdated )
        {
            SetItemActionState( show ? MarketCellItemActionStates.Show : MarketCellItemActionStates.Hide );
        }

        if ( show )
        {
            guiShine.Activate();
        }
        else
        {
            guiShine.Deactivate();
        }
    }


    /// <summary>
    /// Only a power-up that can no longer upgrade changes here; otherwise the cell keeps its
    /// current look.
    /// </summary>
    public override void SetJustState()
    {
        if (!icon.PowerUp.CanUpgrade)
        {
            SetItemState(MarketCellItemStates.JustUpgraded);
            SetItemActionState(MarketCellItemActionStates.Hide);
        }
    }

    public override void SetItemInfo()
    {
        // Describes the current upgrade rather than the next one.
        FM2_UpgradeBase upgrade = icon.PowerUp.GetCurrentUpgrade<FM2_UpgradeBase>();

        MarketVisualModel.Instance.ItemInfo.SetInfoLines(icon.PowerUp.DisplayName, upgrade.DescriptionLines, true, false);
    }

    /// <summary>
    /// Runs the base update first, then advances the pulse every frame.
    /// </summary>
    public override void Update()
    {
        base.Update();
        AnimateProgressBar();
    }

    public override bool CanBuy
    {
        get
        {
            // The coins must cover the next upgrade's cost exactly or more: cost 2000 with 2000
            // coins gives true.
            return icon.PowerUp.CanUpgrade && !(GameInfo.TotalCoin < icon.PowerUp.GetNextUpgrade<FM2_UpgradeBase>().Cost);
        }
    }

    #endregion
}
