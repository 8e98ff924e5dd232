// Stand-in for the MiniJSON that ships inside Prime31's plug-ins (the real plug-in is not available here).
using System.Text.Json;

namespace P31.ThirdParty.MiniJSON
{
	public static class Json
	{
		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize<object>(obj);
		}
	}
}
