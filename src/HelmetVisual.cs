/*
 * Spawns dust effects from a helmet's ground events: a splash on landing and a cloud while it
 * stays on the ground, each throttled by its own timestamp. It listens to the Helmet component on
 * the same play object. It reads velocities from the play object's rigidbody and from the parent's
 * rigidbody.
 */
using UnityEngine;

public class HelmetVisual : Cmp_VisualBase, IHelmet
{
		Helmet helmet;

		private const float DUST_TIME = 0.09f;

		private const float DEFAULT_SPEED = 10.0f;

		float time;

		float splashTime;

		private Rigidbody body;

		public override void Initialize(bool firstInit)
		{
				base.Initialize(firstInit);
				helmet = playObject.GetComponent<Helmet>();
				helmet.AddListener(this);
				selfTransform = transform;
				time = 0;
				body = playObject.rigidbody;

				splashTime = Time.time;
		}

		public void LandGround()
		{
				if (splashTime + DUST_TIME < Time.time)
				{
						var gagV = selfTransform.parent.rigidbody.velocity;
						// A splash needs the parent moving upward faster than 1.5, so slow or
						// downward contact makes none.
						if (gagV.y > 1.5f)
						{
								var pos = selfTransform.position;
								pos.y -= 0.06f;
								EffectManager.Instance.SpawDustSplash(pos, 0.009f, null, true);
								splashTime = Time.time;
						}
				}
		}

		public void OnStayGround()
		{
				var vel = Mathf.Abs(body.velocity.x);
				float val = 0;
				if (vel > DEFAULT_SPEED) val = 1; else val = vel / DEFAULT_SPEED;

				// Faster sliding spawns clouds more often. |vx| 5 gives val 0.5 and a gap of 0.09
				// / 0.525 ≈ 0.17 s; |vx| 0 gives 3.6 s; 10 or more caps the gap at about 0.088 s.
				var im = DUST_TIME / (val + 0.025f);

				if (time + im < Time.time)
				{
						if (Mathf.Abs(selfTransform.parent.rigidbody.velocity.y) > 0.5f)
						{
								var pos = selfTransform.position;
								pos.y = Ground.GetInstance().GetHeighGround() + 0.1f;
								pos.x -= 0.5f;
								pos.z = 11f;

								Transform tr = EffectManager.Instance.SpawDustCloud(pos, 0.006f * (val + 0.2f));

								if (tr != null) tr.position = pos;

								time = Time.time;
						}
				}
		}
}
