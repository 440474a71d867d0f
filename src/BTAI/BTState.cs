/*
 * Behaviour-tree node results; Failure is 0 and is the default value.
 */
namespace BTAI
{
    public enum BTState
    {
        Failure = 0,
        Success = 1,
        Continue = 2,
        Abort = 3
    }
}
