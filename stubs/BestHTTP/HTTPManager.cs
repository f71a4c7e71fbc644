// Stand-in for BestHTTP's BestHTTP.HTTPManager: the global settings the game sets at startup, applied
// to the System.Net.Http clients the requests share. Finished requests are handed to the engine loop
// by HTTPRequest itself, so Setup has nothing to start.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace BestHTTP
{
    public static class HTTPManager
    {
        private static readonly Dictionary<string, HttpClient> Clients = new Dictionary<string, HttpClient>();

        public static bool IsCachingDisabled { get; set; }

        public static bool KeepAliveDefaultValue { get; set; } = true;

        public static byte MaxConnectionPerServer { get; set; } = 4;

        public static HTTPProxy Proxy { get; set; }

        public static void Setup()
        {
        }

        /// <summary>A shared client for the current settings and the given connect timeout.</summary>
        internal static HttpClient GetClient(TimeSpan connectTimeout)
        {
            HTTPProxy proxy = Proxy;
            string key = connectTimeout.Ticks + "|" + MaxConnectionPerServer + "|" + proxy?.Address;
            lock (Clients)
            {
                HttpClient client;
                if (!Clients.TryGetValue(key, out client))
                {
                    var handler = new SocketsHttpHandler
                    {
                        ConnectTimeout = connectTimeout,
                        MaxConnectionsPerServer = Math.Max(1, (int)MaxConnectionPerServer),
                        UseCookies = false,
                        AllowAutoRedirect = true
                    };
                    if (proxy != null)
                    {
                        handler.Proxy = new WebProxy(proxy.Address);
                        handler.UseProxy = true;
                    }
                    client = new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
                    Clients.Add(key, client);
                }
                return client;
            }
        }
    }
}
