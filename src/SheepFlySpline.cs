// Written from its callers: one flying-sheep trajectory, kept as its own copy of the guide's points.
using UnityEngine;

public class SheepFlySpline
{
	private readonly Vector2[] points;

	public SheepFlySpline(Vector2[] points)
	{
		this.points = (Vector2[])points.Clone();
	}
}
