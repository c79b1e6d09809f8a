// Stand-in for the AdUnion SDK's namespace Adunion: HUD/rHUD.cs imports it and uses nothing from it.
namespace Adunion
{
	internal static class ImportedOnly { }
}
