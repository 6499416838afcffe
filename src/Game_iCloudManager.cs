/*
 * Synchronizes the player's progress with cloud save slot 0 of PlayGameServices as one JSON
 * object. The object holds levels, missions, survival high score, coins, outfit, power-ups, player
 * id, first play date and a UTC timestamp. SaveState builds and uploads it. LoadState downloads it
 * and compares it field by field with the device: it applies it directly when everything matches,
 * or parks it in the static newData and asks the player through a date dialog. SetData then
 * applies or discards the parked snapshot, clears it and schedules a delayed SaveState.
 */
using UnityEngine;
using System;

public class Game_iCloudManager
{
    /// <summary>
    /// PlayerPrefs keys and the fallback value for a missing local sync date; the methods below
    /// also use the same strings as literals.
    /// </summary>
    private const string PREFS_ACTIVATED = "iCLoudActivated";
    private const string PREFS_LASTTIME = "iCloudDate";
    private const string INCORRECT_DATE = "incorrect date";
    private const string DATA = "data";
    /// <summary>
    /// Lazily created by GetInstance and shared by all callers.
    /// </summary>
    private static Game_iCloudManager instance;
    /// <summary>
    /// Cloud snapshot waiting for the player's decision after a mismatch. While it is non-null,
    /// SaveState refuses to upload so the pending cloud data is not overwritten; SetData and
    /// RefreshNewDate clear it.
    /// </summary>
    private static JSONObject newData;
    /// <summary>
    /// Defaults to activated when the preference was never written (default 1). Turning it on
    /// immediately pulls the cloud state; turning it off falls back to fetching the player id from
    /// PushNotifications instead.
    /// </summary>
    public bool IsActivated
    {
        get
        {
            return (PlayerPrefsWrapper.GetInt(Game_iCloudManager.PREFS_ACTIVATED, 1) == 1);
        }
        set
        {
            PlayerPrefsWrapper.SetInt(Game_iCloudManager.PREFS_ACTIVATED, value ? 1 : 0);
            if (value)
                this.LoadState();
            else
                PushNotifications.Instance.LoadPlayerID();
        }
    }

    public static Game_iCloudManager GetInstance()
    {
        if (Game_iCloudManager.instance == null)
        {
            Game_iCloudManager.instance = new Game_iCloudManager();
        }
        return Game_iCloudManager.instance;
    }
    /// <summary>
    /// Drops any parked cloud snapshot, which unblocks SaveState without applying anything.
    /// </summary>
    public void RefreshNewDate()
    {
        Game_iCloudManager.newData = null;
    }
    /// <summary>
    /// Returns true only when a snapshot was actually handed to PlayGameServices. It returns false
    /// while a snapshot is pending, during LoadingScene, when sync is deactivated, or when the
    /// player is not signed in.
    /// </summary>
    public bool SaveState()
    {
        if (Game_iCloudManager.newData != null || Application.loadedLevelName == "LoadingScene")
        {
            Debug.Log("returned cause newData != null");
            return false;
        }
        // With sync off, the local sync time is still advanced, so a later LoadState's date dialog
        // compares against the last time progress would have been saved.
        if (!IsActivated)
        {
            string str = System.DateTime.UtcNow.ToString();
            PlayerPrefsWrapper.SetString("iCloudDate", str);
            return false;
        }
        if (PlayGameServices.isSignedIn())
        {
            JSONObject jSONObject = new JSONObject();
            jSONObject.type = JSONObject.Type.OBJECT;
            jSONObject.AddField("deviceName", SystemInfo.deviceName);
            // Each subsystem serializes itself to a string or number; LoadState compares against
            // exactly these producers, so changing a format here changes what counts as a match.
            string newData = LevelPack_iCloud.SaveLevelProgress();
            jSONObject.AddField("level", newData);
            string newData2 = ObjectiveController.GetObjectives();
            jSONObject.AddField("mission", newData2);
            float newData3 = LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0);
            jSONObject.AddField("highScore", newData3);
            int newData4 = GameInfo.GetTotalCoin();
            jSONObject.AddField("coins", newData4);
            Debug.Log("saved to icloud " + newData4 + " coins");
            string newData5 = OutfitManager.BuildiCloudString();
            jSONObject.AddField("outfit", newData5);

            // The player id is written only when known, so a cloud save made before an id exists
            // has no playerid field and LoadState then asks the server for one.
            if (!string.IsNullOrEmpty(PushNotifications.PlayerID))
            {
                jSONObject.AddField("playerid", PushNotifications.PlayerID);
                Debug.Log("saved to icloud playerId = " + PushNotifications.PlayerID);
            }

            // Power-ups are stored only when the store exists. A snapshot without powerups_2 is
            // always treated as different from the device on the next load.
            if (FM_Store.Instance != null)
            {
                string newData6 = FM2_iCloudUpgrades.Instance.SaveTo_iCloud();
                jSONObject.AddField("powerups_2", newData6);
            }
            else
            {
                Debug.LogError("error while saving powerups to icloud!");
            }
            string str2 = PlayerPrefsWrapper.GetString("firstplaydate", string.Empty);
            if (str2 != string.Empty)
            {
                jSONObject.AddField("firstplaydate", str2);
            }
            // The same UTC timestamp goes into the cloud object and into the local iCloudDate key,
            // so both sides record the identical save moment for the conflict dialog.
            string str3 = System.DateTime.UtcNow.ToString();
            jSONObject.AddField("date", str3);
            PlayGameServices.setStateData(jSONObject.print(), 0);
            PlayerPrefsWrapper.SetString("iCloudDate", str3);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns true only when a cloud snapshot was found identical to the device and re-applied. A
    /// mismatch opens the dialog and returns false, as does an empty slot or a signed-out player.
    /// </summary>
    public bool LoadState()
    {
        Debug.Log("iCLOUD LOAD STATE");
        // Assigning false through the property has a side effect: it triggers the server player-id
        // load.
        if (!this.IsActivated)
        {
            this.IsActivated = false;
            return false;
        }
        if (PlayGameServices.isSignedIn() && !string.IsNullOrEmpty(PlayGameServices.stateDataForKey(0)))
        {
            JSONObject jSONObject = null;
            try
            {
                string newData = PlayGameServices.stateDataForKey(0);
                jSONObject = new JSONObject(newData);
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex);
            }
            try
            {
                // Dates that are missing or fail to parse leave both values at the current UTC
                // time. The local default "incorrect date" never parses, so a device that never
                // synced shows now as its date.
                string str = string.Empty;
                if (jSONObject.HasField("date"))
                {
                    str = jSONObject.GetField("date").str;
                }
                string newData2 = PlayerPrefsWrapper.GetString("iCloudDate", "incorrect date");
                bool flag = true;
                System.DateTime iCloudDate = System.DateTime.UtcNow;
                System.DateTime deviceDate = System.DateTime.UtcNow;
                deviceDate.AddMilliseconds(-1.0);
                try
                {
                    iCloudDate = System.DateTime.Parse(str);
                }
                catch
                { }

                try
                {
                    deviceDate = System.DateTime.Parse(newData2);
                }
                catch
                { }
                // Each check is AND-ed with the previous result, so after the first mismatch the
                // flag stays false and every later section also logs its values. Example: cloud
                // coins 120 vs device 100 makes coins false, and outfit and powerups_2 are then
                // logged even if they match. Any exception counts as a mismatch.
                try
                {
                    Debug.Log("diff");
                    flag = (jSONObject.GetField("level").str == LevelPack_iCloud.SaveLevelProgress());
                    if (!flag)
                    {
                        Debug.Log("level");
                        Debug.Log("icloud = " + jSONObject.GetField("level").str + " device = " + LevelPack_iCloud.SaveLevelProgress());
                    }
                    flag = (flag && jSONObject.GetField("mission").str == ObjectiveController.GetObjectives());
                    if (!flag)
                    {
                        Debug.Log("mission");
                        Debug.Log("icloud = " + jSONObject.GetField("mission").str + " device = " + ObjectiveController.GetObjectives());
                    }
                    flag = (flag && (int)jSONObject.GetField("highScore").n == LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0));
                    if (!flag)
                    {
                        Debug.Log("highScore");
                        Debug.Log("icloud = " + (int)jSONObject.GetField("highScore").n + " device = " + LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0));
                    }
                    flag = (flag && (int)jSONObject.GetField("coins").n == GameInfo.GetTotalCoin());
                    if (!flag)
                    {
                        Debug.Log("coins");
                        Debug.Log("icloud = " + (int)jSONObject.GetField("coins").n + " device = " + GameInfo.GetTotalCoin());
                    }
                    // Outfit and power-ups only need the cloud string to begin with the device
                    // string. For example, cloud "abc123" matches device "abc", but cloud "abc"
                    // does not match device "abc123".
                    flag = (flag && jSONObject.GetField("outfit").str.StartsWith(OutfitManager.BuildiCloudString()));
                    if (!flag)
                    {
                        Debug.Log("outfit");
                        Debug.Log("icloud = " + jSONObject.GetField("outfit").str + " device = " + OutfitManager.BuildiCloudString());
                        Debug.Log(OutfitManager.BuildiCloudString().StartsWith(jSONObject.GetField("outfit").str) + " diff");
                    }
                    if (jSONObject.HasField("powerups_2"))
                    {
                        flag = (flag && jSONObject.GetField("powerups_2").str.StartsWith(FM2_iCloudUpgrades.Instance.SaveTo_iCloud()));
                        if (!flag)
                        {
                            Debug.Log("powerups_2");
                            Debug.Log("icloud = " + jSONObject.GetField("powerups_2").str + " device = " + FM2_iCloudUpgrades.Instance.SaveTo_iCloud());
                        }
                    }
                    else
                    {
                        flag = false;
                    }
                }
                catch
                {
                    flag = false;
                }
                // Mismatch path: extract display values for the dialog, each with its own fallback
                // (0 coins, 0 meters, empty strings, "unknown" device). This lets a partially
                // broken snapshot still be shown.
                if (!flag)
                {
                    int coins = 0;
                    float meters = 0f;
                    string powerUps = string.Empty;
                    string helmets = string.Empty;
                    string deviceName = "unknown";
                    try
                    {
                        coins = (int)jSONObject.GetField("coins").n;
                    }
                    catch
                    { }

                    try
                    {
                        meters = (float)jSONObject.GetField("highScore").n;
                    }
                    catch
                    { }
                    try
                    {
                        if (jSONObject.HasField("powerups_2"))
                        {
                            powerUps = jSONObject.GetField("powerups_2").str;
                        }
                    }
                    catch
                    { }
                    try
                    {
                        if (jSONObject.HasField("outfit"))
                        {
                            helmets = jSONObject.GetField("outfit").str;
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (jSONObject.HasField("deviceName"))
                        {
                            deviceName = jSONObject.GetField("deviceName").str;
                        }
                    }
                    catch
                    {
                    }

                    // Parking the snapshot here blocks SaveState until SetData or RefreshNewDate
                    // runs.
                    Game_iCloudManager.newData = jSONObject;
                    this.DiffDate(iCloudDate, deviceDate, coins, meters, powerUps, helmets, deviceName);
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex);
            }
            // Match path: every field is re-applied on its own, so one failing subsystem does not
            // stop the others from loading.
            try
            {
                if (jSONObject.HasField("level"))
                {
                    string str = jSONObject.GetField("level").str;
                    LevelPack_iCloud.LoadLevelProgress(str);
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex);
            }
            try
            {
                if (jSONObject.HasField("mission"))
                {
                    string str2 = jSONObject.GetField("mission").str;
                    ObjectiveController.SetObjectives(str2);
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex);
            }
            try
            {
                if (jSONObject.HasField("highScore"))
                {
                    // The high score is applied through LevelLoader here. The menu background, if
                    // present, is refreshed so the new progress appears at once.
                    float newData = (float)jSONObject.GetField("highScore").n;
                    LevelLoader.Instance.SetLevelProgress(Constants.LevelPack.SURVIVAL, 0, (int)newData);
                    if (MenuBgAnim.Instance != null)
                    {
                        MenuBgAnim.Instance.UpdateProgress();
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex);
            }
            try
            {
                // This block catches only InvalidCastException, unlike its neighbours, which catch
                // every exception.
                if (jSONObject.HasField("coins"))
                {
                    int cash = (int)jSONObject.GetField("coins").n;

                    GameInfo.SetTotalCoin(cash);
                }
            }
            catch (System.InvalidCastException ex)
            {
                Debug.Log(ex);
            }
            try
            {
                if (jSONObject.HasField("outfit"))
                {
                    string outfitData = jSONObject.GetField("outfit").str;
                    Debug.Log("NEW OUTFIT DATA = " + outfitData);
                    OutfitManager.RestoreFromiCloud(outfitData);
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex);
            }
            try
            {
                // Power-ups load only when the store exists and the field is present; either
                // missing case is logged as an error.
                if (FM_Store.Instance != null && jSONObject.HasField("powerups_2"))
                {
                    string newData = jSONObject.GetField("powerups_2").str;
                    FM2_iCloudUpgrades.Instance.LoadFrom_iCloud(newData);
                }
                else
                {
                    Debug.LogError("error while loading powerups from icloud!");
                }
            }
            catch (System.Exception exception)
            {
                Debug.LogError(exception);
            }
            try
            {
                // Newlines are stripped from the stored id before use. Without a cloud id, the id
                // is requested from the server.
                if (jSONObject.HasField("playerid"))
                {
                    string id = jSONObject.GetField("playerid").str;
                    Debug.Log("Player ID from iCloud = " + id);
                    PushNotifications.PlayerID = id.Replace("\n", string.Empty);
                }
                else
                {
                    PushNotifications.Instance.LoadPlayerID();
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex);
            }
            try
            {
                if (jSONObject.HasField("firstplaydate"))
                {
                    string newData = jSONObject.GetField("firstplaydate").str;
                    PlayerPrefsWrapper.SetString("firstplaydate", newData);
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex);
            }
            // Clearing the snapshot lets SaveState run again. Prices are then refreshed, since
            // coins and upgrades may have changed.
            Game_iCloudManager.newData = null;
            if (MarketVisualModel.Instance != null)
            {
                MarketVisualModel.Instance.UpdateAllPagesPrices();
            }
            return true;
        }
        // With no cloud data and no Google Play Games available, the player id must come from the
        // server instead.
        if (!ElsarexAndroidPlugin.IsGPGAvailable)
        {
            Debug.Log("iCLOUD: cloud not available. load id from server");
            PushNotifications.Instance.LoadPlayerID();
        }
        return false;
    }
    /// <summary>
    /// Shows the conflict dialog only if its instance exists. Otherwise nothing is shown and
    /// newData stays parked, which keeps SaveState blocked until something clears it.
    /// </summary>
    private void DiffDate(System.DateTime iCloudDate, System.DateTime deviceDate, int coins, float meters, string powerUps, string helmets, string deviceName)
    {
        if (iCloudQuestion.Instance != null)
        {
            Debug.Log("show dialog");
            iCloudQuestion.Instance.ShowDateDialog(iCloudDate, deviceDate, coins, meters, powerUps, helmets, deviceName);
        }
    }

    /// <summary>
    /// Resolves a pending conflict. With fromIcloud true, the parked snapshot's fields overwrite
    /// the device, one try block each. With false, device data is kept. In both cases a parked
    /// cloud player id is adopted. The snapshot is then cleared and a save of the now-current
    /// device state is scheduled 3 seconds later.
    /// </summary>
    public void SetData(bool fromIcloud)
    {
        if (fromIcloud)
        {
            // With no parked snapshot there is nothing to apply, so the current device state is
            // pushed to the cloud right away instead.
            if (newData == null)
            {
                PushNotifications.Instance.LoadPlayerID();
                SaveState();
                return;
            }
            Debug.Log("--------------LOAD after dialog from iCLOUD--------------");
            Debug.Log("Stack trace = " + UnityEngine.StackTraceUtility.ExtractStackTrace());
            try
            {
                if (Game_iCloudManager.newData.HasField("level"))
                {
                    string str = Game_iCloudManager.newData.GetField("level").str;
                    LevelPack_iCloud.LoadLevelProgress(str);
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex);
            }
            try
            {
                if (Game_iCloudManager.newData.HasField("mission"))
                {
                    string str2 = Game_iCloudManager.newData.GetField("mission").str;
                    ObjectiveController.SetObjectives(str2);
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex);
            }
            try
            {
                if (Game_iCloudManager.newData.HasField("highScore"))
                {
                    // A local named newData shadows the static field inside these blocks, which is
                    // why the static is always qualified with the class name.
                    float newData = (float)Game_iCloudManager.newData.GetField("highScore").n;
                    // Unlike LoadState, the survival high score is written straight to
                    // PlayerPrefs, under a key made of the survival pack's integer value, a slash
                    // and 0.
                    PlayerPrefsWrapper.SetInt((int)Constants.LevelPack.SURVIVAL + "/" + 0, (int)newData);
                    if (MenuBgAnim.Instance != null)
                    {
                        MenuBgAnim.Instance.UpdateProgress();
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex);
            }
            try
            {
                if (Game_iCloudManager.newData.HasField("coins"))
                {
                    int cash = (int)Game_iCloudManager.newData.GetField("coins").n;

                    GameInfo.SetTotalCoin(cash);
                }
            }
            catch (System.InvalidCastException ex)
            {
                Debug.Log(ex);
            }
            try
            {
                if (Game_iCloudManager.newData.HasField("outfit"))
                {
                    string outfitData = Game_iCloudManager.newData.GetField("outfit").str;
                    Debug.Log("NEW OUTFIT DATA = " + outfitData);
                    OutfitManager.RestoreFromiCloud(outfitData);
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex);
            }
            try
            {
                if (FM_Store.Instance != null && Game_iCloudManager.newData.HasField("powerups_2"))
                {
                    string newData = Game_iCloudManager.newData.GetField("powerups_2").str;
                    FM2_iCloudUpgrades.Instance.LoadFrom_iCloud(newData);
                }
                else
                {
                    Debug.LogError("error while loading powerups from icloud!");
                }
            }
            catch (System.Exception exception)
            {
                Debug.LogError(exception);
            }
            try
            {
                if (Game_iCloudManager.newData.HasField("firstplaydate"))
                {
                    string firstPlayDate = Game_iCloudManager.newData.GetField("firstplaydate").str;
                    PlayerPrefsWrapper.SetString("firstplaydate", firstPlayDate);
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex);
            }
        }
        // Runs for both choices, so even when the player keeps device progress, the cloud's player
        // id (or a server lookup) replaces the current one.
        if (Game_iCloudManager.newData != null)
        {
            try
            {
                if (Game_iCloudManager.newData.HasField("playerid"))
                {
                    string id = Game_iCloudManager.newData.GetField("playerid").str;
                    Debug.Log("Player ID from iCloud = " + id);
                    PushNotifications.PlayerID = id.Replace("\n", string.Empty);
                }
                else
                {
                    PushNotifications.Instance.LoadPlayerID();
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex);
            }
        }

        if (MarketVisualModel.Instance != null)
        {
            MarketVisualModel.Instance.UpdateAllPagesPrices();
        }

        // The snapshot must be cleared before the delayed save, or SaveState would refuse. This
        // class is not a MonoBehaviour, so the coroutine is started on another object's
        // MonoBehaviour.
        Game_iCloudManager.newData = null;
        Facebook.instance.SurrogateMonoBehaviour.StartCoroutine(WaitBeforeSaveState(3));
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a zero time scale postpones the save.
    /// </summary>
    System.Collections.IEnumerator WaitBeforeSaveState(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Game_iCloudManager.GetInstance().SaveState();
    }
}
