/*
 * Sets the link URL and a 4 by 0.8 hit box, centred in x with offset_y -0.3.
 */
using UnityEngine;

public class InfoKongregate : InfoButton {

	// Use this for initialization
	protected override void Awake()
	{
		URL = "http://www.kongregate.com";
		offset_x = (width = 4f) / (-2f);
		height = 0.8f;
		offset_y = - 0.3f;
	}}
