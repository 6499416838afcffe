// The debug screens of scene "SceneChoose": one object per screen with its component (IMGUI buttons, no art).
using UnityEngine;

public static partial class Scenes
{
	static partial void DebugScreens(Transform ui)
	{
		Obj("ContentTest", null, new ObteTix.Net.ContentTest());
		Obj("MultiplierGUI", null, new MultiplierGUI());
		Obj("ResourcesList", null, new ResourcesList());
		Obj("ICloudWindow", null, new ICloudWindow());
	}
}
