// Stand-in for Prime31's Facebook graph client (the real plug-in is not available here); it answers from FacebookGraph at once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prime31
{
	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		public void graphRequest(string path, Action<string, object> completionHandler)
		{
			graphRequest(path, HTTPVerb.GET, null, completionHandler);
		}

		public void graphRequest(string path, HTTPVerb verb, Action<string, object> completionHandler)
		{
			graphRequest(path, verb, null, completionHandler);
		}

		/// <summary>
		/// The handler runs before this method returns, with either an error string or a result
		/// built from FacebookGraph; Prime31's client calls it later, once the network request
		/// ends.
		/// </summary>
		public void graphRequest(string path, HTTPVerb verb, Dictionary<string, object> parameters, Action<string, object> completionHandler)
		{
			string error = null;
			object result = null;
			if (FacebookGraph.graphError != null)
			{
				error = FacebookGraph.graphError;
			}
			else if (!FacebookGraph.sessionOpen)
			{
				error = "An active access token must be used to query information about the current user.";
			}
			else
			{
				result = Answer(path, verb, parameters, out error);
			}
			if (completionHandler != null) completionHandler(error, result);
		}

		static object Answer(string path, HTTPVerb verb, Dictionary<string, object> parameters, out string error)
		{
			error = null;
			string[] parts = path.TrimStart('/').Split('?');
			string node = parts[0];
			string query = parts.Length > 1 ? parts[1] : "";
			string me = FacebookGraph.localUserId;
			if (verb == HTTPVerb.GET && node == "me")
			{
				return FacebookGraph.UserObject(me);
			}
			if (verb == HTTPVerb.GET && node == "me/scores")
			{
				List<object> mine = new List<object>();
				if (FacebookGraph.scores.ContainsKey(me)) mine.Add(FacebookGraph.ScoreObject(me));
				return Data(mine);
			}
			if (verb == HTTPVerb.POST && node == "me/scores")
			{
				if (!FacebookGraph.grantedPermissions.Contains("publish_actions"))
				{
					error = "(#200) Requires extended permission: publish_actions";
					return null;
				}
				FacebookGraph.scores[me] = int.Parse(parameters["score"].ToString());
				return true;
			}
			if (verb == HTTPVerb.GET && node.EndsWith("/scores"))
			{
				return Data(FacebookGraph.scores.OrderByDescending(s => s.Value).Select(s => (object)FacebookGraph.ScoreObject(s.Key)).ToList());
			}
			if (verb == HTTPVerb.GET && node == "me/apprequests")
			{
				return Data(FacebookGraph.requests.Where(r => r.toId == me).Select(r => (object)new Dictionary<string, object> {
					{ "id", r.id },
					{ "application", new Dictionary<string, object> { { "id", r.appId } } },
					{ "from", FacebookGraph.UserObject(r.fromId) },
					{ "to", FacebookGraph.UserObject(r.toId) },
					{ "message", r.message },
					{ "data", r.data }
				}).ToList());
			}
			if (query == "method=delete")
			{
				if (FacebookGraph.requests.RemoveAll(r => r.id == node) > 0) return true;
				error = "(#803) Some of the aliases you requested do not exist: " + node;
				return null;
			}
			// Paths this stub does not model fail here with an error instead of being sent to the
			// service.
			error = "Unsupported " + verb.ToString().ToLower() + " request: " + path;
			return null;
		}

		static Dictionary<string, object> Data(List<object> items)
		{
			return new Dictionary<string, object> { { "data", items } };
		}
	}
}
