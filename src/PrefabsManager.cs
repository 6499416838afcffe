// Written from its callers: the resource manager of the pooled play-object prefabs, named by their path under Resources (e.g. "_obstacles/bonusMagnet").
public sealed class PrefabsManager : ResourcesManager
{
	public static new PrefabsManager Instance
	{
		get
		{
			ResourcesController mainController = ResourcesController.Instance;
			if (mainController != null)
			{
				PrefabsManager manager = mainController.GetInstance<PrefabsManager>();
				if (manager != null)
				{
					return manager;
				}
			}
			return (PrefabsManager)ResourcesManager.GetInstance("PrefabsManager");
		}
	}

	public PrefabsManager()
	{
		RootPath = "";
	}
}
