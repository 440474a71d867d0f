/*
 * Purchase categories, save-merge rules and receipt-verification timing.
 */
namespace SIS
{
    public enum IAPType
    {
        Default = 0,
        Currency = 1,
        Virtual = 2
    }

    public enum MergeConflictRule
    {
        UserPrompt = 0,
        UseLocal = 1,
        UseServer = 2,
        Custom = 3
    }

    public enum VerificationType
    {
        none = 0,
        onStart = 1,
        onPurchase = 2,
        /// <summary>
        /// Numerically, 3 equals onStart plus onPurchase.
        /// </summary>
        both = 3
    }
}
