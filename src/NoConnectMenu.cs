/*
 * Shows and dismisses the no-network dialogs, one variant each for first launch, the shop,
 * starting a run and ending a run, and sends each dialog button to a retry or close path. Each
 * show method sets the shared title and body labels, rebuilds which sub-panel is active, enables
 * the NGUI camera and sets MainmenuMethods.instance.SDKIsOn. The start and end variants also pause
 * the game with Time.timeScale = 0. CloseConnect undoes all of this. The end-of-run path relies on
 * SetEndWord storing the run results first, because ConnectEnd and CloseEndConnect read the stored
 * values and the LoseCoin label afterwards.
 */
using UnityEngine;

public class NoConnectMenu : MonoBehaviour {

	public static NoConnectMenu instance = null;

	public GameObject NoConnectObject;
	public UILabel ConnectTittle;
	public UILabel ConnectWord;

	public UILabel LoseMeter;
	public UILabel LoseCoin;

	public GameObject NoFirstConnect;
	public GameObject NoShopConnect;
	public GameObject NoStartConnect;
	public GameObject NoEndConnect;

	public GameObject NoConnectPanel;

	public GameObject BackGround;

	public MainMenuMKButton NowMKBTN;

	public LevelControl YMLevelControl;
	public static int MessageCount;

	public bool noStart;

	/// <summary>
	/// Only the first component to wake becomes the singleton and hides its whole hierarchy; later
	/// copies stay active but are never assigned to instance.
	/// </summary>
	public void Awake(){
		if(instance == null){
			instance = this;
			NoConnectObject=this.gameObject;
			NoConnectObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Both steps are null-guarded so the dialog works in scenes without a LevelControl or a menu
	/// button; the button is shown in every scene except "DefaultScene". Every show method passes
	/// false.
	/// </summary>
	public void SetButtonNoConnect(bool HasInternet){
		if(YMLevelControl!=null){
			YMLevelControl.RefreshInternet(HasInternet);
		}
		if(NowMKBTN!=null){
			if(Application.loadedLevelName!="DefaultScene"){
				NowMKBTN.Show();
			}
		}
	}
	
	public void showNoFirstConnect(){
		MainmenuMethods.instance.NGUICam.enabled=true;
		ConnectTittle.text="您当前无网络连接，是否尝试连接？";
		ConnectWord.text="联网游戏可以累积金币和成绩哦！";
		SetButtonNoConnect(false);
		// Deactivating the whole tree first hides any sub-panel left on by an earlier dialog, so
		// only the one re-enabled at the end of the method is visible.
		NoConnectObject.SetActiveRecursively(false);
		BackGround.SetActiveRecursively(true);
		
		NoConnectPanel.gameObject.active=true;
		// The root is activated without recursion, so only the objects switched on explicitly here
		// appear.
		NoConnectObject.active=true;
		MainmenuMethods.instance.SDKIsOn=true;
		NoFirstConnect.SetActiveRecursively(true);
	}
	
	public void showNoShopConnect(){
		MainmenuMethods.instance.NGUICam.enabled=true;
		ConnectTittle.text="您当前无网络连接，是否尝试连接？";
		ConnectWord.text="嘻嘻，购买必须先联网喔~";
		SetButtonNoConnect(false);
		
		NoConnectObject.SetActiveRecursively(false);
		BackGround.SetActiveRecursively(true);
		
		NoConnectPanel.gameObject.active=true;
		NoConnectObject.active=true;
		MainmenuMethods.instance.SDKIsOn=true;
		NoShopConnect.SetActiveRecursively(true);
	}
	
	public void showNoStartConnect(){
		// Pauses gameplay while the dialog is up; CloseConnect restores the time scale to 1.
		Time.timeScale=0;
		MainmenuMethods.instance.NGUICam.enabled=true;
		ConnectTittle.text="您当前无网络连接，是否需要重试？";
		ConnectWord.text="练习模式不能积累金币和成绩……";
		SetButtonNoConnect(false);
		
		NoConnectObject.SetActiveRecursively(false);
		BackGround.SetActiveRecursively(true);
		
		NoConnectPanel.gameObject.active=true;
		NoConnectObject.active=true;
		MainmenuMethods.instance.SDKIsOn=true;
		NoStartConnect.SetActiveRecursively(true);
	}
	
	public void showNoEndConnect(){
		Time.timeScale=0;
		MainmenuMethods.instance.NGUICam.enabled=true;
		ConnectTittle.text="您当前无网络连接，是否需要重试？";
		ConnectWord.text="";
		SetButtonNoConnect(false);
		
		NoConnectObject.SetActiveRecursively(false);
		BackGround.SetActiveRecursively(true);
		
		NoConnectPanel.gameObject.active=true;
		NoConnectObject.active=true;
		MainmenuMethods.instance.SDKIsOn=true;
		NoEndConnect.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Common teardown called by every button handler: it unpauses, turns off the NGUI camera,
	/// clears SDKIsOn and hides the whole dialog tree.
	/// </summary>
	public void CloseConnect(){
		Time.timeScale=1;
		MainmenuMethods.instance.NGUICam.enabled=false;
		MainmenuMethods.instance.SDKIsOn=false;
		NoConnectObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Both branches make the same GetBasicInfo call. A player without the "HavePlayed" key goes
	/// through the first-load activation, and any other player logs in with a stored token.
	/// </summary>
	public void ConnectAgain(){
		CloseConnect();
		if(!PlayerPrefsWrapper.HasKey("HavePlayed")){
			Connect.instance.GetBasicInfo("2","1");
			Connect.instance.FirstLoadSetUserActive();
		}else{
			Connect.instance.GetBasicInfo("2","1");
			Connect.instance.LoginWihtToken();
		}
	}
	
	/// <summary>
	/// Retrying at run start leaves practice mode and clears noStart before asking the server to
	/// start the game.
	/// </summary>
	public void ConnectStart(){
		CloseConnect();
		LevelControl.isParctice=false;
		instance.noStart=false;
		Connect.instance.StartGame ();
	}

	public void CloseConnectStartConnected(){
		CloseConnect();
		MainmenuMethods.instance.NGUICam.enabled=false;
		MainmenuMethods.instance.SDKIsOn=false;
		Time.timeScale=1;
		NoStartConnect.SetActiveRecursively(false);
	}
	
	public void ConnectEnd(){
		CloseConnect();
		// Forwards the nineteen values captured by SetEndWord in the same order; if SetEndWord has
		// not run, they are all null.
		Connect.instance.EndGame(thisuseCoins,thisscore,thisgetCoins,thissheepDis,thisoxDis,thistaskCoins,thiscomboCoins,thisattCoins,thisbigCoins,thissmallCoins,thismaxCombo,thispeopleMaxCombo,thissheepMaxCombo,thisjumpTimes,thiscloakNumber,thisattTimes,thisflyTime,thiscloakTime,thisnoCloakTime);
	}

	public void CloseEndAndCloseWindow(){
		CloseConnect();
		MainmenuMethods.instance.NGUICam.enabled=false;
		MainmenuMethods.instance.SDKIsOn=false;
		Time.timeScale=1;
		NoEndConnect.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Discarding the unsent run takes its coins back out of the total. For example, with TotalCoin
	/// 500 and LoseCoin "120" the total becomes 380, and it is then saved and pushed to the market
	/// display.
	/// </summary>
	public void CloseEndConnect(){
		CloseConnect();
		MainmenuMethods.instance.NGUICam.enabled=false;
		
		MainmenuMethods.instance.SDKIsOn=false;
		Time.timeScale=1;
		NoEndConnect.SetActiveRecursively(false);
		
		// int.Parse throws if the label is not a whole number, so SetEndWord must have filled
		// LoseCoin with a numeric getCoins first.
		GameInfo.TotalCoin = GameInfo.TotalCoin-int.Parse(NoConnectMenu.instance.LoseCoin.text);
		GameInfo.GetInstance().SaveCoinsStats();
		MarketPlace.Instance.SetCoin(GameInfo.GetTotalCoin(),true,false,0.0f);
		// The key expression evaluates to "0/0", and the previous record is written under it.
		PlayerPrefsWrapper.SetInt(""+0+"/"+0+"",GameInfo.GetInstance().OldRecord);
	}

	/// <summary>
	/// Puts the game into practice mode through CloseConnectStart before loading the level select
	/// scene.
	/// </summary>
	public void GoBackToSelect(){
		CloseConnect();
		CloseConnectStart();
		Application.LoadLevel("LevelSelectScene");
	}

	/// <summary>
	/// Declining the retry at run start keeps playing offline: practice mode is set and noStart
	/// records that the server start was skipped.
	/// </summary>
	public void CloseConnectStart(){
		LevelControl.isParctice=true;
		MainmenuMethods.instance.NGUICam.enabled=false;
		MainmenuMethods.instance.SDKIsOn=false;
		noStart=true;
		Time.timeScale=1;
		NoStartConnect.SetActiveRecursively(false);
		CloseConnect();
	}

	/// <summary>
	/// Called when a finished run cannot be reported. It keeps every result field for a later
	/// ConnectEnd and shows the end dialog with the distance (score plus " m") and the coins that
	/// would be lost.
	/// </summary>
	public void SetEndWord(string useCoins,string score,string getCoins,string sheepDis,string oxDis,string taskCoins,string comboCoins,string attCoins,string bigCoins,string smallCoins,string maxCombo,string peopleMaxCombo,string sheepMaxCombo,string jumpTimes,string cloakNumber,string attTimes,string flyTime,string cloakTime,string noCloakTime){
		thisuseCoins=useCoins;
		thisscore=score;
		thisgetCoins=getCoins;
		thissheepDis=sheepDis;
		thisoxDis=oxDis;
		thistaskCoins=taskCoins;
		thiscomboCoins=comboCoins;
		thisattCoins=attCoins;
		thisbigCoins=bigCoins;
		thissmallCoins=smallCoins;
		thismaxCombo=maxCombo;
		thispeopleMaxCombo=peopleMaxCombo;
		thissheepMaxCombo=sheepMaxCombo;
		thisjumpTimes=jumpTimes;
		thiscloakNumber=cloakNumber;
		thisattTimes=attTimes;
		thisflyTime=flyTime;
		thiscloakTime=cloakTime;
		thisnoCloakTime=noCloakTime;

		showNoEndConnect();
		LoseMeter.text=thisscore+" m";
		LoseCoin.text=getCoins;
		showNoEndConnect();
	}

	#region
	/// <summary>
	/// Run results held between SetEndWord and ConnectEnd; they are overwritten by each new
	/// SetEndWord call.
	/// </summary>
	private string thisuseCoins;
	private string thisscore;
	private string thisgetCoins;
	private string thissheepDis;
	private string thisoxDis;
	private string thistaskCoins;
	private string thiscomboCoins;
	private string thisattCoins;
	private string thisbigCoins;
	private string thissmallCoins;
	private string thismaxCombo;
	private string thispeopleMaxCombo;
	private string thissheepMaxCombo;
	private string thisjumpTimes;
	private string thiscloakNumber;
	private string thisattTimes;
	private string thisflyTime;
	private string thiscloakTime;
	private string thisnoCloakTime;
	#endregion
}
