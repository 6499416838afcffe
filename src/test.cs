/*
 * Runs the ProtectCheck checks once at start. If any result is empty or fails to match the
 * ProtectSettings values, it shows the label and a toast and quits after three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;

public class test : MonoBehaviour
{
    string nativeCode;

    string signatureCode;

    string signatureHash;

    string dexmd5;

    public GameObject LabelOfPri;

    bool isPiracy = false;

    IEnumerator Start()
    {
        nativeCode = ProtectCheck.instance.checkNativeFunction();
        signatureCode = ProtectCheck.instance.checkSignatureCodeFunction();
        signatureHash = ProtectCheck.instance.checkSignatureHashFunction();
        // Waiting for the coroutine ensures dexmd5code holds the hash when it is read; the value
        // is only logged.
        yield return StartCoroutine(ProtectCheck.instance.checkGameDex());
        dexmd5 = ProtectCheck.instance.dexmd5code;
        Debug.Log("dexmd5:"+dexmd5);
        // Check Piracy
        if (nativeCode == string.Empty || signatureCode == string.Empty ||
            signatureHash == string.Empty)
        {
            // An empty result from any of the three checks counts as piracy without being compared
            // to the expected values.
            isPiracy = true;
            DaobanShow();
        }
        else if (string.Compare(nativeCode, ProtectSettings.nativeCode) == 0 &&
            signatureCode.Contains(ProtectSettings.signatureCode) &&
            string.Compare(signatureHash, ProtectSettings.signatureHash) == 0)
        {
            // The signature code only needs to contain the expected value, while the native hash
            // and signature hash must match exactly.
            isPiracy = false;
        }
        else if (string.Compare(nativeCode, ProtectSettings.nativeCode) != 0 ||
                 string.Compare(signatureCode, ProtectSettings.signatureCode) != 0 ||
                 string.Compare(signatureHash, ProtectSettings.signatureHash) != 0)
        {
            isPiracy = true;
            DaobanShow();
        }
    }

    public void DaobanShow()
    {
        LabelOfPri.active = true;
        EtceteraAndroid.showToast("您可能是盗版用户的受害者，请支持正版游戏。", true);
        // Quit is invoked by name three seconds after the notice appears.
        Invoke("Quit", 3);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
