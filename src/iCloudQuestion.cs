/*
 * A dialog that lets the player choose between the cloud save and the device save. ShowDateDialog
 * fills two text columns, one from the passed cloud values and one from the device's current game
 * data. It then calls Show, which enables the dialog and its four buttons and closes the
 * leaderboard, the cloud menu, Info and an open market screen. The choice buttons close it again
 * through Instance. Awake lays everything out relative to the first camera and ends by hiding it.
 */
using System;
using UnityEngine;

public class iCloudQuestion : MonoBehaviour
{
	private const float BUTTONS_IN_SCREEN = 10f;
	
	[SerializeField]
	private iCloudDeviceButton deviceButton;
	[SerializeField]
	private iCloudiCloudButton icloudButton;
	[SerializeField]
    private iCloudOffButton offerButton;
    [SerializeField]
    private LBButtonPlate plateButton;
	[SerializeField]
	private exSpriteFont headText;
	[SerializeField]
	private exSpriteFont iCloudText;
	[SerializeField]
	private exSpriteFont deviceText;
	private exSprite sprite;
	private Camera cam;
	
	private int deviceCoins;
	private int deviceMeters;
	
	public static iCloudQuestion Instance { get; private set; }
	
	public bool Showed
	{
		get { return sprite.enabled; }
	}
	
	private void Show()
	{
		foreach (exPlane plane in  GetComponentsInChildren<exPlane>())
		{
			plane.enabled = true;
		}
		deviceButton.Show();
		icloudButton.Show();
		offerButton.Show();
		plateButton.Show();
		
		if (LeaderboardManager.Instance != null)
		{
			LeaderboardManager.Instance.Hide();
		}
		
		if (iCloudMenu.Instance != null)
		{
			iCloudMenu.Instance.Hide();
		}
		if (Info.Instance != null)
		{
			Info.Instance.Hide();
		}
		MarketUI_Opening _marketui = FindObjectOfType(typeof(MarketUI_Opening)) as MarketUI_Opening;
		if(_marketui != null)
		{
			if(_marketui.IsOpened())
			{
				_marketui.Close();
			}
		}
	}
	
	public void Hide()
	{
		foreach (exPlane plane in  GetComponentsInChildren<exPlane>())
		{
			plane.enabled = false;
		}
		deviceButton.Hide();
		icloudButton.Hide();
		offerButton.Hide();
		plateButton.Hide();
	}
	
	public void ShowDateDialog(DateTime iCloudDate, DateTime deviceDate, int coins, float meters, string powerUps, string helmets, string deviceName)
	{
		Debug.Log("Show Diff dialog");
		
		iCloudText.text = "Cloud:" 
			+ Environment.NewLine 
			+ deviceName
			+ Environment.NewLine
			+ "日期: " + iCloudDate.ToShortDateString()
			+ Environment.NewLine
			+ "时间: " + iCloudDate.ToShortTimeString() + " UTC"
			+ Environment.NewLine
			+ "金币: " + coins
			+ Environment.NewLine
			+ "特殊道具: " + CountPowerUps(powerUps) + "/39"
			+ Environment.NewLine
			+ "Helmets已获得: " + CountHelmets(helmets) + ""
			+ Environment.NewLine
            + "最高分: " + meters + "m";
		iCloudText.ForceUpdateMesh((iCloudText.GetComponent<MeshFilter>().sharedMesh));
		
		string deviceid = SystemInfo.deviceName;
		deviceid = SystemInfo.deviceModel;
		// The device column shows SystemInfo.deviceModel, because deviceid is reassigned. Its
		// figures are read live from the coin, upgrade, outfit and survival-progress data.
		deviceText.text = "Device:" 
			+ Environment.NewLine 
			+ deviceid
			+ Environment.NewLine
			+ "日期: " + deviceDate.ToShortDateString()
			+ Environment.NewLine
			+ "时间: " + deviceDate.ToShortTimeString() + " UTC"
			+ Environment.NewLine
			+ "金币: " + GameInfo.GetTotalCoin()
			+ Environment.NewLine
			+ "特殊道具: " + CountPowerUps(FM2_iCloudUpgrades.Instance.SaveTo_iCloud()) + "/39"
			+ Environment.NewLine
			+ "Helmets已获得: " + CountHelmets(OutfitManager.BuildiCloudString()) + ""
			+ Environment.NewLine
            + "最高分: " + LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0) + "m";
		deviceText.ForceUpdateMesh((deviceText.GetComponent<MeshFilter>().sharedMesh));
		
		Show();
	}
	
	/// <summary>
	/// Finds the token "_outfit/inventory/count" in the '#'-separated string and returns the number
	/// after it minus one, so "x#_outfit/inventory/count#4#y" gives 3. Without that token it
	/// returns 0, since a failed TryParse also resets count to 0.
	/// </summary>
	private static int CountHelmets(string helmets)
	{
		string[] numbers = helmets.Split(new char[] { '#' });
		int count = 0;
		for(int i = 0; i < numbers.Length - 1; i++)
		{
			
			if (numbers[i] == "_outfit/inventory/count" && int.TryParse(numbers[i + 1], out count))
			{
				return count - 1;
			}
		}
		return count;
	}
	
	/// <summary>
	/// Sums the '|'-separated fields from the third onward, but only fields closed by a bar, and
	/// the last character is never read. For "a|b|3|4|" the loop stops before the final bar, so
	/// only 3 is added; fields that are not numbers add nothing.
	/// </summary>
	private static int CountPowerUps(string powerUps)
	{
		int count = 0;
		string number = string.Empty;
		int barCount = 0;
		for (int i = 0; i < powerUps.Length - 1; i++)
		{
			if (powerUps[i] == '|')
			{
				barCount++;
				if (barCount > 2)
				{
					int counts = 0;
					if (int.TryParse(number, out counts))
					{
						count += counts;
					}
				}
				number = string.Empty;
			}
			else
			{
				number += powerUps[i].ToString();
			}
		}
		
		return count;
	}
	
	private void Awake()
	{
		Instance = this;
		sprite = GetComponent<exSprite>();
		cam = Camera.allCameras[0];
		
		// Places the dialog at 27.5% across and half way up the viewport, 5 units in front of the
		// camera.
		transform.position = cam.ViewportToWorldPoint(new Vector3(0.275f, 0.5f, 5f));
		// scrHeight is twice the world y of the viewport's top edge, and scrWidth is the world
		// width of 55% of the viewport; the offsets below are fractions of these.
		float scrHeight = cam.ViewportToWorldPoint(new Vector3(0f, 1f, 0f)).y * 2;
		float scrWidth = cam.ViewportToWorldPoint(new Vector3(0.55f, 0f, 0f)).x - cam.ViewportToWorldPoint(new Vector3(0f, 0f, 0f)).x;
		
		
		// The background is scaled to three visible widths wide and one visible width high.
		sprite.scale = new Vector2(
            ((cam.orthographicSize * 2) * cam.aspect * 3) / sprite.width,
            ((cam.orthographicSize * 2) * cam.aspect) / sprite.height);
		
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		
		// Makes a button sprite one tenth of the view height: with orthographicSize 5 and
		// SpriteHeigth 2, 10 / (10 × 2) gives 0.5, and the buttons use 0.8 of that.
		float buttonScale = ((cam.orthographicSize * 2) / (BUTTONS_IN_SCREEN * deviceButton.SpriteHeigth));
		
		headText.scale = new Vector2(buttonScale, buttonScale) * 0.5f;
		deviceText.scale = new Vector2(buttonScale, buttonScale) * 0.3f;
		iCloudText.scale = new Vector2(buttonScale, buttonScale) * 0.3f;
		
		headText.transform.localPosition = new Vector3(0f, scrHeight * 0.3f, -2f);
		deviceText.transform.localPosition = new Vector3(scrWidth * -0.47f, scrHeight * -0.015f, -2f);
		iCloudText.transform.localPosition = new Vector3(scrWidth * 0.03f, scrHeight * -0.015f, -2f);
		
		deviceButton.transform.localPosition = new Vector3(scrWidth * -0.25f, scrHeight * -0.25f, -2f);
		icloudButton.transform.localPosition = new Vector3(scrWidth * 0.25f, scrHeight * -0.25f, -2f);
        offerButton.transform.localPosition = new Vector3(0f, scrHeight * -0.4f, -2f);
		
		deviceButton.SetScale(buttonScale * 0.8f);
		icloudButton.SetScale(buttonScale * 0.8f);
        offerButton.SetScale(buttonScale * 0.8f);
		
		// Rebuilds the meshes of every child sprite and font after the scale changes above.
		foreach (exSprite sprite in GetComponentsInChildren<exSprite>())
		{
			sprite.ForceUpdateMesh(sprite.transform.GetComponent<MeshFilter>().sharedMesh);
		}
		foreach (exSpriteFont sprite in GetComponentsInChildren<exSpriteFont>())
		{
			sprite.ForceUpdateMesh(sprite.transform.GetComponent<MeshFilter>().sharedMesh);
		}
		// The dialog starts hidden until ShowDateDialog is called.
		Hide();
	}
}
