namespace AFramework.Ads
{
    public enum AdsType
    {
        Banner = 0,
        Interstitial = 1,
        RewardedVideo = 2,
        /// <summary>
        /// NUM is one past the last real ad kind.
        /// </summary>
        NUM = 3
    }

    /// <summary>
    /// UserCancel is 0, so a zero-initialised value reads as UserCancel, not None.
    /// </summary>
    public enum AdsVideoEndError
    {
        UserCancel = 0,
        None = 1
    }
}
