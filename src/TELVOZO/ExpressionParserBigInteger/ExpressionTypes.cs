/*
 * The same callback and IValue shapes as the double-based parser, with AFramework.BigInteger for
 * both arguments and results.
 */
namespace TELVOZO.ExpressionParserBigInteger
{
    public delegate AFramework.BigInteger ExpressionDelegate(params AFramework.BigInteger[] aParams);

    public delegate AFramework.BigInteger[] MultiResultDelegate(params AFramework.BigInteger[] aParams);

    public interface IValue
    {
        AFramework.BigInteger Value { get; }
    }
}
