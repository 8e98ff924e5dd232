// Stand-in for Prime31's HTTPVerb (the real plug-in is not available here).
namespace Prime31
{
	public enum HTTPVerb
	{
		GET,
		POST
	}
}
