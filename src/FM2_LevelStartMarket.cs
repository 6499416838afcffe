/*
 * Runs a short start-of-level offer: ShowIcons spawns a board model over a world point, mapped
 * into the UI camera, fills it with up to two purchasable icons (an extra life and a quick start),
 * and enables the component. Update then runs a timer: after NormalTime seconds the board plays
 * its out animation at half speed, and once that stops, or a forced hide finds every icon faded,
 * the icons and board are destroyed and the component disables itself. Each tap that buys
 * something or finds too few coins resets the timer. Static fields share purchase counts and the
 * singleton Instance with other classes.
 */
using UnityEngine;

public class FM2_LevelStartMarket : MonoBehaviour, IMainThread {
	private const string ANIM_NAME_BOARD_RED_HIDDEN = "redHidden";
	private const string ANIM_NAME_BOARD_RED_SHOW = "redShow";
	private const string ANIM_NAME_BOARD_RED_HIDE = "redHide";
	private const string ANIM_NAME_BOARD_RED_JUMP = "redJump";
	private const string ANIM_NAME_TEXT_GREEN_NOT_BOUGHT = "notBought";
	private const string ANIM_NAME_TEXT_GREEN_JUST_BOUGHT = "justBought";
	private const string ANIM_NAME_TEXT_GREEN_BOUGHT = "bought";
	private const string ANIM_NAME_TEXT_RED_BUY = "buy";
	private const string ANIM_NAME_TEXT_RED_HIDDEN = "hidden";
	private const string ANIM_NAME_SHINE_HIDDEN = "hidden";
	private const string ANIM_NAME_SHINE_SHOW = "show";
	private const string ANIM_NAME_SHINE_HIDE = "hide";

	/// <summary>
	/// Counts lives granted or bought through the icons; ShowIcons resets it to zero.
	/// </summary>
	public static int heart_powerup_lives_given;
	/// <summary>
	/// Reset by LevelStart but not by ShowIcons, so it adds up across showings within one level; at
	/// three or more a life purchase reports achievement progress.
	/// </summary>
	public static int bonusLivesBoughtAtStart;
	/// <summary>
	/// True until the games_played key exists; while true the first life icon grants one life for
	/// free once it has scaled in.
	/// </summary>
	public static bool firstRun;
	/// <summary>
	/// Set to the quick start upgrade's distance, rounded, when that icon is bought; ShowIcons
	/// resets it.
	/// </summary>
	public static int bull_powerup_distance_used = 0;

	[SerializeField] private FM2_Icon lifeIconPrefab;
	[SerializeField] private FM2_Icon quickStartIconPrefab;
	[SerializeField] private Material iconsMaterial;
	[SerializeField] private Material priceTextMaterial;
	[SerializeField] private Camera CameraUI;
	[SerializeField] private Material marketMaterial;
	[SerializeField] private ModelSheme startBonusPrefab;
	[SerializeField] private Transform startMarketPriceCoin;
	[SerializeField] private float iconsNormalTime = 3f;
	[SerializeField] private float iconsFadeTime = 1f;

	private StartIcon[] icons;
	private ModelSheme startBonus;
	private float startBonusTime;
	/// <summary>
	/// Set by ForceHideIcons and cleared by ShowIcons; while set, icons fade to zero and Update
	/// finishes early once they have faded.
	/// </summary>
	private static bool forceHideIcons;

	//--------------------------------------
	public static Transform StartMarketPriceCoin {
		// Goes through Instance, so it needs an instance whose Awake has already run.
		get { return Instance.startMarketPriceCoin; }
	}

	public static FM2_LevelStartMarket Instance { get; private set; }

	public Camera UICamera { get { return CameraUI; } }
	public Material IconMaterial { get { return iconsMaterial; } }
	public Material BoardMaterial { get { return marketMaterial; } }
	public Material PriceMaterial { get { return priceTextMaterial; } }
	public float NormalTime { get { return iconsNormalTime; } }
	public float FadeTime { get { return iconsFadeTime; } }

	public static bool IsForceHideIcons {
		get { return forceHideIcons; }
	}

	public static void ForceHideIcons() {
		forceHideIcons = true;
	}

	//--------------------------------------
	public bool IconsInScreen {
		get {
			// An icon counts as on screen above 0.1 alpha, the same threshold Update uses for a
			// forced hide.
			if( icons == null || icons.Length == 0 )
				return false;

			for( int i = 0; i < icons.Length; ++i ) {
				if( icons[i] != null && icons[i].Alpha > 0.1f )
					return true;
			}

			return false;
		}
	}

	//--------------------------------------
	public void LevelStart() {
		bonusLivesBoughtAtStart = 0;
		// Clears icons left from an earlier showing after zeroing the per-level life count.
		LevelEnd();
	}

	//--------------------------------------
	public void ShowIcons( Vector3 position ) {
		// Removes any icons from an earlier call before new ones are made.
		LevelEnd();

		forceHideIcons = false;
		heart_powerup_lives_given = 0;
		bull_powerup_distance_used = 0;

		startBonus = (ModelSheme)Instantiate( startBonusPrefab );
		// The point is projected to screen space with the main camera and back into the world with
		// the UI camera, so the board appears over that spot in the UI view.
		startBonus.transform.position = CameraUI.ScreenToWorldPoint( Camera.main.WorldToScreenPoint( position ) );

		// Anchor 1 holds the life icon and anchor 0 the quick start icon, so the board must name
		// at least two objects.
		Transform[] anchors = startBonus.GetNamedObjects();
		int level = LevelControl.Instance.currentLevel;
		bool earlyLevel = level == 1 || level == 2 || level == 3;

		// Both icons appear when quick start has an upgrade and the level is past 3. On levels 1
		// to 3 after DoFirst is set, both slots stay empty and only the board shows. In every
		// other case DoFirst is set and the life icon appears alone. Example: the first level-2
		// start ever shows the life icon; the next level-2 start shows none.
		if( quickStartIconPrefab.PowerUp.CurrentUpgradeIndex > 0 && !earlyLevel ) {
			icons = new StartIcon[] { new StartIcon( lifeIconPrefab, anchors[1] ), new StartIcon( quickStartIconPrefab, anchors[0] ) };
		}
		else if( PlayerPrefsWrapper.GetInt( "DoFirst", 0 ) == 1 && earlyLevel ) {
			icons = new StartIcon[2];
		}
		else {
			PlayerPrefsWrapper.SetInt( "DoFirst", 1 );
			icons = new StartIcon[] { new StartIcon( lifeIconPrefab, anchors[1] ), null };
		}

		startBonus.Play( ANIM_NAME_SHINE_SHOW );
		// Update counts this up from zero to NormalTime before the out animation starts.
		startBonusTime = 0f;

		// When the main market view is closed, the box button and pause button are blocked while
		// the offer is up; Update restores them under the same check. On level 0 the market place
		// is also shown with -1.
		if( !MarketVisualModel.Instance.Showed ) {
			if( LevelControl.Instance.currentLevel == 0 )
				MarketPlace.Instance.Show( -1 );

			BoxButtonListener.GetInstance().enabled = false;
			InGamePauseButton.GetInstance().Hide();
		}

		// Starts Update; Awake leaves the component disabled.
		enabled = true;
	}

	//--------------------------------------
	public void LevelEnd() {
		if( icons != null ) {
			for( int i = 0; i < icons.Length; ++i ) {
				if( icons[i] != null ) {
					icons[i].DestroyIcon();
					icons[i] = null;
				}
			}
		}

		// The array is dropped in every case, so IconsInScreen reports false afterwards.
		icons = null;
	}

	/// <summary>
	/// IMainThread callbacks; these three events change nothing here.
	/// </summary>
	public void PlayerDeath() {
	}

	public void PlayerFinish() {
	}

	public void PlayerDeathStart() {
	}

	//--------------------------------------
	void Awake() {
		// Registers for MainThread events only when a MainThread instance exists.
		MainThread mainThread = MainThread.GetInstance();

		if( mainThread != null )
			mainThread.AddListener( this );

		Instance = this;
		// Stays idle until ShowIcons enables it.
		enabled = false;
		// First run means the games_played key has never been written.
		firstRun = !PlayerPrefsWrapper.HasKey( "games_played" );
	}

	//--------------------------------------
	void Update() {
		// A negative timer marks the out phase set below.
		if( startBonusTime < 0f ) {
			// A forced hide waits until every icon is at or below 0.1 alpha, so icons fade out
			// instead of vanishing.
			bool hide = IsForceHideIcons;

			if( hide && icons != null ) {
				for( int i = 0; i < icons.Length; ++i ) {
					if( icons[i] != null && icons[i].Alpha > 0.1f ) {
						hide = false;
						break;
					}
				}
			}

			// Finishes when a forced hide is ready or the board's out animation has stopped
			// playing.
			if( hide || !startBonus.IsPlaying() ) {
				if( icons != null ) {
					for( int i = 0; i < icons.Length; ++i ) {
						if( icons[i] != null ) {
							icons[i].DestroyIcon();
							icons[i] = null;
						}
					}
				}

				enabled = false;

				if( !MarketVisualModel.Instance.Showed ) {
					MarketPlace.Instance.Hide();
					BoxButtonListener.GetInstance().enabled = true;
					InGamePauseButton.GetInstance().Show();
				}

				// Reports to the additional lives controller that the start icons are done; the
				// return skips the icon update for the destroyed icons.
				FM2_AdditionalLifesController.Instance.StartIconsDone = true;
				Destroy( startBonus.gameObject );
				return;
			}
		}
		else if( startBonusTime >= iconsNormalTime ) {
			// After NormalTime seconds (3 by default) the out animation plays at half speed and -1
			// switches to the out phase.
			startBonus.Play( "out" );
			startBonus.SetCurAnimSpeed( 0.5f );
			startBonusTime = -1f;
		}
		else {
			startBonusTime += Time.smoothDeltaTime;
		}

		// Icons keep updating during the out phase, so they still fade and accept taps.
		if( icons != null ) {
			for( int i = 0; i < icons.Length; ++i ) {
				if( icons[i] != null ) {
					bool pressed;
					icons[i].Update( out pressed );

					// A tap resets the timer to zero, even in the out phase, so a tap there
					// restarts the full countdown and the out animation is played again later.
					if( pressed )
						startBonusTime = 0f;
				}
			}
		}
	}

	//--------------------------------------
	private class StartIcon : IAnimEventListener {
		private const float x_offset = 0f;
		private const float meshes_offset = 0.05f;
		private const float shakeEffectAnimTime = 0.2f;
		private const float shakeEffectWaitTime = 1f;
		private const float shakeEffectAnimScale = 3f;
		private const float shakeEffectRotation = 15f;

		private Transform transform;
		private Transform priceParent;
		private Camera CameraUI;
		private bool isAdditionalLife;
		private FM2_PowerUpBase powerup;
		private FM2_Icon icon;
		private FM2_Icon iconPrefab;
		private Mesh[] meshes;
		private float time;
		private IconsState state;
		private ModelSheme board;
		private ModelSheme textGreen;
		private ModelSheme textRed;
		private FontDrawer priceFont;
		private FontDrawer priceFontShadow;
		private Mesh mesh1;
		private Mesh mesh2;
		private Transform t1;
		private Transform t2;
		private float curAlpha;
		private float shakeTime;
		private float shakeWaitTime;
		private AnimationCurve shakeCurve;
		private bool bullPurchased;
		private float iconsNormalTime = 3f;
		private float iconsFadeTime = 1f;
		private float oldAlpha = 1f;

		private static bool getFirstAdditionalLife = false;

		//--------------------------------------
		public StartIcon( FM2_Icon iconPrefab, Transform parent ) {
			// A negative shakeTime delays the first shake by 0.5 to 1 second after the wait time
			// runs out.
			shakeTime = -Random.Range( 0.5f, 1f );
			shakeWaitTime = shakeEffectWaitTime * Random.Range( 0f, 0.5f );
			shakeCurve = FM_Controller.Instance.ShakeCurve;

			// An extra transform between the anchor and the icon; the icon is placed under it at
			// zero offset and unit scale.
			Transform tapTransform = new GameObject( "tapTransform" ).transform;
			tapTransform.parent = parent;
			tapTransform.localPosition = Vector3.zero;
			tapTransform.localScale = Vector3.one;
			parent = tapTransform;

			isAdditionalLife = iconPrefab.PowerUp is FM2_BonusLife;
			this.iconPrefab = iconPrefab;

			CameraUI = FM2_LevelStartMarket.Instance.UICamera;
			iconsNormalTime = FM2_LevelStartMarket.Instance.NormalTime;
			iconsFadeTime = FM2_LevelStartMarket.Instance.FadeTime;

			icon = (FM2_Icon)Object.Instantiate( iconPrefab );
			icon.renderer.sharedMaterial = FM2_LevelStartMarket.Instance.IconMaterial;
			icon.gameObject.layer = LayerMask.NameToLayer( "UI_Components" );

			transform = icon.transform;
			transform.parent = parent;
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;

			// The price label is built before the meshes are copied, so its text, shadow and coin
			// meshes are among the children copied below.
			MakeMarketFontText();

			MeshFilter[] filters = icon.GetComponentsInChildren<MeshFilter>( true );
			meshes = new Mesh[filters.Length];

			// Each child mesh is replaced by a copy with opaque white vertex colours, so SetAlpha
			// can change the alpha without editing the meshes the prefab shares.
			for( int i = 0; i < meshes.Length; ++i ) {
				Mesh source = filters[i].sharedMesh;
				Mesh copy = new Mesh();
				copy.vertices = source.vertices;
				copy.uv = source.uv;
				copy.triangles = source.triangles;

				Color[] colors = new Color[source.vertexCount];
				for( int j = 0; j < colors.Length; ++j )
					colors[j] = new Color( 1f, 1f, 1f, 1f );

				copy.colors = colors;
				copy.RecalculateBounds();

				filters[i].sharedMesh = copy;
				meshes[i] = copy;
			}

			powerup = icon.PowerUp;

			// Points the font drawers at the copied meshes, so the price text fades along with the
			// icon.
			priceFont.SetExternalMesh( priceFont.GetComponent<MeshFilter>().sharedMesh );
			priceFontShadow.SetExternalMesh( priceFontShadow.GetComponent<MeshFilter>().sharedMesh );

			if( isAdditionalLife )
				SetAdditionalLifePrice( true );
			else
				SetPrice( powerup.Cost.ToString() );

			// Both start at 1, so a later SetAlpha(1) is skipped as unchanged.
			oldAlpha = curAlpha = 1f;
		}

		//--------------------------------------
		private void SetAdditionalLifePrice( bool fallback ) {
			// Owning 0 to 4 extra lives sets the price to (lives + 1) * 300; for example 2 lives
			// gives 900. Outside that range the price becomes 300 only when fallback is true, and
			// is otherwise left as it was.
			int lives = FM2_BonusLife.AdditionalLifes;

			if( lives >= 0 && lives <= 4 )
				SetPrice( ( ( lives + 1 ) * 300 ).ToString() );
			else if( fallback )
				SetPrice( "300" );
		}

		//--------------------------------------
		protected void SetPrice( string price ) {
			// An empty string hides the text, the shadow and the coin; any other string shows all
			// three.
			bool visible = price != string.Empty;

			priceFont.enabled = visible;
			t2.renderer.enabled = visible;
			priceFont.renderer.enabled = visible;
			priceFont.Text = price;
			// Rebuilt at once so the new text shows on this frame.
			priceFont.ForceGenerateMesh();

			priceFontShadow.enabled = visible;
			priceFontShadow.renderer.enabled = visible;
			priceFontShadow.Text = price;
			priceFontShadow.ForceGenerateMesh();
		}

		//--------------------------------------
		private void MakeMarketFontText() {
			// Parented to the icon so it moves with it; Shake resets its world rotation each frame
			// so the price stays upright while the icon rocks.
			priceParent = new GameObject( "price parent" ).transform;
			priceParent.parent = transform;
			priceParent.localPosition = Vector3.zero;
			priceParent.localScale = Vector3.one;

			Transform priceText = new GameObject( "Price Text" ).transform;
			priceText.parent = priceParent;
			priceText.localPosition = new Vector3( -0.3212543f, 1.3f, -0.11f );
			priceText.localScale = Vector3.one;

			Transform shadowText = new GameObject( "Shadow Text" ).transform;
			shadowText.parent = priceText;
			shadowText.localPosition = new Vector3( -0.01391697f, -0.02319527f, 0.01f );
			shadowText.localScale = Vector3.one;

			priceFont = priceText.gameObject.AddComponent<FontDrawer>();
			priceFont.Font = MarketVisualModel.Instance.MarketFont;
			priceFont.Scale = new Vector2( 0.008f, 0.008f );
			priceFont.renderer.sharedMaterial = FM2_LevelStartMarket.Instance.PriceMaterial;
			priceFont.renderer.castShadows = false;
			priceFont.renderer.receiveShadows = false;
			priceFont.Color = Color.white;
			priceFont.gameObject.layer = LayerMask.NameToLayer( "UI_Components" );

			priceFontShadow = shadowText.gameObject.AddComponent<FontDrawer>();
			priceFontShadow.Font = MarketVisualModel.Instance.MarketFont;
			priceFontShadow.Scale = new Vector2( 0.008f, 0.008f );
			priceFontShadow.renderer.sharedMaterial = FM2_LevelStartMarket.Instance.PriceMaterial;
			priceFontShadow.renderer.castShadows = false;
			priceFontShadow.renderer.receiveShadows = false;
			priceFontShadow.Color = Color.black;
			priceFontShadow.gameObject.layer = LayerMask.NameToLayer( "UI_Components" );

			t1 = priceText;
			mesh1 = t1.GetComponent<MeshFilter>().sharedMesh;

			// The coin is cloned from the shared StartMarketPriceCoin transform.
			t2 = (Transform)Object.Instantiate( FM2_LevelStartMarket.StartMarketPriceCoin );
			t2.parent = priceParent;
			t2.localPosition = new Vector3( 0.7268028f, 1.32f, -0.11f );
			t2.localScale = new Vector3( 0.9f, 0.9f );
			mesh2 = t2.GetComponent<MeshFilter>().sharedMesh;
			t2.gameObject.layer = LayerMask.NameToLayer( "UI_Components" );

			// Hidden until the constructor sets a real price.
			SetPrice( string.Empty );
		}

		//--------------------------------------
		public void DestroyIcon() {
			// Only the icon object is destroyed; a second call does nothing because icon is then
			// null.
			if( icon != null ) {
				Object.Destroy( icon.gameObject );
				icon = null;
			}
		}

		//--------------------------------------
		public Transform Transform { get { return transform; } }
		public FM2_PowerUpBase PowerUp { get { return powerup; } }
		public FM2_Icon Icon { get { return icon; } }
		public IconsState State { get { return state; } }
		public ModelSheme BoardModel { get { return board; } }
		public ModelSheme TextGreenModel { get { return textGreen; } }
		public ModelSheme TextRedModel { get { return textRed; } }
		public float Alpha { get { return curAlpha; } }

		//--------------------------------------
		public void SetAlpha( float alpha ) {
			// Skips work when the alpha is unchanged; otherwise every vertex colour's alpha is
			// rewritten and the array assigned back, since Mesh.colors returns a copy.
			if( meshes != null && oldAlpha != alpha ) {
				curAlpha = alpha;
				oldAlpha = alpha;

				foreach( Mesh mesh in meshes ) {
					if( mesh == null )
						continue;

					Color[] colors = mesh.colors;
					for( int i = 0; i < colors.Length; ++i )
						colors[i].a = alpha;

					mesh.colors = colors;
				}
			}
		}

		//--------------------------------------
		private int HowMuchCanIBuy( FM2_PowerUpBase powerup ) {
			// Before the free first life is taken it reports one; otherwise it is whole coins
			// divided by cost, for example 950 / 300 = 3.
			if( FM2_LevelStartMarket.firstRun && !getFirstAdditionalLife )
				return 1;

			return GameInfo.TotalCoin / powerup.Cost;
		}

		//--------------------------------------
		private void SetLayerToTransform( Transform root, int layer ) {
			// Recursively sets the layer on the whole subtree and gives every renderer in it the
			// board material.
			root.gameObject.layer = layer;

			Renderer rootRenderer = root.renderer;
			if( rootRenderer != null )
				rootRenderer.sharedMaterial = FM2_LevelStartMarket.Instance.BoardMaterial;

			foreach( Transform child in root )
				SetLayerToTransform( child, layer );
		}

		public void SetLayerToTransform( int layer ) {
			SetLayerToTransform( transform, layer );
		}

		//--------------------------------------
		public void AnimEvent( string eventName, ModelSheme mdScheme ) {
		}

		public void AnimCycleEvent( string animName, ModelSheme mdScheme ) {
			switch( animName ) {
				case ANIM_NAME_BOARD_RED_HIDE:
					board.Play( ANIM_NAME_BOARD_RED_HIDDEN );
					textRed.Play( ANIM_NAME_TEXT_RED_HIDDEN );
					break;
			}
		}

		//--------------------------------------
		public bool InputIcon( out bool pressed ) {
			// The free life is given once per run of the app, guarded by the static flag, and only
			// after the icon's world scale reaches 0.99; it also clears firstRun. Passing false
			// leaves the price unchanged when lives fall outside 0 to 4.
			if( FM2_LevelStartMarket.firstRun && !getFirstAdditionalLife && isAdditionalLife ) {
				if( icon.transform.lossyScale.x >= 0.99f ) {
					getFirstAdditionalLife = true;
					FM2_LevelStartMarket.firstRun = false;
					icon.PowerUp.Execute();

					SetAdditionalLifePrice( false );

					FM2_AdditionalLifesController.Instance.AddBonusLife( transform.position, iconPrefab, true );
					FM2_LevelStartMarket.heart_powerup_lives_given++;
					FM2_LevelStartMarket.bonusLivesBoughtAtStart++;
				}
			}

			// Only touches in the Began phase count, and only within 1.1 world units of the icon
			// centre in the UI camera's x and y.
			float tapRadius = 1.1f;
			pressed = false;
			Vector2 iconPosition = icon.transform.position;

			if( Input.touchCount > 0 ) {
				foreach( Touch touch in Input.touches ) {
					if( touch.phase != TouchPhase.Began )
						continue;

					Vector2 touchPosition = CameraUI.ScreenToWorldPoint( touch.position );

					if( Vector2.Distance( touchPosition, iconPosition ) <= tapRadius ) {
						// On a successful buy the spent coins are recorded, the power-up runs, and
						// the icon shrinks to half scale so Update's easing gives a pop back to
						// full size.
						if( icon.PowerUp.Buy() ) {
							GameInfo.GetInstance().LevelUseCoins += icon.PowerUp.Cost;
							GameInfo.GetInstance().SetTotalCoinInStart( GameInfo.TotalCoin );
							icon.PowerUp.Execute();
							pressed = true;
							transform.localScale = new Vector3( 0.5f, 0.5f, 1f );
							MarketGUI_Sounds.Instance.BuyButtonPressed( MarketGUI_Sounds.BuyButtonAction.Buy );

							if( isAdditionalLife ) {
								SetAdditionalLifePrice( true );

								FM2_AdditionalLifesController.Instance.AddBonusLife( transform.position, iconPrefab, false );
								FM2_LevelStartMarket.heart_powerup_lives_given++;
								FM2_LevelStartMarket.bonusLivesBoughtAtStart++;

								// Counts lives bought since LevelStart, so the third one reaches
								// the threshold.
								if( FM2_LevelStartMarket.bonusLivesBoughtAtStart >= 3 )
									AchievementsListener.AddProgress( "YOUR_ACHIEVEMENT_ID", 100d );
							}
							else {
								bullPurchased = true;
								// Records the quick start distance of the current upgrade, rounded
								// to an int.
								FM2_LevelStartMarket.bull_powerup_distance_used = Mathf.RoundToInt( FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().GetCurrentUpgrade<FM2_QuickStartUpgrade>().Distance );
							}
						}
						else {
							// With too few coins the dialog gets the shortfall, the tap still
							// resets the offer timer, and the remaining touches are not checked.
							MarketDialog.Instance.Show( icon.PowerUp.Cost - GameInfo.TotalCoin );
							pressed = true;
							return false;
						}
					}
				}
			}

			return true;
		}

		//--------------------------------------
		private void Shake() {
			if( shakeCurve == null )
				return;

			if( shakeWaitTime <= 0f ) {
				if( shakeTime > 0f ) {
					// The curve is run three times within the 0.2 second shake; for example, at
					// shakeTime 0.1 it reads 0.1 / 0.2 * 3 % 1 = 0.5, giving 15 times the curve
					// value at 0.5.
					float angle = shakeEffectRotation * shakeCurve.Evaluate( shakeTime / shakeEffectAnimTime * 3f % 1f );
					transform.localRotation = Quaternion2DHelper.RotationWithDegrees( angle );

					// Exact equality works because the clamp below sets shakeTime to exactly 0.2;
					// on the next frame a new delay and wait are drawn and the rotation is reset.
					if( shakeTime == shakeEffectAnimTime ) {
						shakeTime = -Random.Range( 0.5f, 1f );
						shakeWaitTime = shakeEffectWaitTime * Random.Range( 0.5f, 1f );
						transform.localRotation = Quaternion.identity;
					}
				}

				shakeTime = Mathf.Min( shakeTime + Time.smoothDeltaTime, shakeEffectAnimTime );
			}
			else {
				shakeWaitTime -= Time.smoothDeltaTime;
			}

			// Undoes the shake for the price label so it stays upright.
			priceParent.rotation = Quaternion.identity;
		}

		//--------------------------------------
		public bool Update( out bool pressed ) {
			// Once the icon is destroyed nothing is shown or pressed.
			if( icon == null ) {
				pressed = false;
				return true;
			}

			Shake();

			// Taps count only while the icon is above 0.1 alpha, or is the first-run life icon,
			// and the game is not paused with a time scale of zero.
			if( ( oldAlpha > 0.1f || FM2_LevelStartMarket.firstRun && isAdditionalLife ) && Time.timeScale > 0f )
				InputIcon( out pressed );
			else
				pressed = false;

			// A quick start run elsewhere also counts as bought for the fade target below.
			if( !bullPurchased && FM_QuickStart.ExecuteForUpgrade )
				bullPurchased = true;

			if( !FM2_LevelStartMarket.firstRun && ( !icon.PowerUp.CanBuy || FM2_LevelStartMarket.IsForceHideIcons ) ) {
				// When it cannot be bought or a hide is forced, the target is 0 for a forced hide,
				// a bought quick start or a life icon with no free slot, and 0.7 otherwise; a
				// buyable icon aims for 1. Each frame closes 22 * dt of the gap, about 0.37 at 60
				// frames per second.
				float target = FM2_LevelStartMarket.IsForceHideIcons || bullPurchased || isAdditionalLife && !( icon.PowerUp as FM2_BonusLife ).IsSlotsAvailable() ? 0f : 0.7f;
				SetAlpha( oldAlpha + ( target - oldAlpha ) * Time.smoothDeltaTime * 22f );
			}
			else if( icon.PowerUp.CanBuy ) {
				float target = 1f;
				SetAlpha( oldAlpha + ( target - oldAlpha ) * Time.smoothDeltaTime * 22f );
			}

			Vector3 scale = transform.localScale;
			// Scale eases back toward 1 at 25 * dt per frame, so the half-size pop after a
			// purchase is mostly gone within a tenth of a second.
			transform.localScale = scale + ( Vector3.one - scale ) * Time.smoothDeltaTime * 25f;

			return false;
		}
	}

	//--------------------------------------
	private enum IconsState {
		NORMAL = 0,
		FADE = 1,
		DESTROY = 2,
	}
}
