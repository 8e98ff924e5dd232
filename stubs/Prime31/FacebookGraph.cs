// Stand-in for the Facebook service behind Prime31's plug-in: a small in-process graph that the host fills (no network here).
using System.Collections.Generic;

namespace Prime31
{
	public static class FacebookGraph
	{
		public class AppRequest
		{
			public string id, appId, fromId, toId, message, data;
		}

		// The user that signing in opens a session for.
		public static string localUserId = "", localUserName = "";
		// When set, sign-in is refused and the login-failed event is raised.
		public static bool refuseLogin;
		// When set, every graph request fails with this error (the service cannot be reached).
		public static string graphError;
		public static bool sessionOpen;
		// Permissions the user has granted to the app; they outlive a logout, as on the service.
		public static List<string> grantedPermissions = new List<string>();
		// Names of the other users (the local user's friends), by id.
		public static Dictionary<string, string> users = new Dictionary<string, string>();
		// Every user's score in this app, by user id.
		public static Dictionary<string, int> scores = new Dictionary<string, int>();
		// Requests both to and from the local user.
		public static List<AppRequest> requests = new List<AppRequest>();
		// Wall posts made through the feed dialog, with their dialog arguments.
		public static List<Dictionary<string, string>> wallPosts = new List<Dictionary<string, string>>();
		static int lastId;

		internal static string NewId()
		{
			return (++lastId).ToString();
		}

		internal static string NameOf(string id)
		{
			string name;
			return id == localUserId ? localUserName : id != null && users.TryGetValue(id, out name) ? name : null;
		}

		internal static Dictionary<string, object> UserObject(string id)
		{
			return new Dictionary<string, object> { { "id", id }, { "name", NameOf(id) } };
		}

		internal static Dictionary<string, object> ScoreObject(string id)
		{
			return new Dictionary<string, object> { { "score", scores[id] }, { "user", UserObject(id) } };
		}
	}
}
