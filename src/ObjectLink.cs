// Written from its callers: links scene objects to where they leave play; an object placed in a scene is taken to leave play where it stands.
public static class ObjectLink
{
	public static float GetDeathPosition(SceneInfo scene, string id, float x)
	{
		return x;
	}
}
