/*
 * Defines background lifecycle events and combinable background type flags.
 */
using System;
using UnityEngine;

public enum BackgroundEvent
{
	OnDeactivation = -1,
	Hided,
	Activated,
	Initilized,
	Showed,
	/// <summary>
	/// Alias of Initilized, value 2.
	/// </summary>
	Init = Initilized
}

[Flags]
public enum BackgroundType
{
	NONE		= 1,
	STADION		= 2,
	FROZEN		= 4,
	INFERNO		= 8
}
