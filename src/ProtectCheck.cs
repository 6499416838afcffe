using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System.IO;

/// <summary>
/// 游戏盗版检测
/// 20160325
/// </summary>
public class ProtectCheck : MonoBehaviour
{
    // Signature Hash Function definition
    public delegate string CheckSignatureHashFunction();
    // Signature Code Function definition
    public delegate string CheckSignatureCodeFunction();
    // Native Code Function definition
    public delegate string CheckNativeFunction();
    //Check the game Dex code
    public delegate IEnumerator CheckGameDex();
    
    // Singleton instance
    public static ProtectCheck instance;
    // Check Signature Hash Function
    public CheckSignatureHashFunction checkSignatureHashFunction;
    // Check Signature Code Function
    public CheckSignatureCodeFunction checkSignatureCodeFunction;
    // Check Native Code Function
    public CheckNativeFunction checkNativeFunction;
    //Check the game Dex code
    public CheckGameDex checkGameDex;
    //dex md5 值
    public string dexmd5code = string.Empty;

    // Initialize
    void Awake()
    {   
        // Initialize singleton instance
        if (instance == null)
        {
            // Only the first instance becomes the singleton; a later copy still wires its own
            // delegates but callers reach it only through instance.
            instance = this;
        }

        // Initialize Check Signature Hash Function
        checkSignatureHashFunction = new CheckSignatureHashFunction(CheckSignatureHash);
        // Initialize Check Signature Code Function
        checkSignatureCodeFunction = new CheckSignatureCodeFunction(CheckSignatureCode);
        // Initialize Check Native Code Function
        checkNativeFunction = new CheckNativeFunction(CheckNative);

        // Wrapped in a delegate so callers must run it with StartCoroutine and wait for it before
        // reading dexmd5code.
        checkGameDex = new CheckGameDex(CheckDexFile);
    }

    #region Dex MD5
    /// <summary>
    /// Reads classes.dex out of the installed package through a jar URL, then stores its hex MD5 in
    /// dexmd5code instead of returning it.
    /// </summary>
    IEnumerator CheckDexFile()
    {
        string urlScheme = "jar:file://"; 
        //apk路径
        string apkPath = Application.dataPath; 
        string separator = "!/";
        string entry = "classes.dex";
        string url = urlScheme + apkPath + separator + entry;

        WWW www = new WWW(url);
        yield return www;
        
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] hash = md5.ComputeHash(www.bytes);
        
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // "x2" gives two lowercase hex digits per byte, so a 16-byte MD5 becomes 32
            // characters.
            sb.Append(hash[i].ToString("x2"));
        }
        
        dexmd5code = sb.ToString();
    }
    #endregion
    
    #region Native Code
    /// <summary>
    /// Check Native Code
    /// Unity 5.1.3版本
    /// </summary>
    /// <returns>The native code.</returns>
    string CheckNative()
    {
        //unityClassPlayer UnityPlayer
        AndroidJavaClass unityClassplayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        //curActivity UnityPlayerNativeActivity
        AndroidJavaObject curActivity = unityClassplayer.GetStatic<AndroidJavaObject> ("currentActivity"); 

        // Get App Info: ApplicationInfo
        AndroidJavaObject appInfo = curActivity.Call<AndroidJavaObject>("getApplicationInfo"); 
        //nativeLibraryDir data/app-libs/org.cocos2dx.hellojavascript-1/lib/arm
        string nativeDir = appInfo.Get<string>("nativeLibraryDir"); 
        // Get path libunity.so
        string fpath = System.IO.Path.Combine(nativeDir, "libunity.so");

        // Open File
        FileStream fs = new FileStream(fpath, FileMode.Open, FileAccess.Read);
        // Calculate Hash vlaule of libunity.so
        SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
        // The hash covers the whole file. Any change to libunity.so changes the result.
        byte[] bytes = sha1.ComputeHash(fs);
        // Close File
        fs.Close();
        
        // Despite the builder's name, this is SHA1 output: 20 bytes give 40 lowercase hex
        // characters, the form of ProtectSettings.nativeCode.
        StringBuilder md5Builder = new StringBuilder();
        for (int i = 0; i < bytes.Length; i++)
        {
            // Get file hash value
            md5Builder.Append(bytes[i].ToString("x2"));
        }
        
        // Return the value of sha1
        return md5Builder.ToString();
    }
    #endregion
    
    #region Signature Code
    /// <summary>
    /// Check Signature Code
    /// Unity 5.1.3版本
    /// </summary>
    /// <returns>The signature code.</returns>
    string CheckSignatureCode()
    {
        // Get AndroidJavaClass
        AndroidJavaClass unityClassplayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        //currentActivity UnityPlayerNativeActivity
        AndroidJavaObject currentActivity = unityClassplayer.GetStatic<AndroidJavaObject> ("currentActivity"); 
        // Get PackageManager Instance
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager"); 
        // Get PackageNamr
        string packageName = currentActivity.Call<string>("getPackageName");
        // Signature
        int GET_SIGNATURES = 0x00000040;
        // Get PackageInfo
        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_SIGNATURES); 
        
        // Get signature array
        AndroidJavaObject[] signature = packageInfo.Get<AndroidJavaObject[]>("signatures");
        // Stays empty when the package reports no signatures, and the caller treats empty as a
        // failed check.
        string signatureCode = string.Empty;
        Debug.Log(signatureCode.Length);
        // Each pass overwrites the previous value, so only the last signature in the array is
        // returned.
        for (int i = 0; i < signature.Length; i++) 
        {
            // Get signature code
            signatureCode = signature[i].Call<string>("toCharsString");
        }
        
        // Return Signature Code
        return signatureCode;
    }
    #endregion

    #region Signature Hash
    /// <summary>
    /// Check Signature Hash
    /// Unity 5.1.3
    /// </summary>
    /// <returns>The signature hash.</returns>
    string CheckSignatureHash()
    {
        // Get AndroidJavaClass
        AndroidJavaClass unityClassplayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // Reads the same package signatures as CheckSignatureCode but returns their Java hashCode
        // instead of the full text.
        AndroidJavaObject currentActivity = unityClassplayer.GetStatic<AndroidJavaObject> ("currentActivity"); 
        // Get PackageManager Instance
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        // Get PackageName
        string packageName = currentActivity.Call<string>("getPackageName");
        // Signature
        int GET_SIGNATURES = 0x00000040;
        // Get PackageInfo
        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_SIGNATURES); 
        // Get Signature array
        AndroidJavaObject[] signature = packageInfo.Get<AndroidJavaObject[]>("signatures");
        // Empty if no signatures are present, which the caller reports as piracy.
        string signatureHash = string.Empty;
        for (int i = 0; i < signature.Length; i++) 
        {
            // Get signature hashCode
            signatureHash = signature[i].Call<int>("hashCode").ToString("X");
        }
        // Return signature hashcode
        return signatureHash;
    }
    #endregion
}
