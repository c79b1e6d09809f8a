/*
 * One request kind, Post, the only member here.
 */
namespace ProductManagementSDK {
    public enum PMSRequestType {
        Post
    }
}
