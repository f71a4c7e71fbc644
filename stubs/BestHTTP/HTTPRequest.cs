// Stand-in for BestHTTP's BestHTTP.HTTPRequest, over System.Net.Http: Send runs the request on a
// worker thread; progress and the finished callback are handed to the engine loop
// (UnityEngine.StandIn.Player.Post), so they run on the loop thread as on the engine's main thread.
// A reply with any status is Finished; a transport failure is Error with Exception set; running past
// Timeout is TimedOut, past ConnectTimeout ConnectionTimedOut. No retries, no cache.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace BestHTTP
{
    public class HTTPRequest
    {
        private readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
            State = HTTPRequestStates.Initial;
        }

        public Uri Uri { get; }

        public HTTPMethods MethodType { get; set; }

        public OnRequestFinishedDelegate Callback { get; set; }

        public OnDownloadProgressDelegate OnProgress { get; set; }

        /// <summary>
        /// This stub never reads this property and never retries a request. In BestHTTP, setting it
        /// stops a failed request from being retried.
        /// </summary>
        public bool DisableRetry { get; set; }

        /// <summary>
        /// This stub never reads this property either, because it has no cache. In BestHTTP,
        /// setting it keeps the request from reading or filling the cache.
        /// </summary>
        public bool DisableCache { get; set; }

        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);

        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);

        /// <summary>The request body.</summary>
        public byte[] RawData { get; set; }

        public HTTPRequestStates State { get; private set; }

        /// <summary>Null unless a reply arrived.</summary>
        public HTTPResponse Response { get; private set; }

        public Exception Exception { get; private set; }

        public void AddHeader(string name, string value)
        {
            _headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public HTTPRequest Send()
        {
            // In this stub the state goes from Queued straight to the final state. BestHTTP also
            // moves a request through Processing while it runs.
            State = HTTPRequestStates.Queued;
            Task.Run(Run);
            return this;
        }

        private async Task Run()
        {
            HTTPRequestStates state;
            HTTPResponse response = null;
            Exception exception = null;
            using (var timeout = new CancellationTokenSource(Timeout))
            {
                try
                {
                    response = await Exchange(timeout.Token);
                    state = HTTPRequestStates.Finished;
                }
                catch (OperationCanceledException) when (timeout.IsCancellationRequested)
                {
                    state = HTTPRequestStates.TimedOut;
                }
                catch (Exception ex) when (ex.InnerException is TimeoutException)
                {
                    state = HTTPRequestStates.ConnectionTimedOut;
                }
                catch (Exception ex)
                {
                    state = HTTPRequestStates.Error;
                    exception = ex;
                }
            }
            Player.Post(() =>
            {
                State = state;
                Response = response;
                Exception = exception;
                Callback?.Invoke(this, response);
            });
        }

        private async Task<HTTPResponse> Exchange(CancellationToken cancellation)
        {
            using (var message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri))
            {
                if (RawData != null)
                    message.Content = new ByteArrayContent(RawData);
                foreach (KeyValuePair<string, string> header in _headers)
                {
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                        message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                if (!HTTPManager.KeepAliveDefaultValue)
                    message.Headers.ConnectionClose = true;

                HttpClient client = HTTPManager.GetClient(ConnectTimeout);
                using (HttpResponseMessage reply = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, cancellation))
                {
                    long? contentLength = reply.Content.Headers.ContentLength;
                    var data = new MemoryStream();
                    using (Stream body = await reply.Content.ReadAsStreamAsync(cancellation))
                    {
                        byte[] buffer = new byte[16 * 1024];
                        int read;
                        while ((read = await body.ReadAsync(buffer, 0, buffer.Length, cancellation)) > 0)
                        {
                            data.Write(buffer, 0, read);
                            int downloaded = (int)data.Length;
                            int length = (int)(contentLength ?? -1);
                            Post(() => OnProgress?.Invoke(this, downloaded, length));
                        }
                    }
                    return new HTTPResponse((int)reply.StatusCode, reply.ReasonPhrase, data.ToArray());
                }
            }
        }

        private static void Post(Action action)
        {
            Player.Post(action);
        }
    }
}
