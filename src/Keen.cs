/*
 * Sends analytics events through the native Android plugin. The static constructor initializes the
 * plugin before the first event. Send adds a fixed set of player, device and progress fields to
 * the caller's dictionary, serializes it to JSON and passes it to the plugin with the event name.
 * DeviceName supplies the device_type field.
 */
using System.Collections.Generic;
using Prime31;
using P31RestKit;
using UnityEngine;

public static class Keen
{
	public static AndroidJavaClass elsaRexActivity;
	
	static Keen() {
		Debug.Log("keen init");
		ElsarexAndroidPlugin.Instance.KeenInit();
	}
	
	public static void Send(string eventName, Dictionary<string, object> param)
    {
        // A null argument gets a fresh dictionary. A non-null one is filled in place, and
        // Dictionary.Add throws if it already holds any of the keys added below.
        if (param == null)
        {
            param = new Dictionary<string, object>();
        }
        string devID = "unknown";


		devID = string.IsNullOrEmpty(PushNotifications.PlayerID)?"android_unknown":PushNotifications.PlayerID;
		
        param.Add("player_id", devID);
        // The first call on a device stores the current UTC time as the first play date, and every
        // later event reports that same value.
        string firstPlayDate = PlayerPrefsWrapper.GetString("firstplaydate", string.Empty);
        if (firstPlayDate == string.Empty)
        {
            firstPlayDate = System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
            PlayerPrefsWrapper.SetString("firstplaydate", firstPlayDate);
        }
        param.Add("first_play_time", firstPlayDate);
        string deviceType = "unknown";
        deviceType = DeviceName;
        string os_type = "another";
        // Platforms not listed here report "another".
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                os_type = "Android";
                break;
            case RuntimePlatform.IPhonePlayer:
                os_type = "iOS";
                break;
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.WindowsWebPlayer:
                os_type = "webplayer";
                break;
            default:
                break;
        }
        param.Add("client_os_type", os_type);
        // Strips the Android prefix from the system string, so on Android only the version part
        // remains.
        param.Add("client_os_version", SystemInfo.operatingSystem.Replace("Android OS ", string.Empty));
        param.Add("hard_currency_owned", GameInfo.GetTotalCoin());
        param.Add("device_type", deviceType);
        param.Add("client_build_version", MenuScreenManager.VERSION);
        param.Add("longest_run", LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0));
        // Upgrade indices are zero-based, so adding one reports an unupgraded power-up as level 1.
        param.Add("shield_level", FM2_PowerUpBase.GetPowerUp<FM2_Shield>().CurrentUpgradeIndex + 1);
        param.Add("bull_level", FM2_PowerUpBase.GetPowerUp<FM2_FastBull>().CurrentUpgradeIndex + 1);
        param.Add("magnet_level", FM2_PowerUpBase.GetPowerUp<FM2_Magnet>().CurrentUpgradeIndex + 1);
        param.Add("hermes_attack_level", FM2_PowerUpBase.GetPowerUp<FM2_Hermes>().CurrentUpgradeIndex + 1);
        param.Add("hermes_defense_level", FM2_PowerUpBase.GetPowerUp<FM2_HeroDefense>().CurrentUpgradeIndex + 1);
        param.Add("cape_level", FM2_PowerUpBase.GetPowerUp<FM2_Cloak>().CurrentUpgradeIndex + 1);
        param.Add("gliding_level", FM2_PowerUpBase.GetPowerUp<FM2_Gliding>().CurrentUpgradeIndex + 1);
        param.Add("quickstart_level", FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().CurrentUpgradeIndex + 1);
        param.Add("heart_level", FM2_PowerUpBase.GetPowerUp<FM2_BonusLife>().CurrentUpgradeIndex + 1);
        param.Add("games_played", PlayerPrefsWrapper.GetInt("games_played", 0));
        param.Add("ip_address", IPDetector.CurrentIP);
        param.Add("hard_currency_spent", GameInfo.CoinsSpent);
        param.Add("total_spent_in_real_currency", GameInfo.RealSpent);
        param.Add("real_currency_type", GameInfo.CurrencyType);
        // filter_type is sent as an explicit null value.
        param.Add("filter_type", null);

		ElsarexAndroidPlugin.Instance.KeenSend(eventName, param.toJson());
    }

    public static string DeviceName
    {
        get
        {
            // Both branches end in SystemInfo.deviceModel; on iPhone the value goes through
            // _deviceName.
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
               return SystemInfo.deviceModel;
            }
            return _deviceName();
        }
    }

    private static string _deviceName()
    {
        return SystemInfo.deviceModel;
    }
}
