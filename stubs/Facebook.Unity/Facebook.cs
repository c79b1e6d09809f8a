// Stand-in for the Facebook SDK's namespace Facebook.Unity: two game files import it and use nothing from it.
namespace Facebook.Unity
{
	internal static class ImportedOnly { }
}
