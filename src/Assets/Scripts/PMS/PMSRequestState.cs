namespace ProductManagementSDK {
    // A new PMSRequestData is Pending (the default value) until PMSServerController sends it
    public enum PMSRequestState {
        Pending = 0,
        Inprogress,
        RetryFailed
    }
}
