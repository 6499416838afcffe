// Written from its callers: hands out the level pack of a given type, loaded once from "_levelsPacks/" + the type's name (e.g. "_levelsPacks/RUNNER").
using System.Collections.Generic;

public class LevelPackManager
{
	private static LevelPackManager instance;

	private readonly Dictionary<Constants.LevelPack, LevelPack> packs = new Dictionary<Constants.LevelPack, LevelPack>();

	public static LevelPackManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LevelPackManager();
			}
			return instance;
		}
	}

	// Null when no such pack is under Resources.
	public LevelPack this[Constants.LevelPack id]
	{
		get
		{
			LevelPack pack;
			if (packs.TryGetValue(id, out pack) && pack != null)
			{
				return pack;
			}
			pack = LevelPack.Load(id.ToString());
			if (pack != null)
			{
				packs[id] = pack;
			}
			return pack;
		}
	}
}
