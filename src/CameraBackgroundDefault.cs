/*
 * Forces the attached camera to clear to black when it wakes.
 */
using UnityEngine;

public class CameraBackgroundDefault : MonoBehaviour
{
	private void Awake()
	{
		base.camera.backgroundColor = Color.black;
	}
}
