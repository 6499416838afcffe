// Written from its callers: the market's scene controller: the icons' shake curve, the magnet item once bought, and the start icons at the survival start.
using UnityEngine;

public class FM_Controller : MonoBehaviour
{
	static FM_Controller instance;

	[SerializeField] AnimationCurve shakeCurve;
	[SerializeField] FM_Item magnetItem;
	[SerializeField] FM2_Manager startManager;

	public static FM_Controller Instance
	{
		get
		{
			if (instance == null)
				instance = (FM_Controller)FindObjectOfType(typeof(FM_Controller));
			return instance;
		}
	}

	public AnimationCurve ShakeCurve { get { return shakeCurve; } }

	// The magnet item, or null while it is not bought.
	public FM_Item magnet
	{
		get { return magnetItem != null && magnetItem.PurchasedCount() > 0 ? magnetItem : null; }
	}

	void Awake()
	{
		instance = this;
	}

	public void SurvivalStart()
	{
		if (startManager != null)
			startManager.BuildIcons();
	}
}
