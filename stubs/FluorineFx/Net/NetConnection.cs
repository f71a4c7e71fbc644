// Stand-in for FluorineFx's FluorineFx.Net.NetConnection, with the members the game's remoting uses:
// it queues AMF headers for the next batch and hands calls to the RemotingClient in src.
// Events are raised on the calling thread (RemotingClient runs on the engine loop).
using System;
using System.Collections.Generic;
using ELVABEX.MVCS.Service;
using FluorineFx.IO;

namespace FluorineFx.Net
{
    public class NetConnection
    {
        /// <summary>Header name and keys sent by SetCredentials.</summary>
        public const string CredentialsHeader = "Credentials";

        private INetConnectionClient _netConnectionClient;
        private readonly Dictionary<string, AMFHeader> _headers = new Dictionary<string, AMFHeader>();

        public NetConnection()
        {
            ObjectEncoding = ObjectEncoding.AMF0;
        }

        public ObjectEncoding ObjectEncoding { get; set; }

        public event NetStatusHandler NetStatus;

        public event ProgressHandler OnProgress;

        internal INetConnectionClient NetConnectionClient => _netConnectionClient;

        /// <summary>Headers waiting for the next batch, by name; the client moves them out when it sends.</summary>
        internal Dictionary<string, AMFHeader> Headers => _headers;

        /// <summary>Sets the gateway url; no request is made.</summary>
        public void Connect(string command, params object[] arguments)
        {
            _netConnectionClient = new RemotingClient(this);
            _netConnectionClient.Connect(command, arguments);
        }

        internal void Call(string command, HttpResponse callback, params object[] arguments)
        {
            _netConnectionClient.Call(command, callback, arguments);
        }

        /// <summary>Queues a header for the next batch, replacing a queued header of the same name.</summary>
        public void AddHeader(string operation, bool mustUnderstand, object param)
        {
            _headers[operation] = new AMFHeader(operation, mustUnderstand, param);
        }

        /// <summary>
        /// Queues the header "Credentials" with {userid, password, keepLoggedIn} for the next batch.
        /// </summary>
        public void SetCredentials(string userid, string password, bool keepLoggedIn)
        {
            var credentials = new ASObject
            {
                { "userid", userid },
                { "password", password },
                { "keepLoggedIn", keepLoggedIn }
            };
            AddHeader(CredentialsHeader, false, credentials);
        }

        internal void RaiseNetStatus(ASObject info)
        {
            NetStatus?.Invoke(this, new NetStatusEventArgs(info));
        }

        internal void RaiseNetStatus(Exception exception)
        {
            NetStatus?.Invoke(this, new NetStatusEventArgs(exception));
        }

        internal void RaiseOnProgress(int downloaded, int length)
        {
            OnProgress?.Invoke(this, downloaded, length);
        }
    }
}
