// Stand-in for NGUI's example-scripts namespace, which MainMenu imports but takes nothing from (the real NGUI is not available here).
namespace NGUIExample
{
	internal static class ExampleScripts
	{
	}
}
