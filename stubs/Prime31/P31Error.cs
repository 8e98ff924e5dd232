// Stand-in for Prime31's P31Error, the error its plug-ins report (the real plug-in is not available here).
namespace Prime31
{
	public class P31Error
	{
		public string message;

		public P31Error(string message)
		{
			this.message = message;
		}

		public override string ToString()
		{
			return message;
		}
	}
}
