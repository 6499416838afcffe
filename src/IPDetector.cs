/*
 * Remembers the IP address that the game server reports for this device. On success, LoadIP keeps
 * the fetched text both in memory and in preferences. CurrentIP prefers the in-memory value, then
 * the last stored one, then "unknown".
 */
using System.Collections;
using UnityEngine;

public class IPDetector
{
    private const string UNKNOWN_IP = "unknown";
    private const string IP_NAME = "IPLast";
    private static string curIp = UNKNOWN_IP;

    public static string CurrentIP
    {
        get
        {
            return curIp != UNKNOWN_IP ? curIp : PlayerPrefsWrapper.GetString(IP_NAME, UNKNOWN_IP);
        }
    }

    public static void CheckIP()
    {
    }

    private static IEnumerator LoadIP()
    {
        WWW ip = new WWW("http://" + ServerAddress.Host + "/?getIp");
        yield return ip;

        if (string.IsNullOrEmpty(ip.error))
        {
            curIp = ip.text;
            PlayerPrefsWrapper.SetString(IP_NAME, curIp);
        }
        else
        {
            // On failure, the previous in-memory and stored values stay in place.
            Debug.Log("IP detect error = " + ip.error);
        }
    }
}
