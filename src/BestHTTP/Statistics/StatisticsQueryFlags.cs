/*
 * Byte flags: Connections, Cache and Cookies each take their own bit and combine with bitwise OR,
 * while All is 255, every bit set.
 */
namespace BestHTTP.Statistics
{
    [System.Flags]
    public enum StatisticsQueryFlags : byte
    {
        Connections     = 1,
        Cache           = 2,
        Cookies         = 4,

        All = 255
    }
}
