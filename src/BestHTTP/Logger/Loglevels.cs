/*
 * Byte-backed levels from All (0) to None (5), so numeric comparisons follow the declaration
 * order.
 */
namespace BestHTTP.Logger
{
    public enum Loglevels : byte
    {
        All,
        Information,
        Warning,
        Error,
        Exception,
        None
    }
}
