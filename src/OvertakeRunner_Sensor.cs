/*
 * Makes the runner try a jump whenever its trigger overlaps anything that is neither ground nor
 * the player, at speed 18 × (0.9 + 0.2 × velocity coefficient), e.g. 19.8 at coefficient 1.
 */
using UnityEngine;

public class OvertakeRunner_Sensor : MonoBehaviour
{
	private const float JUMP_SPEED = 18f;
	[SerializeField]
	private OvertakeRunner runner;
	private int layerPlayer;

	private void Awake()
	{
		this.layerPlayer = LayerMask.NameToLayer("_solrizo/Player");
	}

	private void OnTriggerStay(Collider other)
	{
		GameObject gameObject = other.gameObject;
		if (!gameObject.CompareTag("Ground") && gameObject.layer != this.layerPlayer)
		{
			this.runner.Jump(JUMP_SPEED * (PlayerVelocityInfo.Instance.VelocityCoef * 0.2f + 0.9f));
		}
	}
}
