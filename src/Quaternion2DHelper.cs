// Written from its callers: rotations about the z axis, the only ones a 2D scene uses, from and to an angle.
using UnityEngine;

public static class Quaternion2DHelper
{
	public static Quaternion RotationWithRadians(float radians)
	{
		return new Quaternion(0f, 0f, Mathf.Sin(radians * 0.5f), Mathf.Cos(radians * 0.5f));
	}

	public static Quaternion RotationWithDegrees(float degrees)
	{
		return RotationWithRadians(degrees * Mathf.Deg2Rad);
	}

	public static float RadiansFromRotation(this Quaternion rotation)
	{
		return 2f * Mathf.Atan2(rotation.z, rotation.w);
	}

	public static float DegreesFromRotation(this Quaternion rotation)
	{
		return RadiansFromRotation(rotation) * Mathf.Rad2Deg;
	}
}
