/*
 * Spawns a dropped bonus at a given position and animates it. It first moves ahead of the player
 * along a rising, waving path, then flies back past the player at a fixed height until it leaves
 * the camera view or is activated. CreateBonus disables bonus types that can't be used right now,
 * draws a type from DropRandomizer, creates the object through SetBonus and falls back to a coin
 * when that fails. DropRandomizer is a lazy singleton that reads its chance fields from
 * DropBonus.Instance, so DropBonus.Awake must run before the randomizer is first used.
 */
using System.Collections.Generic;
using UnityEngine;

#region DropBonus
public class DropBonus : MonoBehaviour
{
	#region Nested types
	/// <summary>
	/// Per-bonus animation record: the spawned Bonus, its transform, its wave phase and the start
	/// and target heights that Update interpolates between.
	/// </summary>
	private class DropedBonus
	{
		public Bonus		bonus		= null;
		public Transform	transform	= null;
		public State		state		= State.Drop;
		
		public float	targetY		= 0f;
		public float	phase		= 0f;
		public float	amplitude	= 0f;
		
		public Vector3	startPos	= new Vector3();
	}

	private enum State
	{
		Drop,
		Fly,
	}
	#endregion
	
	#region Instance
	private static DropBonus instance = null;
	public static DropBonus Instance { get { return instance; } }
	#endregion
	
	#region Fields
	public float maxBonusAngle;
	
	/// <summary>
	/// These are weights for DropRandomizer, not probabilities that must sum to 1. They are read
	/// once, when DropRandomizer is first created.
	/// </summary>
	public float nothingChance	= 0.2f;
	public float magnetChance	= 0.2f;
	public float shieldChance	= 0.2f;
	public float heartChance	= 0.1f;
	public float coinChance		= 0.3f;
	public float specialChance;
	
	private new Camera camera = null;
	
	private List<DropedBonus> bonuses = null;
	
	[SerializeField] private float minY			= 5f;
	[SerializeField] private float maxY			= 10f;
	
	[SerializeField] private float speed		= 2f;
	[SerializeField] private float amplitude	= 6f;
	[SerializeField] private float period		= 8f;
	
	[SerializeField] private float frequency	= 4f;
	[SerializeField] private bool velocityDepends	= true;
	
	[SerializeField] private float maxDistance = 17f;
	[SerializeField] private float randomAmplitude = 1f;
	#endregion
	
	#region Methods

	private void Awake()
	{
		instance = this;
		camera = Camera.mainCamera;
		bonuses = new List<DropedBonus>();
	}
	
	public void Reset()
	{
		bonuses.Clear();
	}
	
	#region Set
	
	private bool SetBonus(string keyName, DropedBonus bonus, Vector3 pos)
	{
		// чтобы не плодить специальные бонусы
		if (keyName == "_obstacles/bonusSpecial")
			return false;
		
		PlayObject bonusGameObject = null;
		
		// проверяем, если такого бонуса уже нет в активных.
		if (!PlayObjectStorage.GetInstance().ObjectIsActive(keyName)) {
			return false;
		}
		
		// Returns false and leaves the record unfilled when the storage reports the key as not
		// active or the created object is not a Bonus. On success the bonus can't be collected
		// until Update moves it into Fly.
		bonusGameObject = PlayObjectStorage.GetInstance().CreatePlayObjectByName(keyName, pos, Quaternion.identity, null, true);
		
		if (!(bonusGameObject is Bonus)) {
			return false;
		}
		
		bonus.bonus					= bonusGameObject as Bonus;
		bonus.bonus.CanCollect		= false;
		bonus.transform				= bonus.bonus.transform;
		bonus.startPos				= pos;
		
		return true;
	}
	
	public void CreateBonus(Vector3 pos, DropRandomizer.DropBonusType bonusType = DropRandomizer.DropBonusType.NOTHING)
	{
		// These SetEnableBonus calls last only until the next GetRandomBonus, which restores every
		// default flag.
		if (BonusShield.Instance.State == Bonus.States.Activated) {
		    DropRandomizer.Instance.SetEnableBonus(DropRandomizer.DropBonusType.SHIELD, false);
		}
		
		if (BonusMagnet.Instance.State == Bonus.States.Activated) {
		    DropRandomizer.Instance.SetEnableBonus(DropRandomizer.DropBonusType.MAGNET, false);
		}
		
		FM2_BonusLife bonusLifePowerUp = FM2_PowerUpBase.GetPowerUp<FM2_BonusLife>();
		
		if (bonusLifePowerUp != null) {
			if (!bonusLifePowerUp.IsSlotsAvailable()) {
				DropRandomizer.Instance.SetEnableBonus(DropRandomizer.DropBonusType.HEART, false);
			}
		}
		
		DropedBonus bonusObject = new DropedBonus();
		
		// Each drop gets its own final height in [minY, maxY] and a wave amplitude within
		// randomAmplitude/2 of amplitude, which is 5.5 to 6.5 with the defaults.
		bonusObject.targetY = Random.Range(minY, maxY);
		bonusObject.phase = 0;
		bonusObject.amplitude = amplitude + Random.Range(-randomAmplitude/2, randomAmplitude/2);
		
		DropRandomizer.DropBonusType randomBonus;
		
		// NOTHING, including the default argument, means draw a random type; any other value is
		// used as given.
		randomBonus = ((int) bonusType == 0) ? DropRandomizer.Instance.GetRandomBonus() : bonusType;

		
		PlayObject bonusGameObject = null;
		// Set when magnet, shield or heart fails to spawn, so the block below retries with a coin.
		// Coin failures, SPECIAL and NOTHING discard the record instead.
		bool advanceLogicFlag		= false;
		
		switch (randomBonus)
		{
		case DropRandomizer.DropBonusType.MAGNET:
			if (!SetBonus("_obstacles/bonusMagnet", bonusObject, pos)) {
				advanceLogicFlag = true;
			}
			break;
		case DropRandomizer.DropBonusType.SHIELD:
			if (!SetBonus("_obstacles/bonusShield", bonusObject, pos)) {
				advanceLogicFlag = true;
			}
			break;
		case DropRandomizer.DropBonusType.HEART:
			if (!SetBonus("_obstacles/bonusHeart", bonusObject, pos)) {
				advanceLogicFlag = true;
			}
			break;
		case DropRandomizer.DropBonusType.COIN:
			if (!SetBonus("_obstacles/bonusCoin", bonusObject, pos)) {
				bonusObject = null;
			}
			break;
		case DropRandomizer.DropBonusType.SPECIAL:
			bonusObject = null;
			break;
		default:
			bonusObject = null;
			break;
		}
		
		/*
		 * Механизм глубокого резервирования, чего обычно не случается в жизни
		 */
		
		if (advanceLogicFlag) {/* Если на каком-то этапе отработала логика, что бонуса нет */
			if (DropRandomizer.Instance.GetEnableBonus(DropRandomizer.DropBonusType.COIN)) {
				if (!SetBonus("_obstacles/bonusCoin", bonusObject, pos))
					bonusObject = null;
			} else {
				/* t3h_fail */
				bonusObject = null;
			}
		}
		
		if (bonusObject != null)
			bonuses.Add(bonusObject);
	}
	#endregion
	
	#region Update
	
	private void Update()
	{
		if (bonuses.Count == 0)
			return;
		
		float playerVelocity = 0;
		
		float playerX = 0.0f;
		PlayObject player = GameInfo.GetInstance().Player;
		if (player != null)
			playerX = player.transform.position.x;
		
		Rigidbody playerRigidBody = (player != null) ? player.rigidbody : null;
		if (playerRigidBody != null)
			playerVelocity = playerRigidBody.velocity.x;
		        
		for (int i = 0; i < bonuses.Count; i++)
        {
			switch (bonuses[i].state)
			{
			case State.Drop:
				Vector3 pos = bonuses[i].transform.position;
				pos.x += (playerVelocity + speed * 10f) * Time.deltaTime;
				// Height rises linearly from startPos.y toward targetY as the bonus pulls ahead of
				// the player. Half the amplitude times the sine of the previous frame's phase is
				// added on top.
				pos.y = bonuses[i].startPos.y + (bonuses[i].targetY - bonuses[i].startPos.y) * (pos.x - playerX) / maxDistance + bonuses[i].amplitude * Mathf.Sin(bonuses[i].phase) / 2;
				bonuses[i].transform.position = pos;
				// Phase is pi times the square root of the lead fraction. A lead of 4.25 of 17
				// gives 0.5, so phase is pi/2 and the offset is amplitude/2. At a lead of 17 the
				// phase reaches pi and the wave is back at zero.
				bonuses[i].phase = Mathf.PI * Mathf.Sqrt(Mathf.Abs(pos.x - playerX) / maxDistance);
				// With the default maxDistance of 17, the switch to Fly happens once the bonus
				// leads the player by more than 16.
				if (bonuses[i].transform.position.x > playerX + maxDistance - 1f)
					bonuses[i].state = State.Fly;
				break;
			case State.Fly:
				bonuses[i].bonus.CanCollect = true;
				Vector3 pos2 = bonuses[i].transform.position;
				// In Fly the bonus moves at the player's velocity minus period. With period 8 it
				// falls back relative to the player at 8 units per second while bobbing around
				// targetY at frequency radians per second.
				pos2.x += (playerVelocity - period) * Time.deltaTime;
				pos2.y = bonuses[i].targetY + bonuses[i].amplitude * Mathf.Sin(bonuses[i].phase) / 2;
				bonuses[i].transform.position = pos2;
				bonuses[i].phase += frequency * Time.deltaTime;
				break;
			}
            // The limit is two units left of the camera's left viewport edge, taken at the near
            // clip plane.
            float left = camera.ViewportToWorldPoint(new Vector3(0, 0, camera.nearClipPlane)).x - 2;
            if (bonuses[i].transform.position.x < left || bonuses[i].bonus.State == Bonus.States.Activated)
            {
				// Only heart, coin and special objects are destroyed here; other bonuses are just
				// removed from the list.
				if (bonuses[i].bonus.GetKeyName() == "_obstacles/bonusHeart" || bonuses[i].bonus.GetKeyName() == "_obstacles/bonusCoin" || bonuses[i].bonus.GetKeyName() == "_obstacles/bonusSpecial")
					bonuses[i].bonus.DestroyThis();
                // i is decremented so the element shifted into this index isn't skipped.
                bonuses.RemoveAt(i);
                i--;
            }
        }
    }
	#endregion
	#endregion
}
#endregion

#region DropRandomizer
public class DropRandomizer
{
	public enum DropBonusType
	{
		NOTHING	= 0,
		MAGNET	= 1,
		SHIELD	= 2,
		HEART	= 3,
		COIN	= 4,
		SPECIAL	= 5,
		
		COUNT	= 6,
	}
	
	private Dictionary<DropBonusType, float> bonusChance	= new Dictionary<DropBonusType, float>();
	private Dictionary<DropBonusType, bool> enableBonus		= new Dictionary<DropBonusType, bool>();
	private Dictionary<DropBonusType, bool> defaultEnable	= new Dictionary<DropBonusType, bool>();
	
	/// <summary>
	/// The chance weights are copied from DropBonus.Instance once. Every type starts enabled, both
	/// currently and by default.
	/// </summary>
	private DropRandomizer()
	{
		bonusChance.Add(DropBonusType.NOTHING,	DropBonus.Instance.nothingChance);
		bonusChance.Add(DropBonusType.MAGNET,	DropBonus.Instance.magnetChance);
		bonusChance.Add(DropBonusType.SHIELD,	DropBonus.Instance.shieldChance);
		bonusChance.Add(DropBonusType.HEART,	DropBonus.Instance.heartChance);
		bonusChance.Add(DropBonusType.COIN,		DropBonus.Instance.coinChance);
		bonusChance.Add(DropBonusType.SPECIAL,	DropBonus.Instance.specialChance);
		
		for (DropBonusType i = DropBonusType.NOTHING; i < DropBonusType.COUNT; i++) {
			defaultEnable.Add(i, true);
			enableBonus.Add(i, true);
		}
		
	}
	
	private static DropRandomizer instance = null;
	public static DropRandomizer Instance { get {
		if (instance == null)
			instance = new DropRandomizer();
		return instance;
	}}
	
	public void SetEnableBonus(DropBonusType bonus, bool enable)
	{
		enableBonus[bonus] = enable;
	}
	
	public bool GetEnableBonus(DropBonusType bonus)
	{
		return enableBonus[bonus];
	}
	
	/// <summary>
	/// Sums the weights of the enabled types and restores the default flags. It then picks a
	/// uniform value in [0, sum] and returns the type whose interval contains it.
	/// </summary>
	public DropBonusType GetRandomBonus()
	{
		float sumChance = 0;
		int activeBonus = 0;
		
		DropBonusType[] activeTypes = new DropBonusType[(int)DropBonusType.COUNT];
		
		for (DropBonusType i = DropBonusType.NOTHING; i < DropBonusType.COUNT; i++) {
			if (enableBonus[i]) {
				sumChance += bonusChance[i];
				activeTypes[activeBonus++] = i;
			}
		}
		
		for (DropBonusType i = DropBonusType.NOTHING; i < DropBonusType.COUNT; i++) {
            enableBonus[i] = defaultEnable[i];
		}
		
		float rnd = UnityEngine.Random.Range(0, sumChance);
		
		sumChance = 0;
		
		for (int i = 0; i < activeBonus; i++) {
			// Example with SHIELD disabled and weights 0.2, 0.2, 0.1, 0.3, 0: the sum is 0.8, with
			// intervals NOTHING [0, 0.2), MAGNET [0.2, 0.4), HEART [0.4, 0.5), COIN [0.5, 0.8). A
			// draw of 0.45 returns HEART. A draw equal to the sum matches no interval and falls
			// through to NOTHING.
			if (rnd >= sumChance && rnd < sumChance + bonusChance[activeTypes[i]]) {
				return activeTypes[i];
			}
			sumChance += bonusChance[activeTypes[i]];
		}
		
		return DropBonusType.NOTHING;
	}
}
#endregion
