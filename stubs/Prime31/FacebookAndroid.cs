// Stand-in for Prime31's FacebookAndroid plug-in (the real plug-in is not available here); it works on FacebookGraph.
using System.Collections.Generic;

namespace Prime31
{
	public static class FacebookAndroid
	{
		// The in-process graph needs no set-up.
		public static void init(bool printDebugLogs)
		{
		}

		public static bool isSessionValid()
		{
			return FacebookGraph.sessionOpen;
		}

		/// <summary>
		/// Login succeeds at once unless refuseLogin is set: it grants every permission asked for
		/// and raises the session-opened event before returning, whereas the plug-in shows the
		/// native login screen and reports later.
		/// </summary>
		public static void loginWithReadPermissions(string[] permissions)
		{
			if (FacebookGraph.refuseLogin)
			{
				FacebookManager.LoginFailed(new P31Error("User cancelled the login"));
				return;
			}
			Grant(permissions);
			FacebookGraph.sessionOpen = true;
			FacebookManager.SessionOpened();
		}

		public static void logout()
		{
			FacebookGraph.sessionOpen = false;
		}

		public static List<object> getSessionPermissions()
		{
			return FacebookGraph.sessionOpen ? new List<object>(FacebookGraph.grantedPermissions) : new List<object>();
		}

		/// <summary>
		/// Publish permissions are likewise granted at once, without asking the user.
		/// </summary>
		public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
		{
			if (!FacebookGraph.sessionOpen)
			{
				FacebookManager.ReauthorizationFailed(new P31Error("Session is not open"));
				return;
			}
			Grant(permissions);
			FacebookManager.ReauthorizationSucceeded();
		}

		// "apprequests" sends a request to each id in "to"; "feed" and "stream.publish" post on the local user's wall.
		public static void showDialog(string dialogType, Dictionary<string, string> parameters)
		{
			if (!FacebookGraph.sessionOpen)
			{
				FacebookManager.DialogFailed(new P31Error("Session is not open"));
				return;
			}
			if (dialogType == "apprequests")
			{
				string requestId = FacebookGraph.NewId();
				string url = "fbconnect://success?request=" + requestId;
				string to;
				if (parameters.TryGetValue("to", out to) && !string.IsNullOrEmpty(to))
				{
					string[] ids = to.Split(',');
					string appId, data, message;
					parameters.TryGetValue("appid", out appId);
					parameters.TryGetValue("data", out data);
					parameters.TryGetValue("message", out message);
					for (int i = 0; i < ids.Length; i++)
					{
						FacebookGraph.requests.Add(new FacebookGraph.AppRequest { id = requestId + "_" + ids[i], appId = appId, fromId = FacebookGraph.localUserId, toId = ids[i], message = message, data = data });
						url += "&to%5B" + i + "%5D=" + ids[i];
					}
				}
				FacebookManager.DialogCompleted(url);
			}
			else if (dialogType == "feed" || dialogType == "stream.publish")
			{
				Dictionary<string, string> post = new Dictionary<string, string>(parameters);
				post["from"] = FacebookGraph.localUserId;
				FacebookGraph.wallPosts.Add(post);
				FacebookManager.DialogCompleted("fbconnect://success?post_id=" + FacebookGraph.localUserId + "_" + FacebookGraph.NewId());
			}
			else
			{
				FacebookManager.DialogFailed(new P31Error("Unknown dialog: " + dialogType));
			}
		}

		static void Grant(string[] permissions)
		{
			foreach (string p in permissions)
			{
				if (!FacebookGraph.grantedPermissions.Contains(p)) FacebookGraph.grantedPermissions.Add(p);
			}
		}
	}
}
