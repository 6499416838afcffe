/*
 * Sets the link URL and a 6 by 1.7 hit box, centred by negative half-size offsets.
 */
using UnityEngine;

public class InfoPrivacy : InfoButton {

	// Use this for initialization
	protected override void Awake()
	{
		URL = "http://publisher.example/privacy_policy";
		offset_x = (width = 6f) / (-2f);
		offset_y = (height = 1.7f) / (-2f);
	}
}
