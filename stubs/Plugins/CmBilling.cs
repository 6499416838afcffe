// Stand-in for China Mobile's game billing plug-in: billing answers "index|2" (failed, unpaid) next frame by SendMessage to the named object; more games and exit are logged.
using UnityEngine;

public class CmBillingAndroid
{
	// Result codes of the billing SDK, as the callers read them: 1 paid, 2 failed, 3 cancelled.
	public const string BillingFailed = "2";
	public static readonly CmBillingAndroid Instance = new CmBillingAndroid();

	public void DoBilling(bool useSms, bool isRepeated, string billingIndex, string cpParam, string gameObjectName, string callbackMethod)
	{
		Record("DoBilling(" + billingIndex + ") -> " + gameObjectName + "." + callbackMethod);
		string result = billingIndex + "|" + BillingFailed;
		PluginAnswers.Post(delegate
		{
			GameObject receiver = GameObject.Find(gameObjectName);
			if (receiver != null)
			{
				receiver.SendMessage(callbackMethod, result);
			}
			else
			{
				Debug.Log("[CmBilling] no object named " + gameObjectName + " for the billing result");
			}
		});
	}

	public void ShowMoreGames()
	{
		Record("ShowMoreGames()");
	}

	public void ExitWithUI()
	{
		Record("ExitWithUI()");
	}

	private static void Record(string call)
	{
		Debug.Log("[CmBilling] " + call);
	}
}
