// Written from its callers: a flying coin; starts at startOffset with startVelocity, steers to its target, then adds its coins, plays its sound and end effect, raises OnEndAnimation and destroys itself.
using System;
using UnityEngine;

public class CoinControl : MonoBehaviour
{
	public Vector3 startOffset;
	public Vector3 startVelocity;
	public Vector3 targetOffset;
	public Transform targetTransform;
	public Vector3 targetTransformOffset;
	public float fadeCoef = 0.05f;
	public bool smooth;
	public int coinsToAdd;
	public ParticleSystem endEffect;
	public int soundIndex = -2;

	public event Action OnEndAnimation;

	private Vector3 velocity;
	private bool started;

	private Vector3 Target
	{
		get { return targetTransform != null ? targetTransform.position + targetTransformOffset : targetOffset; }
	}

	private void Update()
	{
		if (!started)
		{
			started = true;
			transform.position = startOffset;
			velocity = startVelocity;
		}
		Vector3 pos = transform.position;
		Vector3 target = Target;
		target.z = pos.z;
		Vector3 toTarget = target - pos;
		// The start velocity fades out while the pull toward the target grows by fadeCoef a frame.
		velocity = Vector3.Lerp(velocity, toTarget * (smooth ? 0.1f : 0.25f), fadeCoef);
		pos += velocity;
		transform.position = pos;
		if ((target - pos).magnitude < 0.3f)
		{
			Finish();
		}
	}

	private void Finish()
	{
		if (coinsToAdd > 0)
		{
			GameInfo.GetInstance().AddCoin(coinsToAdd);
		}
		if (soundIndex >= 0)
		{
			SoundsPlayer.Instance.PlayFolder(ObjectsSourcesStorage.Instance.AudioSourceCoin, soundIndex, QueueType.NotEnqueueForce);
		}
		if (endEffect != null)
		{
			endEffect.transform.position = transform.position;
			endEffect.Play();
		}
		if (OnEndAnimation != null)
		{
			OnEndAnimation();
		}
		Destroy(gameObject);
	}
}
