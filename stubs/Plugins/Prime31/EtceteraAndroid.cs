// Stand-in for Prime31's Etcetera Android plug-in: dialogs and toasts are logged; the open alert is kept until the host answers it with StandInClickAlertButton.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	// Title, message and button labels of the alert on screen; null when none is open.
	public static string[] StandInOpenAlert;

	public static void showAlert(string title, string message, string positiveButton)
	{
		StandInOpenAlert = new string[] { title, message, positiveButton };
		Debug.Log("[EtceteraAndroid] alert \"" + title + "\": " + message + " [" + positiveButton + "]");
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		StandInOpenAlert = new string[] { title, message, positiveButton, negativeButton };
		Debug.Log("[EtceteraAndroid] alert \"" + title + "\": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
	}

	public static void showToast(string text, bool useShortDuration)
	{
		Debug.Log("[EtceteraAndroid] toast: " + text);
	}

	public static void showProgressDialog(string title, string message)
	{
		Debug.Log("[EtceteraAndroid] progress dialog \"" + title + "\": " + message);
	}

	public static void hideProgressDialog()
	{
		Debug.Log("[EtceteraAndroid] progress dialog hidden");
	}

	public static void showWebView(string url)
	{
		Debug.Log("[EtceteraAndroid] web view: " + url);
	}
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action<string, Texture2D> albumChooserSucceededEvent;
	public static event Action<string, Texture2D> photoChooserSucceededEvent;

	// The player pressed the button with this label on the open alert: closes it and raises alertButtonClickedEvent.
	public static void StandInClickAlertButton(string button)
	{
		EtceteraAndroid.StandInOpenAlert = null;
		if (alertButtonClickedEvent != null)
		{
			alertButtonClickedEvent(button);
		}
	}
}
