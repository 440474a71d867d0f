/*
 * Callback types for formula evaluation over doubles, plus IValue for exposing a read-only number.
 */
namespace TELVOZO.ExpressionParser
{
    public delegate double ExpressionDelegate(params double[] aParams);

    /// <summary>
    /// Variant for callbacks that return several results.
    /// </summary>
    public delegate double[] MultiResultDelegate(params double[] aParams);

    public interface IValue
    {
        double Value { get; }
    }
}
