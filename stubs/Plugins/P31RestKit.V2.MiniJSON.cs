// Stand-in for Prime31's P31RestKit.V2.MiniJSON: src only imports the namespace, so it holds
// nothing but this placeholder.
namespace P31RestKit.V2.MiniJSON
{
	internal static class Placeholder
	{
	}
}
