using UnityEngine;

/// <summary>
/// Sets no URL or hit box in Awake.
/// </summary>
public class InfoTwitter : InfoButton
{
	// Use this for initialization
	protected override void Awake () {
	
	}
}
