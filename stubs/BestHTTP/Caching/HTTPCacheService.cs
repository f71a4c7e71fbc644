// Stand-in for BestHTTP's BestHTTP.Caching.HTTPCacheService: there is no disk cache, so
// maintenance has nothing to do.
namespace BestHTTP.Caching
{
    public static class HTTPCacheService
    {
        public static void BeginMaintainence(HTTPCacheMaintananceParams maintananceParam)
        {
        }
    }
}
