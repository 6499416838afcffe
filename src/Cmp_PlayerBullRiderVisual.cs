/*
 * Plays the bull, cloak and rider body fly animations, and exposes itself through a static
 * Instance so other code can reach the rider body model. On first init it finds the bull and cloak
 * children, attaches the head and cloak to the rider body and subscribes to PlayerBullRider.
 * StartFly also runs on every Initialize.
 */
using UnityEngine;

public class Cmp_PlayerBullRiderVisual : Cmp_VisualBase, IPlayerBullRider
{
	private const string MODEL_BULL_NAME = "mdlBull";
	private const string EX_SOLRIZO_BODY_NAME = "exSolrizoBody";
	private const string EX_CLOAK_NAME = "exCloak";
	
	private const string ANIM_BULL_FLY = "fly";
	private const string EX_ANIM_CLOAK_FLY = "anim_cloak_animal";
	
	
	private ModelSheme m_mdlBull;
	private exSpriteAnimation  m_exCloak;
	private PlayerBullRider m_playerBullRider;
	
	[SerializeField]
	private ModelSheme m_modelBullRider;
	
	[SerializeField]
	private Cmp_PlayerBullRiderHead m_modelHead;
	
	private const string MODEL_BODY_NAME = "body";
	
	/// <summary>
	/// Assigned only on first init, so it refers to the last object whose first init ran.
	/// </summary>
	private static Cmp_PlayerBullRiderVisual instance;
	public static Cmp_PlayerBullRiderVisual Instance {
		get {
			return instance;
		}
	}
	
	public override void Initialize (bool firstInit)
	{
		base.Initialize(firstInit);
		
		Transform parent = transform;
		
		if(firstInit) {
			
			instance = this;
			
			m_mdlBull = parent.FindChild(MODEL_BULL_NAME).GetComponent<ModelSheme>();
			m_exCloak = parent.FindChild (EX_CLOAK_NAME).GetComponent<exSpriteAnimation>();
			
			m_modelBullRider.AddObjectToParent(m_modelHead.transform, 0);
			m_modelBullRider.AddObjectToParent(m_exCloak.transform,1);
			
			m_playerBullRider = playObject.GetComponent<PlayerBullRider>();
			m_playerBullRider.AddListener(this);
		}
		
		StartFly();
	}
	
	public ModelSheme ModelBody {
		get { return m_modelBullRider;}
	}
	
	public void StartFly() {
		m_mdlBull.Play(ANIM_BULL_FLY);
		m_exCloak.Play(EX_ANIM_CLOAK_FLY);
		
		m_modelBullRider.Play(ANIM_BULL_FLY);
	}
}
