// Stand-in for BestHTTP's BestHTTP.Caching.HTTPCacheMaintananceParams: cache maintenance limits.
using System;

namespace BestHTTP.Caching
{
    public sealed class HTTPCacheMaintananceParams
    {
        public HTTPCacheMaintananceParams(TimeSpan deleteOlder, ulong maxCacheSize)
        {
            DeleteOlder = deleteOlder;
            MaxCacheSize = maxCacheSize;
        }

        public TimeSpan DeleteOlder { get; }

        public ulong MaxCacheSize { get; }
    }
}
