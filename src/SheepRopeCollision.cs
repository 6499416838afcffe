/*
 * Forwards every non-ground contact of a rope to its Ropers as a hit from this rope. A SheepHappy
 * that reports itself not dangerous is the one exception.
 */
using UnityEngine;

// подача данных в распрыгун о столкновения с другими объектами.
public class SheepRopeCollision : ComponentBase
{
	private SheepRope m_sheepRope;

	public override void Initialize(bool firstInit)
	{
		// Reassigned on every initialization, not only the first.
		m_sheepRope = playObject as SheepRope;
	}

	#region mono

	private void OnCollisionEnter(Collision other)
	{
		GameObject obj = other.gameObject;

		if (!obj.CompareTag("Ground"))
		{
			if (obj.CompareTag("SheepHappy") && !obj.GetComponent<SheepHappy>().IsDangerous(true))
			{
				return;
			}
			
			// отправить вибрацию.
			m_sheepRope.GetRopers().Hit(playObject);
		}
	}

	#endregion
}
