// Stand-in for BestHTTP's BestHTTP.HTTPProxy: the proxy HTTPManager sends requests through.
using System;
using BestHTTP.Authentication;

namespace BestHTTP
{
    public class HTTPProxy
    {
        public HTTPProxy(Uri address, Credentials credentials, bool isTransparent)
        {
            Address = address;
            Credentials = credentials;
            IsTransparent = isTransparent;
        }

        public Uri Address { get; }

        public Credentials Credentials { get; }

        public bool IsTransparent { get; }
    }
}
