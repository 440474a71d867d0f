namespace AFramework.IAP
{
    /// <summary>
    /// Invalid is -1, so a zero-initialised value reads as SimpleIAPSystem.
    /// </summary>
    public enum eBillingSystem
    {
        Invalid = -1,
        SimpleIAPSystem = 0,
        SDKBOXIAP = 1
    }

    public enum eProductType
    {
        Consumable = 0,
        NonConsumable = 1,
        Subscription = 2
    }
}
