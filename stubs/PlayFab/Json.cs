// Stand-in for the PlayFab SDK's namespace PlayFab.Json: cPlayfabServer imports it and uses nothing from it.
namespace PlayFab.Json
{
	internal static class ImportedOnly { }
}
