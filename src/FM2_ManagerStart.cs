/*
 * Builds the start-of-level icon row on FM2_Manager: it makes icons for power-ups the player can
 * afford or has in stock, lays them out in a centred row under the UI camera, and executes
 * in-stock ones right away. While enabled, a mouse click inside a fully opaque icon's rect
 * executes that power-up and dims it to half opacity, so it cannot fire again.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public sealed class FM2_ManagerStart : FM2_Manager {
    [SerializeField] private float iconsZ;
	[SerializeField] private float distanceBetweenIcons = 1f;
	[SerializeField] private float iconsScale = 1f;

	void Awake() {
		// Kept disabled until BuildIcons so Update never reads the icon list before it is built.
		enabled = false;
	}
	
	protected override bool NeedToCreateIcon( FM2_PowerUpBase powerup ) {
		return GameInfo.GetInstance().GetCoin() >= powerup.Cost || powerup.InStock;
	}

	//--------------------------------------
	public override void BuildIcons() {
		base.BuildIcons();
		
		// Example: with 3 icons and spacing 1, x starts at -1 * (3 - 1) * 0.5 = -1.0, so the row
		// is centred on zero.
		float x = -distanceBetweenIcons * (icons.Count - 1) * 0.5f;
		
		for( int i=0; i < icons.Count; ++i ) {
			FM2_Icon icon			= icons[i];
			
			icon.Parent				= transformCameraUI;
			icon.LocalPosition		= new Vector3( x, 0f, iconsZ );
			icon.ScaleF				= iconsScale;
			
			x += distanceBetweenIcons;
			
			// Stock is used automatically and the icon dimmed, which Update's opacity check treats
			// as already used.
			if( icon.PowerUp.InStock ) {
				icon.PowerUp.Execute();
				icon.Transparency = 0.5f;
			}
		}
		
		enabled = true;
	}

	//--------------------------------------
	public override void KillIcons() {
		base.KillIcons();
		
		// Disabled so clicks stop being checked once the icons are gone.
		enabled = false;
	}

	//--------------------------------------
	void Update () {
		if( Input.GetMouseButtonDown(0) ) {
			Vector2 p = cameraUI.ScreenToWorldPoint( Input.mousePosition );
			
			foreach( FM2_Icon icon in icons ) {
				if( icon.Transparency < 1f ) {
					continue;
				}
				
				Rect r = icon.BoundingRect;
				
				if( p.x > r.xMin && p.x < r.xMax && p.y > r.yMin && p.y < r.yMax ) {
					icon.PowerUp.Execute();
					icon.Transparency = 0.5f;
				}
			}
		}
	}
}
