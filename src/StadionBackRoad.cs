// Written from its callers: the back road parallax layer; can switch every segment to the cracked pit texture.
using UnityEngine;

public class StadionBackRoad : StadionScrollLayer
{
	public string pitTexture = "cracked_ground_1";
	public string roadTexture = "ground_1";

	public static StadionBackRoad Instance { get; private set; }

	public bool Pit { get; private set; }

	protected override void Awake()
	{
		Instance = this;
		base.Awake();
	}

	public void ForceSetPit(bool pit)
	{
		Pit = pit;
		foreach (Transform s in segments)
		{
			exSprite sprite = s.GetComponent<exSprite>();
			if (sprite == null)
			{
				continue;
			}
			int index = sprite.atlas.GetIndexByName(pit ? pitTexture : roadTexture);
			sprite.SetSprite(sprite.atlas, index, false);
			MeshFilter mf = s.GetComponent<MeshFilter>();
			if (mf != null)
			{
				sprite.ForceUpdateMesh(mf.sharedMesh);
			}
		}
	}
}
