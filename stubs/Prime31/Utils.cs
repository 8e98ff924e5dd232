// Stand-in for Prime31's Utils (the real plug-in is not available here).
using P31.ThirdParty.MiniJSON;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(Json.Serialize(obj));
		}
	}
}
