/*
 * Shows one friend in a ranking list with name, score and downloaded avatar, plus a send-heart
 * button and a per-friend countdown. The player's own row shows the friend controls before each
 * list refresh and hides them after it. Rows hook the root's before and after refresh events and
 * remove those hooks in OnDestroy. For the other rows, Unity lifecycle calls are forwarded to a
 * CountDownTimer whose events switch between the available and countdown views.
 */
using UnityEngine;
using System;

public class FBFriendItemScript : BaseItemScriptV1<FBFriendRootScript, FBUserInfo, FBItemSavedData>
{		
	const string NOT_SENDED_HEART_SPRITE = "prima-sendheart-icon";
	const string SENDED_HEART_SPRITE = "prima-sendheart-complete-icon";

	public UILabel UserName;
	public UILabel FbUserScore;
	public UITexture Avatar;
	
	private Action OnBeforeRefreshingListViewCallback;
	private Action OnAfterRefreshingListViewCallback;
	
	private CountDownTimer mTimer;
	
	//FB User GUI//
	public GameObject Timer_AvailabelMode;	
	public GameObject Timer_CountDownMode;
	public UIImageButton Timer_BtnSendHeart;
	public UISprite Timer_HeartIcon;
	public UILabel Timer_TimeLabel;
	
	public void OnCreateAndDownloadAvatar(int itemIndex, FBUserInfo itemInfo, GameObject rankingObj) {
		base.OnCreate(itemIndex, itemInfo);
		
		UserName.text = itemInfo.UserName;
		FbUserScore.text = itemInfo.Score.ToString();		
		
		if(isItemOfPlayer()) {
			OnBeforeRefreshingListViewCallback += delegate() {
				EnableFriendGUI(true);
			};
			
			OnAfterRefreshingListViewCallback += delegate() {
				EnableFriendGUI(false);
			};
		}
		else {
			EnableFriendGUI(true);
		}
		
		if(rankingObj != null) {
			OnBeforeRefreshingListViewCallback += delegate() {
				rankingObj.SetActive(false);
			};
			
			OnAfterRefreshingListViewCallback += delegate() {
				rankingObj.SetActive(true);				
			};			
		}
		
		//Register callbacks//
		if(OnBeforeRefreshingListViewCallback != null) {
			GetRootScript().OnBeforeRefreshingListView += OnBeforeRefreshingListViewCallback;
		}
		
		if(OnAfterRefreshingListViewCallback != null) {
			GetRootScript().OnAfterRefreshingListView += OnAfterRefreshingListViewCallback;
		}
		
		DownloadAvatar();
	}
	
	private void EnableFriendGUI(bool isEnabled) {
		Timer_CountDownMode.SetActive(isEnabled);
		Timer_BtnSendHeart.gameObject.SetActive(isEnabled);
	}
	
	private void DownloadAvatar() {
		// The download coroutine runs on the global info holder rather than on this item.
		GetRootScript().GetGlobalInfoHolderScript().StartCoroutine(GameFacebook.instance.LoadAvatar(mSavedData.ItemInfo.UrlAvatar, OnAvatarDownloaded, null));	
	}
	
	private void OnAvatarDownloaded(Texture2D avatarTexture) {
		Avatar.mainTexture = avatarTexture;
	}
	
	private void EnableCountDownGUI(bool isCountDownGUIEnabled) {
		Timer_AvailabelMode.SetActive(!isCountDownGUIEnabled);
		Timer_CountDownMode.SetActive(isCountDownGUIEnabled);
		
		//Enable drag window player in CountDownMode//
		Timer_BtnSendHeart.GetComponent<BoxCollider>().enabled = !isCountDownGUIEnabled;
	}
	
	private bool isItemOfPlayer() {
		return mSavedData.ItemInfo.Id == PlayerInfo.INSTANCE.FacebookID;
	}
	
	void OnBtnSendHeartClicked() {
		AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.buttonAudio_pop1_2);
		
		Action onSucessCallback = delegate() {
			Debug.Log("OnBtnSendHeartClicked >> onSucessCallback");
			// On a successful gift the timer is switched on and into countdown, and through its
			// event this shows the countdown view and disables the send button's collider.
			TIMER.SetTimerState(true);
			TIMER.SwitchToCountingDownMode(true);			
		};
		
		GameFacebook.instance.SendGift(mSavedData.ItemInfo.Id, onSucessCallback, null);
	}
	//End listeners//
	
	public CountDownTimer TIMER
	{
		get {			
			if(mTimer == null) {
				mTimer = new CountDownTimer();
				// The key joins the player's and the friend's ids, so each friend gets a separate
				// timer.
				mTimer.ConstructBaseInfo("HeartSender_of_" + PlayerInfo.INSTANCE.FacebookID + "_for_" + mSavedData.ItemInfo.Id , 2, 60);
				mTimer.OnEnterFreeMode += delegate() {
					EnableCountDownGUI(false);
				};
				
				mTimer.OnEnterCountDownMode += delegate() {
					EnableCountDownGUI(true);
				};
				
				mTimer.OnCountingTimeDown += delegate() {					
					// Shows hours and minutes, for example "1h 5m" for 1 and 5.
					Timer_TimeLabel.text = mTimer.HOUR + "h " + mTimer.MINUTE + "m";				
				};
				
				mTimer.OnStoppingCountingTime += delegate() {
					EnableCountDownGUI(false);
				};
			}
			
			return mTimer;
			
		}		
	}
	
	void Start() {
		if(!isItemOfPlayer()) {
			TIMER.Start();
		}
	}
	
	void OnEnable() {
		// OnEnable runs before Start, so the call is forwarded only once the timer has been
		// created.
		if(mTimer != null && !isItemOfPlayer()) {
			mTimer.OnEnable();
		}
	}
	
	void LateUpdate() {
		if(!isItemOfPlayer()) {
			TIMER.LateUpdate();
		}
	}
	
	void OnDisable() {
		// TIMER and isItemOfPlayer both read mSavedData, so nothing is forwarded if the item is
		// disabled before its saved data was set.
		if(mSavedData != null && !isItemOfPlayer()) {
			TIMER.OnDisable();
		}
	}
		
	void OnApplicationPause(bool pauseStatus) {
		if(!isItemOfPlayer()) {
			TIMER.OnApplicationPause(pauseStatus);
		}
	}
	
	void OnApplicationQuit() {
		if(!isItemOfPlayer()) {
			TIMER.OnApplicationQuit();
		}
	}
	
	void OnDestroy() {
		GetRootScript().OnBeforeRefreshingListView -= OnBeforeRefreshingListViewCallback;
		GetRootScript().OnAfterRefreshingListView -= OnAfterRefreshingListViewCallback;
		if(!isItemOfPlayer()) {
			TIMER.OnDestroy();
		}
	}
}
