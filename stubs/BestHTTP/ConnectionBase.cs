// Stand-in for BestHTTP's BestHTTP.ConnectionBase: type only (named by HTTPConnectionRecycledDelegate).
namespace BestHTTP
{
    internal abstract class ConnectionBase
    {
    }
}
