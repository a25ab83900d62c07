namespace ValleRia.Social
{
    /// <summary>
    /// Why a social network request did not succeed.
    /// </summary>
    public enum FailureReason
    {
        NoError,
        Failed,
        CancelledByUser
    }
}
