// Stand-in for Prime31's FacebookSessionDefaultAudience (the real plug-in is not available here).
namespace Prime31
{
	public enum FacebookSessionDefaultAudience
	{
		None,
		OnlyMe,
		Friends,
		Everyone
	}
}
