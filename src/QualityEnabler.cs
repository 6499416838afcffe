/*
 * Global quality switches that all start enabled, with Quality at 0.
 */
using UnityEngine;

public static class QualityEnabler 
{
	/// <summary>
	/// Calling ResetSettings from a static field initializer applies the defaults before first use.
	/// Its return value is only stored here.
	/// </summary>
	private static int init = ResetSettings ();

	public static bool EnableBuildings {get; set;}
	public static bool EnableTrees {get; set;}
	public static bool EnableBackgroundObjects {get; set;}
	public static bool EnableSeatingDecoration {get; set;}
	public static bool EnableParticles {get; set;}
	public static bool EnableNight {get; set;}
	public static bool EnableSeatingPlace {get; set;}
	public static bool EnableSeatingObjects {get; set;}
	public static bool EnableAvatar {get; set;}
	public static int Quality {get; set;}

	public static int ResetSettings()
	{
		EnableBuildings = true;
		EnableTrees = true;
		EnableBackgroundObjects = true;
		EnableSeatingDecoration = true;
		EnableSeatingPlace = true;
		EnableSeatingObjects = true;
		EnableParticles = true;
		EnableNight = true;
		EnableAvatar = true;
		Quality = 0;
		return 0;
	}
}
