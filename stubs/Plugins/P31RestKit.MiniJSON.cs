// Stand-in for Prime31's P31RestKit.MiniJSON: src only imports the namespace (and so its parent
// P31RestKit), so it holds nothing but this placeholder.
namespace P31RestKit.MiniJSON
{
	internal static class Placeholder
	{
	}
}
