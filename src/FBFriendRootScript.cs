/*
 * Shows the player's Facebook friends as a leaderboard list inside the social tab, along with
 * invite and tweet buttons that each pay a one-time bonus. A small state machine of three cached
 * GUIState objects (not logged in, loading friends, logged in) drives the screen. ChangeState runs
 * the old state's leave hook and then the new state's enter hook, and the social container's tab
 * events are forwarded to the current state. Fetched friends become row objects under this object.
 * Adding rows only queues a refresh; Update then repositions the table and raises the before and
 * after list events around it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FBFriendRootScript : BaseRootScriptV1<FBUserInfo>
{
	/// <summary>
	/// Bundle of optional hooks for one screen state; any field may stay null, and callers check
	/// each hook for null before invoking it.
	/// </summary>
	public class GUIState
	{
		public Action OnEnterState;
		public Action OnLeaveState;
		public Action OnEnterTab;
		public Action OnLeaveTab;
		public Action OnBtnLoginClicked;
	}

	private const string ITEM_PREFAB_NAME = "Social_C_FBFriendItem";
	private const string RANKING_PREFAB_NAME = "RankingIcon";
	private const string RANKING_SPRITE_PREFIX_NAME = "prima-number";

	/// <summary>
	/// Loads the row prefab from Resources at TouramentPrefab/Social_C_FBFriendItem on first use
	/// and reuses it for every row.
	/// </summary>
	private PrefabLoader mPrefabLoader = new PrefabLoader("TouramentPrefab", ITEM_PREFAB_NAME);

	public GameObject SocialContainerObj;
	public GameObject LoginUIObj;
	public GameObject LoadingFriendTextObj;

	public UIImageButton BtnFreeGiftImage;
	public UIImageButton BtnCollectGift;
	/// <summary>
	/// Latches true after the first collection, so both gift buttons are disabled only once.
	/// </summary>
	private bool mIsFreeGiftCollected = false;

	/// <summary>
	/// True from the start of the leaderboard request until either of its callbacks runs; the
	/// loading state reads it to decide whether to show the loading text again when the tab is
	/// reopened.
	/// </summary>
	private bool mIsLoadingFriends = false;

	public UIImageButton BtnInviteFriend;
	public UIImageButton BtnSendTweet;
	public GameObject InvitingFriendBonusObj;
	public GameObject SendingTweetBonusObject;

	/// <summary>
	/// Asks Update to reposition the table on the next frame it runs; while this object is inactive
	/// Update does not run, so the request waits until the object is shown again.
	/// </summary>
	public bool QueueListViewToRefresh = false;
	/// <summary>
	/// Guards the after-refresh forwarder so it is attached to the table's onReposition at most
	/// once per instance.
	/// </summary>
	private bool mIsAfterRefreshingListViewCallbackCreated = false;

	private GUIState mCurrGUIState;
	private GUIState mNotLoginFBState;
	private GUIState mLoadingFriendState;
	private GUIState mLoggedInFBState;


	public event Action OnBeforeRefreshingListView;
	public event Action OnAfterRefreshingListView;

	void Start()
	{
		SocialContainerScript socialContainerScript = SocialContainerObj.GetComponent<SocialContainerScript>();
		socialContainerScript.OnEnterSocialEvent += OnEnterSocialTab;
		socialContainerScript.OnLeaveSocialEvent += OnLeaveSocialTab;

		// There is no current state yet, so only the chosen state's enter hook runs.
		if(GameFacebook.instance.loggedIn)
		{
			this.ChangeState(this.GetLoadingFriendState());
		}
		else
		{
			this.ChangeState(this.GetNotLoginFBState());
		}

		// A stored value of 1 means the tweet bonus was already earned, so the tweet button and
		// its bonus badge start disabled.
		if (PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.TWITTER_STATE) == 1)
		{
			this.EnableSendTweetFeature(false);
		}

		// A value of 1 here means the invite bonus was paid, so only its badge is hidden and
		// inviting stays possible.
		if (PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.INVITE_FRIEND_STATE) == 1)
		{
			InvitingFriendBonusObj.SetActive(false);
		}
	}

	private void OnEnterSocialTab()
	{
		if (mCurrGUIState.OnEnterTab != null)
		{
			mCurrGUIState.OnEnterTab();
		}
	}

	private void OnLeaveSocialTab()
	{
		if (mCurrGUIState != null && mCurrGUIState.OnLeaveTab != null)
		{
			mCurrGUIState.OnLeaveTab();
		}
	}

	#region UI Events
	/// <summary>
	/// Plays the click sound only when the current state handles login; in the loading and
	/// logged-in states the click does nothing.
	/// </summary>
	private void OnBtnLoginFBClicked()
	{
        if (mCurrGUIState != null && mCurrGUIState.OnBtnLoginClicked != null)
		{
            AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.buttonAudio_pop1_2);
			mCurrGUIState.OnBtnLoginClicked();
		}
	}

	private void OnReceiveFreeGifts()
	{
		if (!mIsFreeGiftCollected)
		{
			BtnFreeGiftImage.isEnabled = false;
			BtnCollectGift.isEnabled = false;
			mIsFreeGiftCollected = true;
		}
	}
	#endregion UI Events

	#region GUI

	private void EnableLoadingFriendsGUI(bool isLoadingFriendsGUIEnabled)
	{
		gameObject.SetActive(!isLoadingFriendsGUIEnabled);
		LoginUIObj.SetActive(!isLoadingFriendsGUIEnabled);
		LoadingFriendTextObj.SetActive(isLoadingFriendsGUIEnabled);
	}
	#endregion GUI

	#region ListView Helper Functions
	private void OnInviteFriends()
	{
        AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.hitCandyAudio_candy_success);
		// Runs after the invite dialog is sent. The 5-diamond reward is paid only while the stored
		// invite state is 0, and the state is then set to 1 unconditionally, so the reward is paid
		// at most once.
		Action actionAfterDialogSent = () => 
		{
			if (PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.INVITE_FRIEND_STATE) == 0)
			{
				InvitingFriendBonusObj.SetActive(false);
                Debug.Log("call +5 diamond (only one time)");
				GetGlobalInfoHolderScript().MakeFlyingEffectAndChangeInfoForItemOfListView(FlyingAnimationType.DIAMOND, FlyingDirection.FORWARD, 5, BtnInviteFriend.gameObject);
			}
			PlayerInfo.INSTANCE.SetInfo(PlayerInfo.InfoType.INVITE_FRIEND_STATE, 1);
		};

		GameFacebook.instance.InvitePlayer(actionAfterDialogSent);
	}

	private void OnSendTweet()
	{
		Debug.Log("OnSendTweet");
        AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.buttonAudio_pop1_2);
		// Captured by the closure below, so each OnSendTweet call has its own counter. If the same
		// success callback fires again, only its first invocation pays the 100 coins, while the
		// disable step simply repeats.
		int count = 0;
		Action onSucessCallback = () =>
		{
			count ++;
			Debug.Log("OnSendTweet >> onSucessCallback");
			// Mark the state that tweeter is sent
			this.EnableSendTweetFeature(false);
			// Pop up Flying diamond animation to Title bar
			if (count == 1)// Call many time because it is static, so this callback will be stored globally on FBManager
			{
				GetGlobalInfoHolderScript().MakeFlyingEffectAndChangeInfoForItemOfListView(FlyingAnimationType.COIN, FlyingDirection.FORWARD, 100, BtnSendTweet.gameObject);
			}
		};
		GameTwitter.instance.SendTwitter(onSucessCallback);
	}

	/// <summary>
	/// Toggles the tweet bonus badge and the tweet button together.
	/// </summary>
	private void EnableSendTweetFeature(bool isEnabled)
	{
		SendingTweetBonusObject.SetActive(isEnabled);
		BtnSendTweet.isEnabled = isEnabled;
	}

	private void EnableInviteFriendAndTwitter(bool isEnabled)
	{
		// The invite button always follows isEnabled, but once the tweet bonus is recorded (state
		// 1) the tweet button stays disabled and its badge hidden, even when isEnabled is true.
		BtnInviteFriend.isEnabled = isEnabled;

		// Handle BtnTwiter 
		if (PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.TWITTER_STATE) == 1)
		{
			SendingTweetBonusObject.SetActive(false);
			BtnSendTweet.isEnabled = false;
		}
		else
		{
			BtnSendTweet.isEnabled = isEnabled;
		}
	}

	/// <summary>
	/// Hook that builds an extra child, such as the ranking icon, on a freshly created row and
	/// returns it for the row script.
	/// </summary>
	public delegate GameObject InitRankingObjCallback(GameObject newItemObject);

	#region For Items
	/// <summary>
	/// Creates one row named by the prefix plus the index (index 3 gives Social_C_FBFriendItem3)
	/// and wires it to the list's draggable camera. It then hands the info, index and optional
	/// ranking object to the row's OnCreateAndDownloadAvatar. Pass false for isAutoRefreshListView
	/// when adding many rows, then refresh once afterwards.
	/// </summary>
	public void AddItem(FBUserInfo fbUserInfo, int index, bool isAutoRefreshListView = true, InitRankingObjCallback initItemCallback = null)
	{
		Debug.Log("Add item on FB List with info name " + fbUserInfo.UserName + " and id " + fbUserInfo.Id);
		GameObject newItemObj = mPrefabLoader.InstantiateNewItemObject(ITEM_PREFAB_NAME + index, this.gameObject, this.GetGlobalInfoHolderScript());
		
		GameObject rankingPrefabData = null;
		// Init extra ranking
		if(initItemCallback != null)
		{
			rankingPrefabData = initItemCallback(newItemObj);
		}

		// Refresh user score
		FBFriendItemScript fbFriendItemScript = newItemObj.GetComponent<FBFriendItemScript>();
		fbFriendItemScript.OnCreateAndDownloadAvatar(index, fbUserInfo, rankingPrefabData);

		if (isAutoRefreshListView)
		{
			InvokeCallbackAndRefreshListView(true);
		}
	}

	/// <summary>
	/// The callback instantiates the shared ranking prefab under the row and picks its sprite from
	/// the 1-based rank, so index 0 shows prima-number1 and index 2 shows prima-number3. The row is
	/// added without a refresh.
	/// </summary>
	public void AddItemAndRanking(GameObject rankingPrefabData, int index, FBUserInfo fbUserInfo)
	{
		InitRankingObjCallback initRankingIconCallback = (GameObject newItemObj) =>
		{
			GameObject rankingIcon = mPrefabLoader.InstantiateGameObject(rankingPrefabData, RANKING_PREFAB_NAME, newItemObj);
			rankingIcon.GetComponent<UISprite>().spriteName = RANKING_SPRITE_PREFIX_NAME + (index + 1);
			return rankingIcon;
		};
		this.AddItem(fbUserInfo, index, false, initRankingIconCallback);
	}

	public void AddItems(List<FBUserInfo> fbUserInfos)
	{
		// A null or empty list adds no rows but still reaches the refresh at the end, so the table
		// and camera are reset either way.
		if(fbUserInfos != null && fbUserInfos.Count > 0)
		{
			// Add 3 items at first 
			GameObject rankingPrefabData = mPrefabLoader.LoadPrefabData(RANKING_PREFAB_NAME);
			// The top three rows get badges. For 5 friends, max is min(4, 2) = 2, so indices 0 to
			// 2 are ranked and indices 3 to 4 are plain. For 1 friend, max is 0 and the second
			// loop does nothing.
			int max = Mathf.Min(fbUserInfos.Count - 1, 2);
			for(int index = 0; index <= max; index ++)
			{
				AddItemAndRanking(rankingPrefabData, index, fbUserInfos[index]);
			}
			// Add Others
			for(int index = max + 1; index < fbUserInfos.Count; index ++)
			{
				AddItem(fbUserInfos[index], index, false);
			}
		}

		InvokeCallbackAndRefreshListView(true);
	}
	#endregion For Items
	
	/// <summary>
	/// Invoke callback and refresh list view. Callback OnAfterRefreshingListView() will be call after the ListView has been repositioned;
	/// </summary>
	private void InvokeCallbackAndRefreshListView(bool isCameraPosRefreshed = false)
	{
		// The camera reset is a one-shot handler: on the first reposition it unsubscribes itself,
		// stops any SpringPosition on the list camera so the spring does not keep moving it, and
		// then resets the camera position. Declaring the variable as null first lets the delegate
		// refer to itself.
		if(isCameraPosRefreshed)
		{
			UITable.OnReposition onRepositionCallback = null;
			onRepositionCallback = delegate()
			{
				GetTable().onReposition -= onRepositionCallback;
				SpringPosition sp = GetGlobalInfoHolderScript().ListViewCamera.GetComponent<SpringPosition>();
				if (sp != null)
				{
					sp.enabled = false;
				}
				GetGlobalInfoHolderScript().ResetListViewCameraPos();
			};
			GetTable().onReposition += onRepositionCallback;
		}
		// The forwarder stays attached permanently. If nobody has subscribed to
		// OnAfterRefreshingListView yet, the flag stays false, so a later call can still attach
		// it.
		if (OnAfterRefreshingListView != null && !mIsAfterRefreshingListViewCallbackCreated)
		{
			mIsAfterRefreshingListViewCallbackCreated = true;
			UITable.OnReposition onRepositionCallback = delegate()
			{
				// Rows remove their callbacks when destroyed, so the event can be empty by now.
				if (OnAfterRefreshingListView != null)
				{
					OnAfterRefreshingListView();
				}
			};
			GetTable().onReposition += onRepositionCallback;
		}
		// Only queues the work; the reposition happens in a later Update.
		QueueListViewToRefresh = true;
	}

	void Update()
	{
		if(QueueListViewToRefresh)// Force to update list(table) position after the items are added!
		{
			// Cleared before the listeners run, so a listener that queues another refresh gets it
			// on a following frame instead of losing it.
			QueueListViewToRefresh = false;
			if (OnBeforeRefreshingListView != null)
			{
				OnBeforeRefreshingListView();
			}
			GetTable().Reposition();
		}
	}
	#endregion ListView Helper Functions
	
	#region In Game Friends
	private void LoadFriendsInGame()
	{
		// Both outcomes end in the logged-in state. On success the rows are added first, so the
		// logged-in enter hook refreshes a populated list; on failure the list is shown without
		// new rows.
		this.mIsLoadingFriends = true;
		Action<List<FBUserInfo>> finishCallback = delegate(List<FBUserInfo> fbUserInfos)
		{
			this.mIsLoadingFriends = false;
			this.AddItems(fbUserInfos);
			this.ChangeState(this.GetLoggedInFBState());
		};
		Action failedCallback = delegate()
		{
			this.mIsLoadingFriends = false;
			this.ChangeState(this.GetLoggedInFBState());
		};
		GameFacebook.instance.GetLeaderBoard(finishCallback, failedCallback);
	}

	private GUIState GetNotLoginFBState()
	{
		if(mNotLoginFBState == null)
		{
			// Turns dragging on or off for each current row by toggling its UIDragCamera, so the
			// list cannot be scrolled behind the login prompt; rows added later are not touched.
			Action<bool> enableListViewScrollable = delegate(bool isListViewScrollable)
			{
				foreach(Transform child in GetTable().children)
				{
					UIDragCamera child_dragCamera = child.GetComponent<UIDragCamera>();
					if(child_dragCamera != null)
					{
						child_dragCamera.enabled = isListViewScrollable;
					}
				}
			};

			mNotLoginFBState = new GUIState();
			// Shows the login prompt, disables invite and tweet, freezes scrolling and queues a
			// reposition.
			mNotLoginFBState.OnEnterState = delegate()
			{
				LoginUIObj.SetActive(true);
				EnableInviteFriendAndTwitter(false);

				enableListViewScrollable(false);
				QueueListViewToRefresh = true;
			};
			mNotLoginFBState.OnLeaveState = delegate()
			{
				enableListViewScrollable(true);
			};
			mNotLoginFBState.OnBtnLoginClicked = delegate()
			{
				// After login, requests pending app requests and then moves to the loading state,
				// whose enter hook starts the friend fetch.
				Action finishCallback = delegate()
				{
					// Try to get invitation
					GameFacebook.instance.GetAppRequest();
					
					// Continue work~
					ChangeState(GetLoadingFriendState());
				};
				// Asks for the not-logged-in state again; when that is already the current state,
				// ChangeState leaves everything as it is.
				Action<Prime31.P31Error> failedCallback = delegate(Prime31.P31Error error)
				{
					ChangeState(GetNotLoginFBState());
				};
				// An existing session skips the login dialog and continues directly.
				if(GameFacebook.instance.loggedIn)
				{
					finishCallback();
				}
				else
				{
					GameFacebook.instance.Login(finishCallback, failedCallback);
				}
			};
		}
		return mNotLoginFBState;
	}

	private GUIState GetLoadingFriendState()
	{
		if(mLoadingFriendState == null)
		{
			mLoadingFriendState = new GUIState();
			// Hides this list object, which also pauses its Update, and shows the loading text
			// before starting the fetch.
			mLoadingFriendState.OnEnterState = delegate()
			{
				// Execute queries to get facebook friends list
				gameObject.SetActive(false);
				LoadingFriendTextObj.SetActive(true);
				LoadFriendsInGame();
			};
			mLoadingFriendState.OnLeaveState = delegate()
			{
				gameObject.SetActive(true);
				LoadingFriendTextObj.SetActive(false);
			};
			// Reopening the tab while the fetch is still running restores the loading text that
			// OnLeaveTab hid.
			mLoadingFriendState.OnEnterTab = delegate()
			{	
				// When enter this tab, the "LoadingText" box can be lost if it was hidden during loading
				if(mIsLoadingFriends)
				{
					LoadingFriendTextObj.SetActive(true);
				}
			};
			mLoadingFriendState.OnLeaveTab = delegate()
			{	
				LoadingFriendTextObj.SetActive(false);
			};
			
		}
		return mLoadingFriendState;
	}

	private GUIState GetLoggedInFBState()
	{
		if(mLoggedInFBState == null)
		{
			mLoggedInFBState = new GUIState();
			// Hides the login prompt, makes the list visible, enables invite and tweet (subject to
			// the stored tweet state) and refreshes with a camera reset.
			mLoggedInFBState.OnEnterState = delegate()
			{
				LoginUIObj.SetActive(false);
				this.gameObject.SetActive(true);
				EnableInviteFriendAndTwitter(true);
				InvokeCallbackAndRefreshListView(true);
			};
		}
		return mLoggedInFBState;
	}

	protected void ChangeState(GUIState newState)
	{
		// A null state or the already-current state is ignored, so enter hooks do not run twice in
		// a row. This relies on the getters returning the same cached instance each time.
		if (newState != null && mCurrGUIState != newState)
		{
			// Finish old state
			if (mCurrGUIState != null && mCurrGUIState.OnLeaveState != null)
			{
				mCurrGUIState.OnLeaveState();
			}
			
			// Update current states
			mCurrGUIState = newState;
			if (newState.OnEnterState != null)
			{
				newState.OnEnterState();
			}
		}
	}

	#endregion In Game Friends
}
