/*
 * Lazily built singleton that maps each level pack to the prefab paths it needs. The constructor
 * grows one shared list pack by pack, and each pack gets a copy of everything added so far.
 * SURVIVAL and HERMES instead copy PlayObjectStorage's bind array. GetObjectsList returns the
 * survival list, or the list of the pack that LevelController reports as current.
 */
using System.Collections.Generic;
using UnityEngine;


public class LevelPackObjectsInfo {
    private Dictionary<Constants.LevelPack, List<string>> infos
        = new Dictionary<Constants.LevelPack, List<string>>();

    private LevelPackObjectsInfo() {

        // The list is cumulative: BARRIER has the RUNNER entries except bonusCloak, plus Barrier.
        // SHEEP adds three more entries, and so on up to BULLMAN, which holds every entry still in
        // the list.
        List<string> list = new List<string>();
        list.Add("_solrizo/Player");
        list.Add("_solrizo/PlayerFall");
        list.Add("_other/Helmet");

        list.Add("_obstacles/Coin");
        list.Add("_obstacles/MegaCoin");

        list.Add("_obstacles/Runner");

        list.Add("_obstacles/RunnerBlack");

        list.Add("_obstacles/RunnerMinotaur");
        list.Add("_obstacles/RunnerSatyr");


		list.Add("_obstacles/bonusCloak");
        AddLevelPack(Constants.LevelPack.RUNNER, list);
		
		list.Add("_obstacles/Barrier");
		// bonusCloak is removed after the RUNNER copy is made, so only the RUNNER pack lists it.
		list.Remove("_obstacles/bonusCloak");
        AddLevelPack(Constants.LevelPack.BARRIER, list);

        list.Add("_obstacles/Sheep");
        list.Add("_other/SheepCorpse");
        list.Add("_solrizo/PlayerSheepRider");
        AddLevelPack(Constants.LevelPack.SHEEP, list);

        list.Add("_obstacles/PowerLifter");
        list.Add("_other/SheepBag");
        list.Add("_other/SheepBagBang");
		list.Add("_obstacles/bonusTime");
        AddLevelPack(Constants.LevelPack.POWERLIFTER, list);
		
		
		list.Add("_obstacles/Ropers51");
		list.Add("_obstacles/Ropers52");
		list.Add("_obstacles/Ropers53");
		list.Add("_obstacles/Ropers54");
		list.Add("_obstacles/Ropers55");
		list.Add("_obstacles/Ropers5Random");
		list.Add("_other/SheepFly");	
        AddLevelPack(Constants.LevelPack.ROPERS, list);
		
		list.Add("_other/Bull");
		list.Add("_other/BullFalled");
		list.Add("_obstacles/BullMan");
		list.Add("_other/BullTimer");
		list.Add("_solrizo/PlayerBullRider");
        AddLevelPack(Constants.LevelPack.BULLMAN, list);

        PlayObjectStorage s = PlayObjectStorage.GetInstance();
        infos.Add(Constants.LevelPack.SURVIVAL, new List<string>(s.BindArray));
        infos.Add(Constants.LevelPack.HERMES, new List<string>(s.BindArray));
    }

    private static LevelPackObjectsInfo instance = null;
    private static void InitializeInstance() {
        if (instance != null) {
            return;
        }
        instance = new LevelPackObjectsInfo();
    }
    public static LevelPackObjectsInfo Instance {
        get {
            InitializeInstance();
            return instance;
        }
    }

    private void AddLevelPack(Constants.LevelPack levelPack, List<string> objects) {
        if (infos.ContainsKey(levelPack)) {
            // Copying through ToArray keeps later additions to the shared list out of this pack.
            // An existing key is overwritten here, where Add would throw.
            infos[levelPack] = new List<string>(objects.ToArray());
            return;
        }
        infos.Add(levelPack, new List<string>(objects.ToArray()));
    }

    public List<string> GetObjectsList() {
        if (LevelController.IsSurvival) {
            return infos[Constants.LevelPack.SURVIVAL];
        }
        int pack, level;
        LevelController.GetLevelPackLevel(out pack, out level);
        // A pack value without an entry makes the dictionary indexer throw KeyNotFoundException.
        return infos[(Constants.LevelPack)pack];
    }
}
