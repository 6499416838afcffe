/*
 * Keeps the inspector-set scale and pulse curves on a scene object. Instance finds that object
 * lazily and caches it, so other code can read the curves without a direct reference.
 */
using UnityEngine;

public class MarketGUI_ShineController : MonoBehaviour
{
	[SerializeField] private AnimationCurve scaleCurve;
	[SerializeField] private AnimationCurve pulseCurve;
	
	public MarketGUI_ShineController()
	{
	}
	
	private static MarketGUI_ShineController instance = null;
	public static MarketGUI_ShineController Instance
	{
		get
		{
			if (instance == null)
				instance = (MarketGUI_ShineController)FindObjectOfType(typeof(MarketGUI_ShineController));
			return instance;
		}
	}
	
	public AnimationCurve ScaleCurve
	{
		get { return scaleCurve; }
	}

	public AnimationCurve PulseCurve
	{
		get { return pulseCurve; }
	}
}
