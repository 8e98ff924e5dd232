using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Prime31;
using UnityEngine;
using Xunit;
using G = Prime31.FacebookGraph;
using T = PlayerInfo.InfoType;

public class SocialTests : IDisposable
{
	/// <summary>
	/// Body returned for every proxied request; the avatar test compares the row texture's bytes
	/// against this array.
	/// </summary>
	static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 7 };
	/// <summary>
	/// xUnit builds a new instance for each test, so the client captured here is the one in place
	/// before this test started.
	/// </summary>
	readonly HttpClient savedClient = WWW.client;
	/// <summary>
	/// Written by the Serve task and read by the test thread once the avatar has arrived.
	/// </summary>
	readonly List<string> served = new List<string>();
	TcpListener web;

	// Later tests get the real client and a clean service.
	public void Dispose()
	{
		WWW.client = savedClient;
		// Stopping the listener makes the pending accept in Serve throw, which ends its loop
		// through the empty catch.
		if (web != null) web.Stop();
	}

	// Local user "me", signed in with publish granted or with nothing granted (after Scene.Reset).
	static void Fb(bool signedIn = false)
	{
		G.localUserId = "me";
		G.localUserName = "Me";
		// AddRange appends, so the granted list starts from whatever Scene.Reset left behind.
		if (signedIn) G.grantedPermissions.AddRange(new[] { "email", "publish_actions" });
		G.sessionOpen = signedIn;
	}

	// Friends f1, f2, ... as name, score pairs.
	static void Friends(params object[] a)
	{
		// Ids are derived from pair position: Friends("Ann", 1, "Bob", 2) gives f1 = Ann with
		// score 1 and f2 = Bob with score 2. An odd argument count or a wrong type makes the index
		// or cast throw.
		for (int i = 0; i < a.Length; i += 2)
		{
			G.users["f" + (i / 2 + 1)] = (string)a[i];
			G.scores["f" + (i / 2 + 1)] = (int)a[i + 1];
		}
	}

	static PlayerInfo P { get { return PlayerInfo.INSTANCE; } }

	static int Info(T t) { return P.GetInfo(t); }

	/// <summary>
	/// The collider is needed because the row test checks the BoxCollider's enabled flag on the
	/// send-heart button.
	/// </summary>
	static UIImageButton Btn(string name, GameObject parent = null)
	{
		UIImageButton b = Scene.Add<UIImageButton>(name, parent);
		b.gameObject.AddComponent<BoxCollider>();
		return b;
	}

	static GlobalInfoHolderScript Holder()
	{
		// The app-request test reads InboxNumberLabel, and the tab test moves ListViewCamera to
		// watch it being reset.
		GlobalInfoHolderScript h = Scene.Add<GlobalInfoHolderScript>("GlobalInfoHolder");
		h.ListViewCamera = Scene.Make("ListCam");
		h.InboxNumberLabel = Scene.Add<UILabel>("Inbox", h.gameObject);
		return h;
	}

	// The social tab, its row and badge prefabs; avatar downloads go through a loopback proxy.
	FBFriendRootScript Tab()
	{
		// Port 0 lets the OS choose a free port, which LocalEndpoint then reports. Serve runs on
		// the thread pool while the test continues.
		web = new TcpListener(IPAddress.Loopback, 0);
		web.Start();
		Task.Run(() => Serve(web));
		// Requests sent through an HTTP proxy carry the absolute URL in their request line, which
		// is why served can hold full picture URLs.
		WWW.client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy("http://" + web.LocalEndpoint), UseProxy = true });

		AudioManager audio = Scene.Add<AudioManager>("AudioManager");
		audio.audioSourceMusic = Scene.Add<AudioSource>("Music", audio.gameObject);
		audio.audioSourceSound = Scene.Add<AudioSource>("Sound", audio.gameObject);
		UniversalBarManager bar = Scene.Add<UniversalBarManager>("UniversalBar");
		// The universal bar gets two flying prefabs and two targets, for coin and diamond.
		bar.flyingPrefabs = new[] { Scene.Make("Coin"), Scene.Make("Diamond") };
		bar.flyingTargets = new[] { Scene.Make("CoinBar"), Scene.Make("DiamondBar") };
		FBFriendRootScript tab = Scene.Add<FBFriendRootScript>("FriendList");
		tab.gameObject.AddComponent<UITable>();
		tab.GlobalInfoHolder = Holder().gameObject;
		tab.SocialContainerObj = Scene.Add<SocialContainerScript>("Social").gameObject;
		tab.LoginUIObj = Scene.Make("LoginUI");
		tab.LoadingFriendTextObj = Scene.Make("Loading");
		tab.BtnFreeGiftImage = Btn("FreeGift");
		tab.BtnCollectGift = Btn("Collect");
		tab.BtnInviteFriend = Btn("Invite");
		tab.BtnSendTweet = Btn("Tweet");
		tab.InvitingFriendBonusObj = Scene.Make("InviteBonus");
		tab.SendingTweetBonusObject = Scene.Make("TweetBonus");

		// Row prefab fields the tab fills per friend. The time label is a child of the count-down
		// object, so hiding that object hides the label too.
		GameObject row = Scene.Make("Row");
		row.AddComponent<UIDragCamera>();
		FBFriendItemScript s = row.AddComponent<FBFriendItemScript>();
		s.UserName = Scene.Add<UILabel>("Name", row);
		s.FbUserScore = Scene.Add<UILabel>("Score", row);
		s.Avatar = Scene.Add<UITexture>("Avatar", row);
		s.Timer_AvailabelMode = Scene.Make("Free", row);
		s.Timer_CountDownMode = Scene.Make("Count", row);
		s.Timer_TimeLabel = Scene.Add<UILabel>("Time", s.Timer_CountDownMode);
		s.Timer_BtnSendHeart = Btn("Send", row);
		s.Timer_HeartIcon = Scene.Add<UISprite>("Heart", row);
		// The tab loads rows and rank icons by these resource paths.
		EngineHost.RegisterResource("TouramentPrefab/Social_C_FBFriendItem", row);
		EngineHost.RegisterResource("TouramentPrefab/RankingIcon", Scene.Add<UISprite>("Rank").gameObject);
		return tab;
	}

	// The proxy: every GET gets the picture; the URL asked for is kept.
	async Task Serve(TcpListener listener)
	{
		try
		{
			while (true)
			{
				using (TcpClient client = await listener.AcceptTcpClientAsync())
				using (NetworkStream stream = client.GetStream())
				{
					// Only the request line is read, and its second space-separated token is the
					// target. Headers are ignored, and each connection gets one reply before it is
					// closed.
					served.Add(new StreamReader(stream).ReadLine().Split(' ')[1]);
					// Content-Length comes from Png.Length, and "Connection: close" tells the
					// client to expect no further replies on this socket.
					stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: image/png\r\nContent-Length: " + Png.Length + "\r\nConnection: close\r\n\r\n").Concat(Png).ToArray());
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Results come in hierarchy order, which the tab test compares with the expected ranking.
	/// </summary>
	static FBFriendItemScript[] Rows(FBFriendRootScript tab)
	{
		return tab.GetComponentsInChildren<FBFriendItemScript>();
	}

	[Fact]
	public void Login_AsksPublishOnceRunsCallbacksAndLogoutClears()
	{
		Scene.Reset();
		Fb();
		GameFacebook fb = GameFacebook.instance;
		int ok = 0, reauth = 0, loggedIn = 0, loggedOut = 0;
		string err = null;
		FacebookManager.reauthorizationSucceededEvent += () => reauth++;
		fb.OnFBLoggedInEvent += () => loggedIn++;
		fb.OnFBLoggedoutEvent += () => loggedOut++;
		FlurryAgent.Instance.calls.Clear();
		// With nothing granted, Login requests permissions once. The success and reauthorization
		// callbacks each fire once, and a Flurry "Facebook Connect" event is logged.
		fb.Login(() => ok++, e => err = e.message);
		Assert.True(fb.loggedIn && fb.CheckPermissions(false));
		Assert.Equal((1, 1), (ok, reauth));
		Assert.Contains("logEvent Facebook Connect", FlurryAgent.Instance.calls);

		// Granted before: no new ask; the id is fetched.
		fb.Login();
		Assert.Equal((1, 1, 1), (ok, reauth, loggedIn));
		Assert.Equal("me", P.FacebookID);

		// Logout is expected to clear the Facebook id, "listGift" and "scoreForFacebook", and to
		// raise the logged-out event once.
		PlayerPrefs.SetString("listGift", "r,f,F");
		fb.Logout();
		Assert.Equal("", P.FacebookID + PlayerPrefs.GetString("listGift"));
		Assert.Equal(0, PlayerPrefs.GetInt("scoreForFacebook"));
		Assert.Equal(1, loggedOut);
		// refuseLogin makes sign-in fail, and the plugin's message is passed to the error
		// callback.
		G.refuseLogin = true;
		fb.Login(null, e => err = e.message);
		Assert.False(fb.loggedIn);
		Assert.Equal("User cancelled the login", err);
	}

	[Fact]
	public void SaveScore_PostsOnlyAboveBestAndAfterPublishGrant()
	{
		Scene.Reset();
		Fb(true);
		GameFacebook fb = GameFacebook.instance;
		// Without publish permission, the first SaveScore posts nothing; by the second call a
		// score of 100 is posted. The later 80 is below the best, so it is not posted.
		G.grantedPermissions.Remove("publish_actions");
		fb.SaveScore(100);
		Assert.Empty(G.scores);
		fb.SaveScore(100);
		fb.SaveScore(80);
		Assert.Equal(100, G.scores["me"]);

		// GetMyScore keeps the highest value seen: 300 then 200 leaves 300 in "scoreForFacebook".
		G.scores["me"] = 300;
		fb.GetMyScore();
		G.scores["me"] = 200;
		fb.GetMyScore();
		Assert.Equal(300, PlayerPrefs.GetInt("scoreForFacebook"));
	}

	[Fact]
	public void AppRequests_CountsThisAppsGiftsAndDeleteGivesHeart()
	{
		Scene.Reset();
		Fb(true);
		GameFacebook fb = GameFacebook.instance;
		Friends("Ann", 1, "Bob", 2);
		// Each string is "id fromId appId". Only requests carrying YOUR_FACEBOOK_APP_ID count, so
		// r2 is skipped.
		foreach (string r in new[] { "r1 f1 YOUR_FACEBOOK_APP_ID", "r2 f2 other", "r3 f2 YOUR_FACEBOOK_APP_ID" })
		{
			string[] v = r.Split(' ');
			G.requests.Add(new G.AppRequest { id = v[0], fromId = v[1], appId = v[2], toId = "me" });
		}
		UILabel inbox = Holder().InboxNumberLabel;
		fb.GetAppRequest();
		// listGift stores "requestId,fromId,name" entries joined by '#', and the inbox label shows
		// their count.
		Assert.Equal("r1,f1,Ann#r3,f2,Bob", PlayerPrefs.GetString("listGift"));
		Assert.Equal("2", inbox.text);

		int hearts = Info(T.HEART);
		// Deleting a request gives one heart and removes it from the graph.
		fb.DeleteRequest("r1");
		Assert.Equal(hearts + 1, Info(T.HEART));
		Assert.DoesNotContain(G.requests, r => r.id == "r1");
	}

	[Fact]
	public void LeaderBoard_FetchesIdFirstSortsAndReportsErrors()
	{
		Scene.Reset();
		Fb(true);
		GameFacebook fb = GameFacebook.instance;
		Friends("Ann", 10, "Bob", 30);
		G.scores["me"] = 20;
		List<FBUserInfo> got = null;
		int failed = 0;
		// FacebookID is empty after reset, so the id is fetched first. Rows are then sorted by
		// score descending: Bob 30, Me 20, Ann 10.
		fb.GetLeaderBoard(l => got = l, () => failed++);
		Assert.Equal("me", P.FacebookID);
		Assert.Equal(new[] { "Bob", "Me", "Ann" }, got.Select(u => u.UserName));

		// While graphError is set, both calls end in the failure callback, and a null success
		// callback is accepted.
		G.graphError = "Network is unreachable";
		fb.GetLeaderBoard(null, () => failed++);
		Assert.Equal(1, failed);
		P.FacebookID = "";
		fb.GetLeaderBoard(null, () => failed++);
		Assert.Equal(2, failed);
	}

	[Fact]
	public void PostScoreToWall_LogsInFirstThenPostsScoreAndLevel()
	{
		Scene.Reset();
		Fb();
		GameFacebook fb = GameFacebook.instance;
		// When signed out, the first call only signs in and fetches the id. The second call makes
		// exactly one post.
		fb.PostScoreToWall(1234, 5);
		Assert.True(fb.loggedIn);
		Assert.Equal("me", P.FacebookID);
		Assert.Empty(G.wallPosts);
		fb.PostScoreToWall(1234, 5);
		Dictionary<string, string> post = Assert.Single(G.wallPosts);
		// The score is formatted with "{0:n0}", which groups digits by the current culture (1,234
		// under en-US).
		Assert.Contains(string.Format("{0:n0}", 1234), post["name"]);
		Assert.Contains("level 5 ", post["description"]);
	}

	[Fact]
	public void InviteAndSendGift_CallbacksFollowTheDialogsAnswer()
	{
		Scene.Reset();
		Fb(true);
		GameFacebook fb = GameFacebook.instance;
		int invited = 0, sent = 0, failed = 0;
		// While signed in, both callbacks run once, one request goes to f1 with this app's id, and
		// one achievement increment is recorded.
		fb.InvitePlayer(() => invited++);
		fb.SendGift("f1", () => sent++, null);
		Assert.Equal((1, 1), (invited, sent));
		Assert.Single(G.requests, r => r.toId == "f1" && r.appId == "YOUR_FACEBOOK_APP_ID");
		Assert.Equal(new[] { "incrementAchievement YOUR_ACHIEVEMENT_ID_2 1" }, PlayGameServices.calls);
		// A closed session sends the gift's failure callback.
		G.sessionOpen = false;
		fb.SendGift("f1", () => sent++, () => failed++);
		Assert.Equal(1, failed);
		// An invite while signed out signs in and shows no dialog; neither callback outlives its dialog.
		fb.InvitePlayer(() => invited++);
		fb.SendGift("f2", () => sent++, null);
		Assert.Equal((1, 2, 1), (invited, sent, failed));
		// One more Play Games call is expected across these signed-out calls, for two in total.
		Assert.Equal(2, PlayGameServices.calls.Count);
	}

	[Fact]
	public void Tab_LoginLoadsRankedFriendsAndRepositionsOncePerFrame()
	{
		Scene.Reset();
		Fb();
		// Four friends plus "me" at 20 give the order Ann 40, Bob 30, Me 20, Cid 10, Dan 5.
		// TWITTER_STATE 1 keeps the tweet button disabled.
		Friends("Ann", 40, "Bob", 30, "Cid", 10, "Dan", 5);
		G.scores["me"] = 20;
		P.SetInfo(T.TWITTER_STATE, 1);
		FBFriendRootScript tab = Tab();
		UIDragCamera drag = Scene.Add<UIDragCamera>("Placed", tab.gameObject);
		Scene.Frames(1);
		Assert.True(tab.LoginUIObj.activeSelf);
		// Before login the login UI shows, and the invite, tweet and drag-camera controls are off.
		Assert.False(tab.BtnInviteFriend.isEnabled || tab.BtnSendTweet.isEnabled || drag.enabled);

		tab.SendMessage("OnBtnLoginFBClicked");
		Assert.False(tab.LoginUIObj.activeSelf || tab.LoadingFriendTextObj.activeSelf);
		Assert.True(tab.BtnInviteFriend.isEnabled && drag.enabled);
		Assert.False(tab.BtnSendTweet.isEnabled || tab.SendingTweetBonusObject.activeSelf);
		FBFriendItemScript[] rows = Rows(tab);
		Assert.Equal(new[] { "Ann", "Bob", "Me", "Cid", "Dan" }, rows.Select(r => r.UserName.text));
		// Only the top three rows get a rank sprite ("prima-number1" to "prima-number3"); the last
		// UISprite of the other rows has no sprite name.
		Assert.Equal(new[] { "prima-number1", "prima-number2", "prima-number3", null, null }, rows.Select(r => r.GetComponentsInChildren<UISprite>().Last().spriteName));

		int repositions = 0;
		tab.GetComponent<UITable>().onReposition += () => repositions++;
		GameObject cam = tab.GetGlobalInfoHolderScript().ListViewCamera;
		// After moving the list camera, two frames give exactly one table reposition, and the
		// camera is back at the origin.
		cam.transform.localPosition = new Vector3(0, -300, 0);
		Scene.Frames(2);
		Assert.Equal(1, repositions);
		Assert.Equal(Vector3.zero, cam.transform.localPosition);
		// Row 2 is the local user, so its send-heart button is hidden.
		Assert.False(rows[2].Timer_BtnSendHeart.gameObject.activeSelf);
		Assert.True(rows[0].Timer_BtnSendHeart.gameObject.activeSelf);

		// Destroyed rows leave the tab's refresh events, which then still refresh.
		foreach (FBFriendItemScript r in rows) UnityEngine.Object.Destroy(r.gameObject);
		// The private event field is read by reflection; null means the destroyed rows left no
		// handlers.
		Assert.Null(typeof(FBFriendRootScript).GetField("OnBeforeRefreshingListView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tab));
		tab.QueueListViewToRefresh = true;
		Scene.Frames(1);
		Assert.Equal(2, repositions);
	}

	[Fact]
	public void Tab_FailedLoadLogsInAndBonusesPayOnce()
	{
		Scene.Reset();
		Fb(true);
		P.FacebookID = "me";
		G.graphError = "Network is unreachable";
		FBFriendRootScript tab = Tab();
		Scene.Frames(1);
		// A failed load with a known id still hides the login and loading views, enables the
		// buttons and builds no rows.
		Assert.False(tab.LoginUIObj.activeSelf || tab.LoadingFriendTextObj.activeSelf);
		Assert.True(tab.gameObject.activeSelf && tab.BtnInviteFriend.isEnabled && tab.BtnSendTweet.isEnabled);
		Assert.Empty(Rows(tab));

		int diamonds = Info(T.DIAMOND), coins = Info(T.COIN);
		// The invite bonus pays 5 diamonds once, even when invoked twice, and hides its badge.
		tab.SendMessage("OnInviteFriends");
		tab.SendMessage("OnInviteFriends");
		Assert.Equal(diamonds + 5, Info(T.DIAMOND));
		Assert.False(tab.InvitingFriendBonusObj.activeSelf);
		// The tweet bonus pays 100 coins and then disables the tweet button.
		tab.SendMessage("OnSendTweet");
		Assert.Equal(coins + 100, Info(T.COIN));
		Assert.False(tab.BtnSendTweet.isEnabled || tab.SendingTweetBonusObject.activeSelf);

		// Collecting free gifts disables both gift buttons. After collect is re-enabled by hand, a
		// second call leaves it enabled.
		tab.SendMessage("OnReceiveFreeGifts");
		Assert.False(tab.BtnFreeGiftImage.isEnabled || tab.BtnCollectGift.isEnabled);
		tab.BtnCollectGift.isEnabled = true;
		tab.SendMessage("OnReceiveFreeGifts");
		Assert.True(tab.BtnCollectGift.isEnabled);
	}

	[Fact]
	public void Row_ShowsAvatarAndSentHeartCountsDownInANewRowToo()
	{
		Scene.Reset();
		Fb(true);
		P.FacebookID = "me";
		Friends("Ann", 42);
		G.scores["me"] = 1;
		FBFriendRootScript tab = Tab();
		Scene.Frames(2);
		FBFriendItemScript ann = Rows(tab)[0];
		Assert.Equal("Ann 42", ann.UserName.text + " " + ann.FbUserScore.text);
		// The avatar downloads on another thread, so the loop polls for at most 500 × 10 ms, about
		// 5 s, running a frame each time.
		for (int i = 0; i < 500 && ann.Avatar.mainTexture == null; i++)
		{
			Thread.Sleep(10);
			Scene.Frames(1);
		}
		Assert.Equal(Png, ((Texture2D)ann.Avatar.mainTexture).bytes);
		Assert.Contains("http://graph.facebook.com/f1/picture", served);

		// Sending a heart creates a request to f1, disables the button's collider and starts a
		// countdown shown as "1h 59m". Nothing is stored under the local user's own key.
		ann.SendMessage("OnBtnSendHeartClicked");
		Assert.Single(G.requests, r => r.toId == "f1");
		Assert.False(ann.Timer_AvailabelMode.activeSelf || ann.Timer_BtnSendHeart.GetComponent<BoxCollider>().enabled);
		Assert.Equal("1h 59m", ann.Timer_TimeLabel.text);
		Assert.False(PlayerPrefs.HasKey("HeartSender_of_me_for_me"));

		// A new row for the same friend shows the same countdown, because the send time is kept
		// per friend rather than per row.
		tab.AddItem(new FBUserInfo("f1", "Ann", 42, "http://graph.facebook.com/f1/picture"), 2);
		Scene.Frames(1);
		Assert.Equal("1h 59m", Rows(tab)[2].Timer_TimeLabel.text);

		// The key stores UTC ticks. A time one second in the past ends the countdown on the next
		// frame: the button is re-enabled and the key is set to "".
		PlayerPrefs.SetString("HeartSender_of_me_for_f1", DateTime.UtcNow.AddSeconds(-1).Ticks.ToString());
		Scene.Frames(1);
		Assert.True(ann.Timer_AvailabelMode.activeSelf && ann.Timer_BtnSendHeart.GetComponent<BoxCollider>().enabled);
		Assert.Equal("", PlayerPrefs.GetString("HeartSender_of_me_for_f1"));
	}

	[Fact]
	public void Twitter_PostsScoreAndLevelAndSendTwitterRemembersSuccess()
	{
		Scene.Reset();
		Fb();
		// The tweet text is expected to contain "level 7 and scored 1500".
		GameTwitter.instance.PostToTwitter(1500, 7);
		Assert.Contains("level 7 and scored 1500", TwitterPlugin.postedStatuses.Single());
		int ok = 0;
		// A failed post skips the callback and leaves TWITTER_STATE at 0. A successful one runs
		// the callback and sets the state to 1, giving the sum 2.
		TwitterPlugin.postSucceeds = false;
		GameTwitter.instance.SendTwitter(() => ok++);
		Assert.Equal(0, ok + Info(T.TWITTER_STATE));
		TwitterPlugin.postSucceeds = true;
		GameTwitter.instance.SendTwitter(() => ok++);
		Assert.Equal(2, ok + Info(T.TWITTER_STATE));
	}

	[Fact]
	public void Achievements_ReachPlayServicesWithTheIdsGiven()
	{
		Scene.Reset();
		Fb();
		PlayGameServicesUI ui = PlayGameServicesUI.instance;
		ui.SubmitByKey("A1");
		// Step values under key "k" are sent as increments over the highest value so far. 3 sends
		// 3, 5 sends 2, and 4 is below 5, so it sends nothing. Without a key the increment is 1.
		foreach (int steps in new[] { 3, 5, 4 }) ui.SubmitAchievementWithValue("i", "a", "k", steps);
		ui.SubmitAchievementWithValue("i", "b");
		Assert.Equal(new[] { "unlockAchievement A1 True", "incrementAchievement a 3", "incrementAchievement a 2", "incrementAchievement b 1" }, PlayGameServices.calls);
	}
}
