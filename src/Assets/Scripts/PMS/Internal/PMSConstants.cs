/*
 * Declares a public class with no members, fields or state.
 */
namespace ProductManagementSDK.Internal
{
    public class PMSConstants
    {
    }
}
