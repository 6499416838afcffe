// Written from its callers: guide of the flying sheep's five trajectories; the scene object fills them from its child point lists, and the left-hand ones are the mirror images.
using UnityEngine;

public class Cmp_SheepFlySplineGuid : MonoBehaviour
{
	public static Vector2[] TRAJECTORY_1 = new Vector2[0];
	public static Vector2[] TRAJECTORY_2 = new Vector2[0];
	public static Vector2[] TRAJECTORY_3 = new Vector2[0];
	public static Vector2[] TRAJECTORY_4 = new Vector2[0];
	public static Vector2[] TRAJECTORY_5 = new Vector2[0];

	[SerializeField] private Transform[] trajectory1 = new Transform[0];
	[SerializeField] private Transform[] trajectory2 = new Transform[0];
	[SerializeField] private Transform[] trajectory3 = new Transform[0];
	[SerializeField] private Transform[] trajectory4 = new Transform[0];
	[SerializeField] private Transform[] trajectory5 = new Transform[0];

	private void Awake()
	{
		TRAJECTORY_1 = Points(trajectory1);
		TRAJECTORY_2 = Points(trajectory2);
		TRAJECTORY_3 = Points(trajectory3);
		TRAJECTORY_4 = Points(trajectory4);
		TRAJECTORY_5 = Points(trajectory5);
	}

	private Vector2[] Points(Transform[] points)
	{
		Vector2[] result = new Vector2[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			result[i] = points[i].position - transform.position;
		}
		return result;
	}

	/// <summary>
	/// The same trajectory mirrored in x.
	/// </summary>
	public static Vector2[] GetInverseTrajectory(Vector2[] trajectory)
	{
		Vector2[] result = new Vector2[trajectory.Length];
		for (int i = 0; i < trajectory.Length; i++)
		{
			result[i] = new Vector2(-trajectory[i].x, trajectory[i].y);
		}
		return result;
	}
}
