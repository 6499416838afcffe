/*
 * Collision part of the cloak. Each late update it moves itself to the Default layer while the
 * player is falling and back to the coin layer otherwise. Any collision removes the owning play
 * object and gives the player a new cloak.
 */
using UnityEngine;

public class Cmp_BonusCloakCollision : MonoBehaviour
{
	[SerializeField]
	private PlayObject playObject;

	private bool isDead;

	private int layerDead;

	private int layerLive;

	private void Awake()
	{
		layerLive = LayerMask.NameToLayer("_obstacles/Coin");
		layerDead = LayerMask.NameToLayer("Default");
	}

	private void SetLayer(bool dead)
	{
		// The layer is written only when the falling state changes.
		if (dead != isDead)
		{
			isDead = dead;
			base.gameObject.layer = ((!dead) ? layerLive : layerDead);
		}
	}

	private void LateUpdate()
	{
		PlayObject player = GameInfo.GetInstance().Player;
		if (player != null)
		{
			SetLayer(player is PlayerFall);
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		PlayObjectStorage.GetInstance().DeactivatePlayObject(playObject);
		PlayerCloakLife.NewCloak();
	}
}
