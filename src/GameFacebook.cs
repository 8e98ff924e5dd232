/*
 * Wraps the Prime31 Facebook plugin on Android behind a lazily created singleton, whose
 * constructor initializes the plugin and subscribes its handlers to FacebookManager events. Login
 * asks only for the email read permission. sessionOpenedEvent then checks for email plus
 * publish_actions, requesting publish rights when they are missing, and fetches the "me" node once
 * both are granted. That completion stores the player's Facebook ID, loads the saved score and app
 * requests, and raises OnFBLoggedInEvent. Graph calls report through per-call callbacks, while
 * dialogs report through two shared delegate fields that one-shot wrappers attach to and detach
 * from. PlayerPrefs caches the highest score sent to Facebook under "scoreForFacebook" and pending
 * gifts under "listGift".
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Prime31;
////////////////////////Facebook////////////////////////

public class GameFacebook
{
    /// <summary>
    /// Result of the last CheckPermissions call, read by ReauthSuccess.
    /// </summary>
    private bool permissionIsValid;
    /// <summary>
    /// Cached session permission list; null makes CheckPermissions read the list from the plugin
    /// again, so it is cleared on logout and before publish permissions are requested.
    /// </summary>
    private List<object> currentPermissions;
    /// <summary>
    /// Multicast of one-shot wrappers that dialogCompletedWithUrlEvent invokes with the dialog's
    /// result URL; dialogFailedEvent drops every wrapper at once by setting it to null.
    /// </summary>
    private System.Action<string> mDialogCompletedCallback;
    /// <summary>
    /// Multicast of one-shot dialog error wrappers; it is set to null when a dialog completes.
    /// </summary>
    private System.Action<P31Error> mDialogErrorCallback;
    /// <summary>
    /// Run by OnGetFacebookIdComplete only while isFacebookIdNull is set; GetLeaderBoard stores its
    /// deferred leaderboard request here.
    /// </summary>
    private System.Action successActionCallBack;
    private System.Action errorActionCallBack;
    /// <summary>
    /// True while "me" is being fetched for GetLeaderBoard, which makes OnGetFacebookIdComplete run
    /// the stored callbacks instead of the login follow-up; Login resets it.
    /// </summary>
    private bool isFacebookIdNull;

    private static GameFacebook mInstance;
    /// <summary>
    /// Lock for the double-checked creation in instance, so that concurrent first reads build only
    /// one object and register the plugin listeners only once.
    /// </summary>
    private static object mLockObject = new object();

    /// <summary>
    /// Leaderboard entries rebuilt by OnLeaderboardComplete; GetLeaderBoard then replaces the field
    /// with a new sorted list, so a list handed out earlier keeps its old contents.
    /// </summary>
    public List<FBUserInfo> listUserInfo = new List<FBUserInfo>();
    /// <summary>
    /// Compared with each app request's application id to count this game's gifts, and sent as
    /// appid in gift dialogs.
    /// </summary>
    private const string FB_APP_ID = "YOUR_FACEBOOK_APP_ID";
    public const string ICON_URL = "http://i.imgur.com/cnudvSq.png";
    public event Action OnFBLoggedInEvent;
    public event Action OnFBLoggedoutEvent;
    public event Action OnFriendListClearedEvent;

    /// <summary>
    /// Login resets it to -1, and no other code in this class assigns it.
    /// </summary>
    private int _bestScore = -1;
    public int bestScore
    {
        get
        { return _bestScore; }
    }
    /// <summary>
    /// Private, so the object is only created through instance; the plugin must be initialized
    /// before the listeners are attached and any session call is made.
    /// </summary>
    private GameFacebook()
    {
        Debug.Log("FacebookAccess.init();");
        FacebookAndroid.init(true);
        this.RegisterEventListerners();
    }

    public static GameFacebook instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mLockObject)
                {
                    if (mInstance == null)
                    {
                        mInstance = new GameFacebook();

                    }
                }
            }
            return mInstance;
        }
    }

    public void Start()
    {

    }

    /// <summary>
    /// Asks the plugin on every read, so the value is never cached here.
    /// </summary>
    public bool loggedIn
    {
        get
        {
            return FacebookAndroid.isSessionValid();
        }
    }


    /// <summary>
    /// Each call adds another subscription to every event, so the handlers then run once per call.
    /// </summary>
    public void RegisterEventListerners()
    {
        Debug.Log("KAI - RegisterEventListerners of GameFacebook");
        FacebookManager.sessionOpenedEvent += sessionOpenedEvent;

        FacebookManager.loginFailedEvent += loginFailedEvent;
        FacebookManager.dialogCompletedWithUrlEvent += dialogCompletedWithUrlEvent;
        FacebookManager.dialogFailedEvent += dialogFailedEvent;
        FacebookManager.graphRequestCompletedEvent += graphRequestCompletedEvent;
        FacebookManager.graphRequestFailedEvent += facebookCustomRequestFailed;
        FacebookManager.facebookComposerCompletedEvent += facebookComposerCompletedEvent;

        FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
        FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
        FacebookManager.shareDialogFailedEvent += shareDialogFailedEvent;
        FacebookManager.shareDialogSucceededEvent += shareDialogSucceededEvent;
    }

    private void UnRegisterEventListerners()
    {
        FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;

        FacebookManager.loginFailedEvent -= loginFailedEvent;
        FacebookManager.dialogCompletedWithUrlEvent -= dialogCompletedWithUrlEvent;
        FacebookManager.dialogFailedEvent -= dialogFailedEvent;
        FacebookManager.graphRequestCompletedEvent -= graphRequestCompletedEvent;
        FacebookManager.graphRequestFailedEvent -= facebookCustomRequestFailed;
        FacebookManager.facebookComposerCompletedEvent -= facebookComposerCompletedEvent;

        FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
        FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
        FacebookManager.shareDialogFailedEvent -= shareDialogFailedEvent;
        FacebookManager.shareDialogSucceededEvent -= shareDialogSucceededEvent;
    }

    void LoginSuccess()
    {
        Debug.Log("KAI - LoginSuccess of GameFacebook");
    }

    /// <summary>
    /// Rechecks with requestIfNeeded false, so a reauthorization that still lacks a permission does
    /// not trigger another request.
    /// </summary>
    private void ReauthSuccess()
    {
        Debug.Log("KAI - ReauthSuccess of GameFacebook");
        this.CheckPermissions(false);

        if (this.permissionIsValid)
        {
        }
    }

    /// <summary>
    /// Clearing isFacebookIdNull makes the next "me" completion follow the login path. Only email
    /// is requested here, and publish_actions is asked for later by CheckPermissions.
    /// </summary>
    public void Login()
    {
        this.isFacebookIdNull = false;
        _bestScore = -1;

        string[] permission = new string[]{
            "email"
        };
        FacebookAndroid.loginWithReadPermissions(permission);
    }

    /// <summary>
    /// Both wrappers are one-shot: whichever of session opened or login failed fires first removes
    /// both of them. When only one callback is given, only that outcome unsubscribes it.
    /// </summary>
    public void Login(System.Action successCallback, System.Action<P31Error> errorCallback)
    {
        System.Action successCallbackWrapper = null;
        System.Action<P31Error> errorCallbackWrapper = null;
        if (successCallback != null)
        {
            successCallbackWrapper = () => {
                FlurryAgent.Instance.logEvent("Facebook Connect");
                FlurryAgent.Instance.onPageView();
                successCallback();
                // The lambdas capture the variables rather than their values, so
                // errorCallbackWrapper is read at call time, after both wrappers have been
                // assigned.
                FacebookManager.sessionOpenedEvent -= successCallbackWrapper;
                FacebookManager.loginFailedEvent -= errorCallbackWrapper;
            };
            FacebookManager.sessionOpenedEvent += successCallbackWrapper;
        }

        if (errorCallback != null)
        {
            errorCallbackWrapper = (P31Error err) => {
                errorCallback(err);
                FacebookManager.loginFailedEvent -= errorCallbackWrapper;
                FacebookManager.sessionOpenedEvent -= successCallbackWrapper;
            };
            FacebookManager.loginFailedEvent += errorCallbackWrapper;
        }
        Login();
    }

    /// <summary>
    /// Resetting the cached score to 0 means the first SaveScore after the next login posts any
    /// positive score.
    /// </summary>
    public void Logout()
    {
        Debug.Log("KAI - Logout of GameFacebook");
        FacebookAndroid.logout();
        this.currentPermissions = null;
        PlayerInfo.INSTANCE.FacebookID = string.Empty;
        PlayerPrefs.SetString("listGift", string.Empty);
        PlayerPrefs.SetInt("scoreForFacebook", 0);

        if (OnFBLoggedoutEvent != null)
        {
            OnFBLoggedoutEvent();
        }
    }

    /// <summary>
    /// Valid only when the permission list yields at least two matches of "email" or
    /// "publish_actions". For example, ["email", "public_profile"] gives a count of 1, which is
    /// invalid and, with requestIfNeeded, triggers RequestPermissions. Returns false without any
    /// request when no session is open.
    /// </summary>
    public bool CheckPermissions(bool requestIfNeeded = true)
    {
        Debug.Log("KAI - Facebook >> CheckPermissions");

        if (!this.loggedIn) return false;

        bool validPermissions = false;
        int relevantPermissionCount = 0;
        // The plugin's list is read first but is replaced by the cache whenever one exists.
        List<object> list = FacebookAndroid.getSessionPermissions();
        if (this.currentPermissions != null)
        {
            Debug.Log("Facebook >> use stored permissions!: " + this.currentPermissions.Count);
            list = this.currentPermissions;
        }

        if (list != null && list.Count > 0)
        {
            this.currentPermissions = new List<object>(list);
            // Each element is cast to string, so a non-string entry would throw
            // InvalidCastException.
            foreach (string text in list)
            {
                string text2 = text;
                if (text2 == "email" || text2 == "publish_actions")
                {
                    relevantPermissionCount++;
                }
            }
        }

        if (relevantPermissionCount >= 2)
        {
            Debug.Log("CheckPermissions >> permissionCount: " + relevantPermissionCount);
            validPermissions = true;
        }

        // The request completes asynchronously, so this call still returns false; the outcome
        // arrives through the reauthorization events.
        if (requestIfNeeded && !validPermissions)
        {
            RequestPermissions();
        }

        this.permissionIsValid = validPermissions;
        Debug.Log("CheckPermissions >> validPermissions: " + validPermissions);
        return validPermissions;
    }

    public void RequestPermissions()
    {
        Debug.Log("Facebook >> RequestPermissions");
        this.currentPermissions = null;

        string[] permissions = new string[]{
            "publish_actions"
        };
        // Publish rights are requested with the Everyone audience.
        FacebookAndroid.reauthorizeWithPublishPermissions(permissions, FacebookSessionDefaultAudience.Everyone);
    }

    /// <summary>
    /// Posts only when the permissions are valid and the score is strictly above the cached best.
    /// The cache is raised before the post, whatever the post's result. For example, with 1200
    /// cached, a score of 1500 stores 1500 and posts, and a second 1500 returns early.
    /// </summary>
    public void SaveScore(int score)
    {
        Debug.Log("Facebook >> SaveScore >>> score: " + score + " , _bestScore: " + _bestScore);
        bool validPermissions = this.CheckPermissions(true);
        if (!validPermissions)
        {
            Debug.Log("not valid permissions in, request them!");
            return;
        }
        if (score > PlayerPrefs.GetInt("scoreForFacebook"))
        {
            PlayerPrefs.SetInt("scoreForFacebook", score);
        }
        else
        {
            return;
        }
        string text = "me/scores";
        Dictionary<string, object> values = new Dictionary<string, object>
        {
            {
                "score",
                score.ToString()
            }
        };
        Debug.Log("Facebook >> SaveScore >> Facebook.instance.graphRequest");
        // The score is sent as a string field; the response is only logged by OnPostGraphComplete.
        Facebook.instance.graphRequest(text, HTTPVerb.POST, values, new Action<string, object>(this.OnPostGraphComplete));
    }
    private void OnPostGraphComplete(string error, object result)
    {
        Debug.Log("Facebook >> OnPostGraphComplete >> SaveScore: " + error);
        Utils.logObject(result);
    }

    public void GetAppRequest()
    {
        Debug.Log("KAI - Facebook >> GetAppRequest");

        Facebook.instance.graphRequest("me/apprequests", HTTPVerb.GET, new Action<string, object>(this.OnGetGraphComplete));
    }
    private void OnGetGraphComplete(string error, object result)
    {
        Debug.Log("KAI - Facebook >> OnGetGraphComplete >> GetAppRequest: " + error);
        if (!string.IsNullOrEmpty(error))
        {
            return;
        }
        Utils.logObject(result);
        // The plugin returns a generic object graph, so it is serialized back to JSON with
        // Json.NET and deserialized into the typed class.
        string serializedObject = Newtonsoft.Json.JsonConvert.SerializeObject(result);
        AppRequestFacebook facebookObj = Newtonsoft.Json.JsonConvert.DeserializeObject<AppRequestFacebook>(serializedObject);
        int count = 0;
        string listGiftCached = string.Empty;

        if (facebookObj != null)
        {
            // Only requests from this app are counted and cached, each as
            // "requestId,senderId,senderName" joined by '#'. For example, two requests r1 from
            // sender s1 named N1 and r2 from s2 named N2 give "r1,s1,N1#r2,s2,N2".
            foreach (var item in facebookObj.data)
            {
                if (item.application.id.Equals(FB_APP_ID))
                {
                    count++;
                    Debug.Log("x.id: " + item.id + " count: " + count);

                    listGiftCached += string.IsNullOrEmpty(listGiftCached) ? string.Format("{0},{1},{2}", item.id, item.from.id, item.from.name) :
                        string.Format("#{0},{1},{2}", item.id, item.from.id, item.from.name);
                }
            }
        }
        // Written even when empty, which clears any older gift list.
        PlayerPrefs.SetString("listGift", listGiftCached);
        // Found by object name; when the scene has no such object, the inbox badge is not
        // refreshed.
        GameObject infoHolderObj = GameObject.Find("GlobalInfoHolder");
        if (infoHolderObj != null)
        {
            Debug.Log("CachedObjectMgr.INSTANCE.GetGlobalInfoHolderObj()");
            GlobalInfoHolderScript globalInfoHolderScript = infoHolderObj.GetComponent<GlobalInfoHolderScript>();
            globalInfoHolderScript.RefreshInboxNumber(count);
        }
    }

    /// <summary>
    /// Deletes the request through a POST carrying method=delete; on success the completion grants
    /// one heart.
    /// </summary>
    public void DeleteRequest(string id)
    {
        Facebook.instance.graphRequest(id + "?method=delete", HTTPVerb.POST, new Action<string, object>(this.OnDeleteRequestComplete));
    }

    private void OnDeleteRequestComplete(string error, object result)
    {
        Debug.Log("Delete request completion");
        // Compared with null, so an empty error string still takes the error branch.
        if (error != null)
        {
            Debug.Log(error);
        }
        else
        {
            PlayerInfo.INSTANCE.IncInfo(PlayerInfo.InfoType.HEART, 1, true);
            Utils.logObject(result);
        }
    }

    public void GetMyScore()
    {
        string text = "me/scores";
        Facebook.instance.graphRequest(text, HTTPVerb.GET, new Action<string, object>(this.OnGetScoreComplete));
    }

    /// <summary>
    /// The error is only logged. The first returned score replaces the cache only when it is
    /// higher, so 1000 from the server over 800 cached stores 1000.
    /// </summary>
    private void OnGetScoreComplete(string error, object result)
    {
        Debug.Log("Facebook >> OnGetScoreComplete >> error: " + error);
        Utils.logObject(result);
        string serializedObject = Newtonsoft.Json.JsonConvert.SerializeObject(result);
        DataFacebook facebookObj = Newtonsoft.Json.JsonConvert.DeserializeObject<DataFacebook>(serializedObject);
        if (facebookObj != null && facebookObj.data != null && facebookObj.data.Count > 0)
        {
            DataFacebook.Item fbItem = facebookObj.data[0];
            if (fbItem != null && fbItem.score > PlayerPrefs.GetInt("scoreForFacebook"))
            {
                Debug.Log("Facebook >> OnGetScoreComplete >> data.score: " + fbItem.score);
                PlayerPrefs.SetInt("scoreForFacebook", fbItem.score);
            }
        }
    }

    public void GetFacebookId()
    {
        Debug.Log("KAI - Facebook >> GetFacebookId");
        string text = "me";
        Facebook.instance.graphRequest(text, HTTPVerb.GET, new Action<string, object>(this.OnGetFacebookIdComplete));
    }

    /// <summary>
    /// Runs in one of two modes chosen by isFacebookIdNull: serving a pending leaderboard request,
    /// or finishing a login.
    /// </summary>
    private void OnGetFacebookIdComplete(string error, object result)
    {
        Debug.Log("Facebook >> OnGetScoreComplete >> error: " + error);
        Utils.logObject(result);
        // Errors are handled only in leaderboard mode; in login mode the result is still
        // deserialized.
        if (!string.IsNullOrEmpty(error) && this.isFacebookIdNull)
        {
            this.isFacebookIdNull = false;
            if (errorActionCallBack != null)
            {
                errorActionCallBack();
            }
            return;
        }

        string serializedObject = Newtonsoft.Json.JsonConvert.SerializeObject(result);
        MyFacebook facebookObj = Newtonsoft.Json.JsonConvert.DeserializeObject<MyFacebook>(serializedObject);

        if (facebookObj != null)
        {
            Debug.Log("OnGetScoreComplete: FBID is " + facebookObj.id + " and name is " + facebookObj.name);
            // The ID is stored in both modes before the mode-specific step.
            PlayerInfo.INSTANCE.FacebookID = facebookObj.id;
            if (this.isFacebookIdNull)
            {
                if (successActionCallBack != null)
                {
                    successActionCallBack();
                }

                this.isFacebookIdNull = false;
            }
            else
            {
                // Login follow-up: syncs the saved score and gift inbox, then notifies listeners.
                GetMyScore();
                GetAppRequest();

                if (OnFBLoggedInEvent != null)
                {
                    OnFBLoggedInEvent();
                }
            }
        }
    }

    /// <summary>
    /// temp performs the leaderboard GET and clears successActionCallBack so that it runs once.
    /// When no Facebook ID is stored, temp is deferred until GetFacebookId completes, and
    /// errorAction handles a failed ID fetch. When successAction is null, a successful result does
    /// not rebuild listUserInfo.
    /// </summary>
    public void GetLeaderBoard(System.Action<List<FBUserInfo>> successAction, System.Action errorAction)
    {
        System.Action temp = null;
        temp = () => {
            successActionCallBack = null;
            Debug.Log("KAI - Facebook >> GetFriendScores");
            string text = "/YOUR_FACEBOOK_APP_ID/scores";
            System.Action<string, object> methodCallback = delegate(string error, object result)
            {
                Debug.Log("error: " + error);
                if (!string.IsNullOrEmpty(error))
                {
                    if (errorAction != null)
                    {
                        errorAction();
                    }
                }
                else
                {
                    if (successAction != null)
                    {
                        OnLeaderboardComplete(error, result);

                        // OrderByDescending is a stable sort, so tied scores keep the server's
                        // order.
                        listUserInfo = listUserInfo.OrderByDescending(x => x.Score).ToList();

                        successAction(listUserInfo);
                    }
                }
            };

            Facebook.instance.graphRequest(text, methodCallback);
        };

        if(string.IsNullOrEmpty(PlayerInfo.INSTANCE.FacebookID))
        {
            Debug.Log("KAI - Facebook >> PlayerInfo.INSTANCE.FacebookID is NULL");
            this.isFacebookIdNull = true;
            successActionCallBack = temp;
            errorActionCallBack = errorAction;
            this.GetFacebookId();
        }
        else
        {
            Debug.Log("KAI - Facebook >> temp();");
            temp();
        }
        
    }

    /// <summary>
    /// Clears the list and raises OnFriendListClearedEvent before refilling it, so listeners can
    /// drop old entries first.
    /// </summary>
    private void OnLeaderboardComplete(string error, object result)
    {
        Debug.Log("KAI - Facebook >> OnLeaderboardComplete");
        Utils.logObject(result);

        Debug.Log("error: " + error);

        string serializedObject = Newtonsoft.Json.JsonConvert.SerializeObject(result);
        DataFacebook facebookObj = Newtonsoft.Json.JsonConvert.DeserializeObject<DataFacebook>(serializedObject);
        if (listUserInfo.Count > 0)
            listUserInfo.Clear();


        if (OnFriendListClearedEvent != null)
        {
            OnFriendListClearedEvent();
        }
        for (int i = 0; i < facebookObj.data.Count; i++)
        {
            DataFacebook.Item item = facebookObj.data[i];
            Debug.Log("id: " + item.user.id + " , name: " + item.user.name + " , score: " + item.score + " , item.data.Count: " + facebookObj.data.Count);

            // Each avatar URL points at the graph picture endpoint for that user and is fetched
            // later by LoadAvatar.
            string url = "http://graph.facebook.com/" + item.user.id + "/picture";
            listUserInfo.Add(new FBUserInfo { Id = item.user.id, UserName = item.user.name, Score = item.score, UrlAvatar = url});
        }
        Debug.Log("Facebook >> DONE OnLeaderboardComplete");
    }

    /// <summary>
    /// A coroutine, so a MonoBehaviour must run it with StartCoroutine. The initial validity check
    /// is overridden by the header scan: a PNG or JPEG content type makes it valid and stops the
    /// scan, while a GIF content type stops it and keeps the value set so far. Any other header
    /// sets it false, so a scan that passes every header without a match ends invalid. With no
    /// headers, the initial check stands.
    /// </summary>
    public IEnumerator LoadAvatar(string url, System.Action<Texture2D> successAction, System.Action errorAction)
    {
        Debug.Log("GameFacebook >> LoadAvatar >>  url: " + url);
        WWW www = new WWW(url);
        yield return www;
        string response = string.Empty;
        bool isValid = false;
        bool isGif = false;

        if (string.IsNullOrEmpty(www.error) && www.texture)
        {
            isValid = true;
        }

        foreach (KeyValuePair<string, string> entry in www.responseHeaders)
        {
            // The key must equal "CONTENT-TYPE" exactly after trimming, so a header in a different
            // case counts as a non-matching header.
            if (entry.Key.Trim() == "CONTENT-TYPE" 
				& (entry.Value.Trim() == "image/png" || entry.Value.Trim() == "image/jpeg"))
            {
				response += "Key: " + entry.Key + "   Value: " + entry.Value + "\n";
                isValid = true;
                break;
            }
            else if (entry.Key.Trim() == "CONTENT-TYPE" && entry.Value.Trim() == "image/gif")
            {
                isGif = true;
                break;
            }
            else
            {
                response += "Key: " + entry.Key + "   Value: " + entry.Value + "\n";
                isValid = false;
            }
        }

        if (isValid)
            {
                if (successAction != null)
                {
                    successAction(www.texture);
                }
            }
        else
        {
            if (isGif)
            {
                if (successAction != null)
                {
                    // A GIF is replaced by the "avatar" texture from Resources, and if no such
                    // asset exists, null is passed on.
                    Texture2D newTexture = Resources.Load("avatar") as Texture2D;
                    successAction(newTexture);
                }
            }
            else
            {
                if (errorAction != null)
                {
                    errorAction();
                }
            }
        }
    }
		
    /// <summary>
    /// When no session is open, this only logs in, with GetFacebookId as the success callback, and
    /// posts nothing, so the caller must call again. When permissions are missing, they are
    /// requested and nothing is shown.
    /// </summary>
    public void PostScoreToWall(int score, int level)
    {
        if (!this.loggedIn)
        {
            Action temp = new Action(this.GetFacebookId);
            Login(temp, null);
            return;
        }
        
        bool validPermissions = this.CheckPermissions(true);
        
        if (validPermissions)
        { 
            Debug.Log("PostScoreToWall");
            string link = "https://play.google.com/store";
            // The n0 format inserts group separators per the current culture, for example 12345
            // becomes "12,345" under en-US, while the description uses the raw number.
            string caption = "I scored " + string.Format("{0:n0}", score) + " points in CandyMeleon";
            string name = "Crazy Action Packed Android Game";
			string description = "I just reached level " + level + " in Toumament mode and scored a whooping " + score + " points! Beat that!";

            // The sentence with the score goes under "name" and the fixed title under "caption".
            Dictionary<string, string> dictionary = new Dictionary<string, string> {
                { "link", link},
                { "name", caption},
                { "picture", ICON_URL},
                { "caption", name},
                { "description", description}
            };
            FacebookAndroid.showDialog("stream.publish", dictionary);
        }
    }

    /// <summary>
    /// The one-shot wrapper calls onSuccessCallback only when the result URL does not contain
    /// "frictionless". When no session is open, the wrapper is removed and Login starts, and no
    /// dialog is shown.
    /// </summary>
    public void InvitePlayer(Action onSuccessCallback)
    {
        System.Action<string> callbackWrapper = null;
        if (onSuccessCallback != null)
        {
            callbackWrapper = (string url) => {
				Debug.Log("dialogCompletedWithUrlEvent >> InvitePlayer");
                if (!url.Contains("frictionless"))
                {
                    onSuccessCallback();
                }
                mDialogCompletedCallback -= callbackWrapper;
            };
            mDialogCompletedCallback += callbackWrapper;
        }

        if (loggedIn)
        {
            string name = "Send an invite to your friends";
            string caption = "Join me in playing a new game!";
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary["message"] = caption;
            dictionary["title"] = name;
            FacebookAndroid.showDialog("apprequests", dictionary);
        }
        else
        {
            mDialogCompletedCallback -= callbackWrapper;
            Login();
        }
    }

    /// <summary>
    /// An empty id returns before any wrapper is attached. The success wrapper submits the
    /// achievement on every completion but calls onSuccessCallback only when the URL contains the
    /// recipient id. The error wrapper detaches itself after one failure.
    /// </summary>
    public void SendGift(string id, Action onSuccessCallback, Action onError)
    {
        if (string.IsNullOrEmpty(id))
        {
            return;
        }

        Debug.Log("Send gift ID: " + id);

        if (onSuccessCallback != null)
        {
            System.Action<string> callbackWrapper = null;
            callbackWrapper = (string url) => {
				Debug.Log("dialogCompletedWithUrlEvent >> send gift with url = "+url);
                PlayGameServicesUI.instance.SubmitAchievementWithValue("YOUR_ACHIEVEMENT_ID_1", "YOUR_ACHIEVEMENT_ID_2");
                if (url.Contains(id))
                {
                    onSuccessCallback();
                }
                mDialogCompletedCallback -= callbackWrapper;
            };
            mDialogCompletedCallback += callbackWrapper;
        }

        if (onError != null)
        {
            System.Action<P31Error> callbackWrapper = null;
            callbackWrapper = (P31Error error) => {
				Debug.Log("SendGift >> ERROR");
                onError();
                mDialogErrorCallback -= callbackWrapper;
            };
            mDialogErrorCallback += callbackWrapper;
        }

        Dictionary<string, string> args;

        args = new Dictionary<string, string>{
            { "appid" , FB_APP_ID},
            { "message", "I have a gift for you. Could you send me one too?" },
            { "data", "CandyMeleon-gift" },
            { "frictionless", "0" },
            { "to", id }
        };
        FacebookAndroid.showDialog("apprequests", args);
    }

    // Raised when a session has been successfully opened.
    public void sessionOpenedEvent()
    {
		// Logged on every opened session, including those started by Login(successCallback,
		// errorCallback), whose wrapper logs the same event.
		FlurryAgent.Instance.logEvent("Facebook Connect"); 
		FlurryAgent.Instance.onPageView();
        Debug.Log("sessionOpenedEvent >> Successfully logged in to Facebook");
        // The ID fetch and its login follow-up run from here only when both permissions were
        // already granted.
        bool validPermissions = this.CheckPermissions(true);
        if (validPermissions)
        {
            GetFacebookId();
        }
    }

    private void loginFailedEvent(P31Error error)
    {
        Debug.Log("Facebook login failed: " + error);
    }

    /// <summary>
    /// Each attached wrapper receives the URL and removes itself, so one completion empties the
    /// multicast.
    /// </summary>
    private void dialogCompletedWithUrlEvent(string url)
    {
        Debug.Log("dialogCompletedWithUrlEvent: " + url);
        if (mDialogCompletedCallback != null)
        {
            mDialogCompletedCallback(url);
        }
        // The dialog has answered, so its error wrapper is no longer waited for.
        mDialogErrorCallback = null;
    }

    /// <summary>
    /// Error wrappers run first; then all pending completion wrappers are dropped, and a non-empty
    /// error message is shown in a popup.
    /// </summary>
    private void dialogFailedEvent(P31Error error)
    {
        Debug.Log("dialogFailedEvent: " + error);
        if (mDialogErrorCallback != null)
        {
            mDialogErrorCallback(error);
        }
        mDialogCompletedCallback = null;
		if (!string.IsNullOrEmpty(error.message) 
			&& UniversalBarManager.INSTANCE != null)
		{
			UniversalBarManager.INSTANCE.ShowPopUpWithMessage(true, string.Empty, error.message);
		}
    }

    private void facebokDialogCompleted()
    {
        Debug.Log("facebokDialogCompleted");
    }

    /// <summary>
    /// Subscribed for every graph request; the per-call callbacks above process results, and this
    /// only logs them.
    /// </summary>
    private void graphRequestCompletedEvent(object obj)
    {
        Debug.Log("graphRequestCompletedEvent");
        Utils.logObject(obj);
    }

    private void facebookCustomRequestFailed(P31Error error)
    {
        Debug.Log("facebookCustomRequestFailed failed: " + error);
    }

    private void facebookComposerCompletedEvent(bool didSucceed)
    {
        Debug.Log("facebookComposerCompletedEvent did succeed: " + didSucceed);
    }

    private void reauthorizationSucceededEvent()
    {
        Debug.Log("KAI - reauthorizationSucceededEvent");
    }

    private void reauthorizationFailedEvent(P31Error error)
    {
        Debug.Log("KAI - reauthorizationFailedEvent: " + error);
    }

    private void shareDialogFailedEvent(P31Error error)
    {
        Debug.Log("KAI - shareDialogFailedEvent: " + error);
    }

    private void shareDialogSucceededEvent(Dictionary<string, object> dict)
    {
        Debug.Log("KAI - shareDialogSucceededEvent");
        Utils.logObject(dict);
    }



}
