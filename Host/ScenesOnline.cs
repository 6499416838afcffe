// The online account part of "MainMenu": the Connect object and under it the NGUI account menu (tabs, user, password, friend,
// ranking and message panels), the second-level panels, the other player's card and the no-connection overlay.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Makes a UILabel with the given text (empty if none is passed) and places it on a new object
	/// called name under parent. It returns the label itself, so callers can store it in a panel
	/// field or hang children under its gameObject.
	/// </summary>
	static UILabel OnlineLabel(string name, Transform parent, string text = "")
	{
		UILabel l = new UILabel { text = text };
		Obj(name, parent, l);
		return l;
	}

	/// <summary>
	/// The label is created first because the UIInput is built with it already assigned. Only
	/// afterwards is the label placed on a child called name + "Label" under the input's own
	/// object. Callers reach that object through input.gameObject.
	/// </summary>
	static UIInput OnlineInput(string name, Transform parent)
	{
		UILabel l = new UILabel();
		UIInput input = new UIInput { label = l };
		GameObject go = Obj(name, parent, input);
		Obj(name + "Label", go.transform, l);
		return input;
	}

	/// <summary>
	/// Pairs a UIButtonMessage with a BoxCollider so NGUI has something to hit, and sends function
	/// to target's GameObject. Since target is any Component, passing a Transform (as the sign list
	/// and the no-connection overlay do) sends the message to that Transform's object. target is
	/// read at once, so it must not be null.
	/// </summary>
	static GameObject OnlineButton(string name, Transform parent, Component target, string function)
	{
		return Obj(name, parent, new UIButtonMessage { target = target.gameObject, functionName = function }, new BoxCollider());
	}

	/// <summary>
	/// Adds a 0.3-second fade from alpha 0 to 1 to go. The tween is returned so the tween holders
	/// can store it in their arrays.
	/// </summary>
	static TweenAlpha OnlineFade(GameObject go)
	{
		return StandIn.Add(go, new TweenAlpha { from = 0f, to = 1f, duration = 0.3f });
	}

	/// <summary>
	/// Inside the delegate, the row's PlayerRank receives its three labels, face texture, add
	/// button and sprite before any of them is placed on an object. Each one then goes onto its own
	/// named child. The row's own click sends OpenUserInfo and the add-friend child sends
	/// OpenAddFriend, and neither message sets a target.
	/// </summary>
	static GameObject RankRowPrefab()
	{
		return StandIn.Asset(() =>
		{
			UILabel meters = new UILabel(), name = new UILabel(), num = new UILabel();
			UITexture face = new UITexture();
			UIButton add = new UIButton();
			UISprite fake = new UISprite();
			PlayerRank row = new PlayerRank { Meters = meters, Name = name, Num = num, Face = face, AddFriend = add, FakeFace = fake };
			GameObject go = Obj("RankRow", null, row, new UIButtonMessage { functionName = "OpenUserInfo" }, new BoxCollider());
			Obj("Meters", go.transform, meters);
			Obj("Name", go.transform, name);
			Obj("Num", go.transform, num);
			Obj("Face", go.transform, face);
			Obj("FakeFace", go.transform, fake);
			Obj("AddFriendButton", go.transform, add, new UIButtonMessage { functionName = "OpenAddFriend" }, new BoxCollider());
			return go;
		});
	}

	// Type 1 friend request (button: accept), 2 notice and 3 award (button: open).
	static GameObject MessagePrefab(string name, string buttonFunction)
	{
		// All three message types come from this one builder, and all carry an AwardMsg component.
		// Only the root's name and the button's function differ: AwardMsg and CommonMsg send
		// OpenMsg, FriendMsg sends AcceptFriend. The button targets the message's own root object.
		return StandIn.Asset(() =>
		{
			UILabel title = new UILabel(), info = new UILabel(), btnLabel = new UILabel();
			UIToggle toggle = new UIToggle();
			UITexture face = new UITexture();
			AwardMsg msg = new AwardMsg { TitleLabel = title, InfoLabel = info, BtnLabel = btnLabel, ToggleBtn = toggle, FaceTexture = face };
			GameObject go = Obj(name, null, msg);
			Obj("Title", go.transform, title);
			Obj("Info", go.transform, info);
			Obj("Face", go.transform, face);
			// The UIToggle, the message and one collider all sit on the same button object, and
			// the button's label becomes its child.
			GameObject btn = Obj("Button", go.transform, toggle, new UIButtonMessage { target = go, functionName = buttonFunction }, new BoxCollider());
			Obj("ButtonLabel", btn.transform, btnLabel);
			return go;
		});
	}

	// The list of signs: a button a sign (ConstellationList.Conste1 to Conste12) with its name, and a close button.
	static GameObject ConstellationListPrefab()
	{
		return StandIn.Asset(() =>
		{
			GameObject go = Obj("ConstellationList", null, new ConstellationList());
			string[] signs = { "白羊座", "金牛座", "双子座", "巨蟹座", "狮子座", "处女座", "天秤座", "天蝎座", "射手座", "摩羯座", "水瓶座", "双鱼座" };
			// Button i is named Conste(i + 1) and sends that same name to the list root, with its
			// label as a child. For i = 0 that is Conste1, labelled with the first entry of signs,
			// and so on up to Conste12.
			for (int i = 0; i < signs.Length; i++)
				OnlineLabel("ConsteLabel" + (i + 1), OnlineButton("Conste" + (i + 1), go.transform, go.transform, "Conste" + (i + 1)).transform, signs[i]);
			// Close also goes to the list root, where the ConstellationList component sits.
			OnlineButton("ConstellationClose", go.transform, go.transform, "Close");
			return go;
		});
	}

	/// <summary>
	/// Builds a card of a face texture and nine labels, each on a child named Other* under the
	/// card's object. It is called twice, once for the second menu and once for the in-game card,
	/// so both copies have children with the same names under different parents.
	/// </summary>
	static OtherUserAccount OtherUserCard(string name, Transform parent)
	{
		OtherUserAccount card = new OtherUserAccount();
		GameObject go = Obj(name, parent, card);
		card.Face = new UITexture();
		Obj("Face", go.transform, card.Face);
		card.Name = OnlineLabel("OtherName", go.transform);
		card.Sex = OnlineLabel("OtherSex", go.transform);
		card.Age = OnlineLabel("OtherAge", go.transform);
		card.Constellation = OnlineLabel("OtherConstellation", go.transform);
		card.Sign = OnlineLabel("OtherSign", go.transform);
		card.GameName = OnlineLabel("OtherGameName", go.transform);
		card.BestScore = OnlineLabel("OtherBestScore", go.transform);
		card.WorldRank = OnlineLabel("OtherWorldRank", go.transform);
		card.FriendRank = OnlineLabel("OtherFriendRank", go.transform);
		return card;
	}

	// Everything hangs under the Connect object, which keeps itself across scene loads (the run scene's Connect calls
	// reach NoConnectMenu and MainmenuMethods); a later MainMenu's copy destroys itself.
	static partial void MainMenuAccount(Transform sceneUI)
	{
		Resources.Register("AutoFace", Blank("AutoFace"));
		Connect connect = new Connect();
		// The account menu is NGUI's, on its own layer and camera (on while the game shows the menu).
		GameObject root = Obj("Connect", null);
		root.layer = LayerMask.NameToLayer("NGUI");
		StandIn.Add(root, connect);
		Transform ui = root.transform;
		// Depth 2 draws this camera after any camera of lower depth, which puts the menu on top of
		// the scene.
		Camera nguiCam = new Camera { orthographic = true, orthographicSize = 1f, cullingMask = 1 << root.layer, depth = 2f, enabled = false };
		Obj("NGUI Camera", ui, nguiCam);

		MainmenuMethods methods = new MainmenuMethods { NGUICam = nguiCam };
		AllTweens tweens = new AllTweens { NGUICam = nguiCam };
		GameObject menu = Obj("TweensAndMethods", ui, new UIPanel(), methods, tweens);
		Transform m = menu.transform;
		methods.MainMenu = menu;
		methods.TweenMethods = tweens;
		tweens.MainMenuPanel = menu.GetComponent<UIPanel>();
		// This fade starts disabled so the menu does not fade in on creation. Unlike the
		// OnlineFade tweens, it is given no duration here.
		tweens.MainMenuAlpha = StandIn.Add(menu, new TweenAlpha { from = 0f, to = 1f, enabled = false });

		// The tabs: ranking, messages, pay, user info, account.
		string[] tabs = { "TabRanking", "TabMessages", "TabPay", "TabUserInfo", "TabAccount" };
		// toggles lines up with tabs by index: TabAccount sends Toggle0 and the other four send
		// Toggle1 to Toggle4. All five messages go to the menu object, where the methods and
		// tweens live.
		string[] toggles = { "Toggle1", "Toggle2", "Toggle3", "Toggle4", "Toggle0" };
		tweens.FourToggles = new UIToggle[5];
		for (int i = 0; i < 5; i++)
		{
			// All five toggles share group 7, so NGUI keeps only one tab checked at a time.
			tweens.FourToggles[i] = new UIToggle { group = 7 };
			Obj(tabs[i], m, tweens.FourToggles[i], new UIButtonMessage { target = menu, functionName = toggles[i] }, new BoxCollider());
		}
		// tweens sits on menu, so CloseMenu is sent to the menu object itself.
		OnlineButton("CloseAccountMenu", m, tweens, "CloseMenu");

		// Ranking: friends and world lists, each a grid inside a scrolled panel.
		UIGrid friendGrid = new UIGrid { arrangement = UIGrid.Arrangement.Vertical, sorted = true, cellHeight = 160f };
		UIGrid worldGrid = new UIGrid { arrangement = UIGrid.Arrangement.Vertical, sorted = true, cellHeight = 160f };
		GameObject ranks = Obj("RankingPanel", m, new UIPanel());
		GameObject friendScroll = Obj("FriendRankScroll", ranks.transform, new UIPanel(), new UIDraggablePanel());
		GameObject worldScroll = Obj("WorldRankScroll", ranks.transform, new UIPanel(), new UIDraggablePanel());
		Obj("FriendRankGrid", friendScroll.transform, friendGrid);
		Obj("WorldRankGrid", worldScroll.transform, worldGrid);
		RankingSets rankings = new RankingSets { FriendRankPanel = friendGrid, WorldRankPanel = worldGrid, RankContentPre = RankRowPrefab(), FriendRankTrans = friendScroll.transform, WorldRankTrans = worldScroll.transform };
		StandIn.Add(ranks, rankings);
		tweens.RanksTrans = new[] { StandIn.Add(ranks, new TweenTransform()) };
		// RanksPanel and RanksAlpha share their indices: 0 is the ranking panel, 1 the friend list
		// and 2 the world list. shadesLabel follows the same order, with friends at 0 and world at
		// 1.
		tweens.RanksPanel = new[] { ranks.GetComponent<UIPanel>(), friendScroll.GetComponent<UIPanel>(), worldScroll.GetComponent<UIPanel>() };
		tweens.RanksAlpha = new[] { OnlineFade(ranks), OnlineFade(friendScroll), OnlineFade(worldScroll) };
		tweens.shadesLabel = new[] { OnlineLabel("FriendShade", ranks.transform), OnlineLabel("WorldShade", ranks.transform) };

		// Messages: the list, the opened message, the two privacy switches.
		MethodsOfMsgPanel msgs = new MethodsOfMsgPanel { AwardMsgPre = MessagePrefab("AwardMsg", "OpenMsg"), FriendMsgPre = MessagePrefab("FriendMsg", "AcceptFriend"), CommonMsgPre = MessagePrefab("CommonMsg", "OpenMsg") };
		GameObject msgPanel = Obj("MessagePanel", m, new UIPanel(), msgs);
		msgs.RealMsgObject = Obj("MessageList", msgPanel.transform, new UIPanel());
		// The draggable panel sits on the list object. The grid under it stacks messages 120 units
		// apart.
		msgs.DragableMsgP = StandIn.Add(msgs.RealMsgObject, new UIDraggablePanel());
		msgs.MsgDad = StandIn.Add(Obj("MessageGrid", msgs.RealMsgObject.transform), new UIGrid { arrangement = UIGrid.Arrangement.Vertical, cellHeight = 120f });
		msgs.AcceptFriendMsgT = new UIToggle();
		msgs.AcceptScoreMsgT = new UIToggle();
		// Both privacy switches are children of the list but send to msgPanel, where
		// MethodsOfMsgPanel sits.
		Obj("AcceptFriendMsgSwitch", msgs.RealMsgObject.transform, msgs.AcceptFriendMsgT, new UIButtonMessage { target = msgPanel, functionName = "AcceptFriendMsg" }, new BoxCollider());
		Obj("AcceptScoreMsgSwitch", msgs.RealMsgObject.transform, msgs.AcceptScoreMsgT, new UIButtonMessage { target = msgPanel, functionName = "AcceptScoreMsg" }, new BoxCollider());
		// The opened message is a separate panel under msgPanel, beside the list rather than
		// inside it.
		msgs.GiftCheckObject = Obj("MessageContent", msgPanel.transform, new UIPanel());
		msgs.GiftTitle = OnlineLabel("MessageTitle", msgs.GiftCheckObject.transform);
		msgs.GIftInfo = OnlineLabel("MessageText", msgs.GiftCheckObject.transform);
		msgs.GiftBtn = new UIButton();
		GameObject giftBtn = Obj("MessageButton", msgs.GiftCheckObject.transform, msgs.GiftBtn);
		msgs.BtnInfo = OnlineLabel("MessageButtonLabel", giftBtn.transform);
		tweens.MsgTrans = StandIn.Add(msgPanel, new TweenTransform());
		// Index 0 fades the whole message panel and index 1 fades the list.
		tweens.MsgsAlpha = new[] { OnlineFade(msgPanel), OnlineFade(msgs.RealMsgObject) };

		GameObject pay = Obj("PayPanel", m, new UIPanel());
		tweens.PayTrans = StandIn.Add(pay, new TweenTransform());
		tweens.PayAlpha = OnlineFade(pay);
		// PayPanel fills the pay object from its transform. The pay tweens are attached here,
		// before it runs.
		PayPanel(pay.transform);

		// User info: id, name, e-mail and phone, their inputs, edit and submit.
		UserInfoPanel info = new UserInfoPanel { MyMethods = methods };
		GameObject infoGo = Obj("UserInfoPanel", m, new UIPanel(), info);
		Transform it = infoGo.transform;
		// Up and left of the menu's middle, so the edit button the game sets at (250, -240) or (500, -240) from it is on the screen.
		it.localPosition = new Vector3(-200f, 120f, 0f);
		info.UserId = OnlineLabel("InfoUserId", it);
		info.UserName = OnlineLabel("InfoUserName", it);
		info.UserEmail = OnlineLabel("InfoEmail", it);
		info.UserPhoneNum = OnlineLabel("InfoPhone", it);
		// Only the hint's object is stored, since it is used just for showing or hiding the hint.
		info.HintsLabel = OnlineLabel("InfoHint", it, "绑定邮箱或手机可找回密码").gameObject;
		info.EditBtn = OnlineButton("InfoEdit", it, info, "SetToEdit");
		info.SubbmitBtn = OnlineButton("InfoSubmit", it, info, "SubmitEdit");
		info.UserEmailInput = OnlineInput("InfoEmailInput", it);
		info.UserPhoneNumInput = OnlineInput("InfoPhoneInput", it);
		// InputObjects and OriObjects pair by index, email at 0 and phone at 1. Each input matches
		// the label it stands in for while editing.
		info.InputObjects = new[] { info.UserEmailInput.gameObject, info.UserPhoneNumInput.gameObject };
		info.OriObjects = new[] { info.UserEmail.gameObject, info.UserPhoneNum.gameObject };
		// The password button's label is its child and is kept so its text can be set.
		info.EditPassWordLabel = OnlineLabel("EditPassWordLabel", OnlineButton("InfoEditPassword", it, info, "EditPassWord").transform);
		OnlineButton("InfoChangeUser", it, info, "EditUserAccount");
		tweens.UserInfoTrans = StandIn.Add(infoGo, new TweenTransform());
		tweens.UserInfoAlpha = OnlineFade(infoGo);
		methods.UserInfoPanel = info;

		// Account: profile labels and inputs, best score and ranks, faces, add friend.
		EditsAndSubmitofUserAccount account = new EditsAndSubmitofUserAccount { SensiveWords = new[] { "fuck", "法轮" } };
		GameObject accGo = Obj("AccountPanel", m, new UIPanel(), account);
		Transform at = accGo.transform;
		account.UserNameLabel = OnlineLabel("AccountName", at);
		account.UserSexLabel = OnlineLabel("AccountSex", at);
		account.UserAgeLabel = OnlineLabel("AccountAge", at);
		account.UserConstellationLabel = OnlineLabel("AccountConstellation", at);
		account.UserSignitureLabel = OnlineLabel("AccountSign", at);
		account.NameText = OnlineLabel("AccountNameText", at);
		account.UserNameInput = OnlineInput("AccountNameInput", at);
		account.UserAgeInput = OnlineInput("AccountAgeInput", at);
		account.UserSignitureInput = OnlineInput("AccountSignInput", at);
		account.UserSexList = new UIPopupList { items = { "无性别", "男", "女" } };
		GameObject sex = Obj("AccountSexList", at, account.UserSexList);
		// The list's text label is a child of the list's object.
		account.UserSexList.textLabel = OnlineLabel("AccountSexListLabel", sex.transform);
		account.UserConstellationInput = OnlineLabel("AccountConstellationInput", at, "无星座");
		// A tap on the constellation input opens the list of the twelve signs under the constellation label.
		account.ConsteCollider = StandIn.Add(account.UserConstellationInput.gameObject, new BoxCollider());
		StandIn.Add(account.UserConstellationInput.gameObject, new UIButtonMessage { target = accGo, functionName = "InitConstellationChoose" });
		// The sign list prefab is built once and stored for the constellation choice.
		account.ConstellationPrefab = ConstellationListPrefab();
		// The constellation label stays up while editing: the list of signs opens under it.
		account.OriLabels = new[] { account.UserNameLabel.gameObject, account.UserSexLabel.gameObject, account.UserAgeLabel.gameObject, account.UserSignitureLabel.gameObject };
		account.EditInputs = new[] { account.UserNameInput.gameObject, sex, account.UserAgeInput.gameObject, account.UserConstellationInput.gameObject, account.UserSignitureInput.gameObject };
		// EidtAccount is sent exactly as spelled. It must match the name of the receiving method.
		account.EditBtn = OnlineButton("AccountEdit", at, account, "EidtAccount");
		account.ConfirmBtn = OnlineButton("AccountConfirm", at, account, "ConfirmAndSubmit");
		account.UserBestLabel = OnlineLabel("AccountBest", at);
		account.WorldRankLabel = OnlineLabel("AccountWorldRank", at);
		account.FriendRankLabel = OnlineLabel("AccountFriendRank", at);
		account.Head1 = new UITexture();
		account.Head2 = new UITexture();
		Obj("AccountHead", at, account.Head1);
		// The small head goes under the menu object itself, not under the account panel.
		Obj("AccountHeadSmall", m, account.Head2);
		OnlineButton("AccountAddFriend", at, account, "OpenAddFriendPanel");
		OnlineButton("AccountSetFace", at, account, "SetFace");
		tweens.UserAccountTrans = StandIn.Add(accGo, new TweenTransform());
		tweens.UserAccountAlpha = OnlineFade(accGo);
		methods.UserAccountPanel = account;

		// The second-level panels: add friend, another player, password, log in as another user.
		SecondMenuMehods second = new SecondMenuMehods();
		// The second menu hangs under the Connect root, beside the account menu rather than inside
		// it.
		GameObject secondGo = Obj("SecondMenu", ui, second);
		Transform st = secondGo.transform;
		second.BackAndCloseBtn = OnlineButton("SecondClose", st, second, "CloseSecond");

		// The type label starts with its text and is created together with the sprite. Both are
		// placed under the panel right after it exists.
		AddFriendPanel addFriend = new AddFriendPanel { ChangeType = new UILabel { text = "用户名：" }, BackGroundOfBtn = new UISprite() };
		second.AddFriendPanel = Obj("AddFriendPanel", st, addFriend);
		Obj("AddFriendType", second.AddFriendPanel.transform, addFriend.ChangeType);
		Obj("AddFriendTypeSprite", second.AddFriendPanel.transform, addFriend.BackGroundOfBtn);
		addFriend.UpperInputs = OnlineInput("AddFriendInput", second.AddFriendPanel.transform);
		// All four buttons send to addFriend's object: three switch the type and ConfirmLogin
		// confirms.
		OnlineButton("AddFriendByName", second.AddFriendPanel.transform, addFriend, "UseUserName");
		OnlineButton("AddFriendByEmail", second.AddFriendPanel.transform, addFriend, "UseEmail");
		OnlineButton("AddFriendByPhone", second.AddFriendPanel.transform, addFriend, "UsePhoneNum");
		OnlineButton("AddFriendConfirm", second.AddFriendPanel.transform, addFriend, "ConfirmLogin");
		second.AddFriendPanelForClean = addFriend;
		second.AddFriendPanelAlpha = OnlineFade(second.AddFriendPanel);
		second.AddFriendPanelTransform = StandIn.Add(second.AddFriendPanel, new TweenTransform());

		second.OtherUser = OtherUserCard("OtherUserPanel", st);
		// OtherUser is the card component and OtherUserInfo its object, which carries the fade and
		// transform tweens.
		second.OtherUserInfo = second.OtherUser.gameObject;
		second.OtherUserInfoAlpha = OnlineFade(second.OtherUserInfo);
		second.OtherUserInfoTrans = StandIn.Add(second.OtherUserInfo, new TweenTransform());

		PassChangePanel pass = new PassChangePanel();
		second.ChangPassWord = Obj("PasswordPanel", st, pass);
		Transform pt = second.ChangPassWord.transform;
		pass.TitleLabel = OnlineLabel("PasswordTitle", pt);
		pass.OriPass = OnlineInput("OldPassword", pt);
		pass.NewPass = OnlineInput("NewPassword", pt);
		pass.ConfirmNewpass = OnlineInput("ConfirmPassword", pt);
		OnlineButton("PasswordConfirm", pt, pass, "ConfirmChange");
		second.OriPass = pass.OriPass.gameObject;
		second.PassChangePanelForClean = pass;
		second.ChangPassWordAlpha = OnlineFade(second.ChangPassWord);
		second.ChangPassWordTrans = StandIn.Add(second.ChangPassWord, new TweenTransform());

		// The find-password panel is an empty object with only its two tweens.
		second.FindPassWord = Obj("FindPasswordPanel", st);
		second.FindPassWordAlpha = OnlineFade(second.FindPassWord);
		second.FindPassWordTrans = StandIn.Add(second.FindPassWord, new TweenTransform());

		// The login panel is built like the add-friend panel plus a password input, and its
		// buttons send the same four function names to UserChangePanel.
		UserChangePanel login = new UserChangePanel { ChangeType = new UILabel { text = "用户名：" }, BackGroundOfBtn = new UISprite() };
		second.ChangeUser = Obj("LoginPanel", st, login);
		Transform lt = second.ChangeUser.transform;
		Obj("LoginType", lt, login.ChangeType);
		Obj("LoginTypeSprite", lt, login.BackGroundOfBtn);
		login.UpperInputs = OnlineInput("LoginName", lt);
		login.PassWord = OnlineInput("LoginPassword", lt);
		OnlineButton("LoginByName", lt, login, "UseUserName");
		OnlineButton("LoginByEmail", lt, login, "UseEmail");
		OnlineButton("LoginByPhone", lt, login, "UsePhoneNum");
		OnlineButton("LoginConfirm", lt, login, "ConfirmLogin");
		second.UserChangePanelForClean = login;
		second.ChangeUserAlpha = OnlineFade(second.ChangeUser);
		second.ChangeUserTrans = StandIn.Add(second.ChangeUser, new TweenTransform());

		// Another player's card opened from the track's flags.
		GameObject friendInGame = Obj("FriendInfoInGame", ui);
		LevelUserInfo levelUser = new LevelUserInfo { FreindInfoInGame = friendInGame, OtherUserPannel = OtherUserCard("LevelOtherUser", friendInGame.transform), PanelOfStoreHint = Obj("StoreHint", ui) };
		GameObject levelUserGo = Obj("LevelUserInfo", ui);
		levelUser.BackAndCloseBtn = OnlineButton("LevelUserClose", levelUserGo.transform, levelUserGo.transform, "CloseOnce");
		friendInGame.transform.parent = levelUserGo.transform;
		levelUser.PanelOfStoreHint.transform.parent = levelUserGo.transform;
		// The gold hint is a bare clickable object sending GoToGoldMarket to levelUserGo.
		Obj("StoreHintGold", levelUser.PanelOfStoreHint.transform, new UIButtonMessage { target = levelUserGo, functionName = "GoToGoldMarket" }, new BoxCollider());
		StandIn.Add(levelUserGo, levelUser);

		// The no-connection overlay: its title and text on the background that each warning shows, and for each place it warns
		// a panel of the buttons its methods answer: at the first start retry or close, in the shop close, before a run retry,
		// practise or go back to the levels, after a run (with the run's metres and coins) retry, play on without them or close.
		NoConnectMenu noConnect = new NoConnectMenu();
		GameObject ncGo = Obj("NoConnectMenu", ui);
		Transform nt = ncGo.transform;
		noConnect.BackGround = Obj("NoConnectBackground", nt);
		noConnect.ConnectTittle = OnlineLabel("NoConnectTitle", noConnect.BackGround.transform);
		noConnect.ConnectWord = OnlineLabel("NoConnectText", noConnect.BackGround.transform);
		noConnect.NoConnectPanel = Obj("NoConnectPanel", nt);
		GameObject NoConnectButtons(string name, params string[] buttonFunctions)
		{
			GameObject panel = Obj(name, nt);
			for (int i = 0; i < buttonFunctions.Length; i += 2)
				OnlineButton(buttonFunctions[i], panel.transform, nt, buttonFunctions[i + 1]);
			return panel;
		}
		noConnect.NoFirstConnect = NoConnectButtons("NoConnectFirst", "NoConnectRetry", "ConnectAgain", "NoConnectClose", "CloseConnect");
		noConnect.NoShopConnect = NoConnectButtons("NoConnectShop", "NoConnectShopClose", "CloseConnect");
		noConnect.NoStartConnect = NoConnectButtons("NoConnectStart", "NoConnectStartRetry", "ConnectStart", "NoConnectPractice", "CloseConnectStart", "NoConnectBack", "GoBackToSelect");
		noConnect.NoEndConnect = NoConnectButtons("NoConnectEnd", "NoConnectEndRetry", "ConnectEnd", "NoConnectPlayOn", "CloseEndConnect", "NoConnectEndClose", "CloseEndAndCloseWindow");
		// Both lose labels are children of the end panel. The coin label starts at "0" and the
		// metre label starts empty.
		noConnect.LoseMeter = OnlineLabel("NoConnectLoseMeter", noConnect.NoEndConnect.transform);
		noConnect.LoseCoin = OnlineLabel("NoConnectLoseCoin", noConnect.NoEndConnect.transform, "0");
		StandIn.Add(ncGo, noConnect);

		// connect receives the menu methods, the same object the tabs and the user info panel use.
		connect.MySDKFunctions = methods;
		// As NGUI's root does, its scale makes a unit of the menu a pixel of the 480-pixel screen height on a camera of size 1.
		root.transform.localScale = Vector3.one * (2f / HeadlessPlayer.ScreenHeight);
	}
}
