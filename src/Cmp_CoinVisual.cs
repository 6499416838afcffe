/*
 * Coin visual with no behaviour of its own: Initialize passes straight to Cmp_VisualBase, which
 * restores the default live or dead drawing layer.
 */
using UnityEngine;

public class Cmp_CoinVisual : Cmp_VisualBase {

	//=============================================================
    #region Overrides
    //-------------------------------------------------------------
	public override void Initialize( bool firstInit )
    {
        base.Initialize( firstInit );

	}
	//-------------------------------------------------------------
    #endregion
    //=============================================================

}
