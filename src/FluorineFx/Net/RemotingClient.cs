/*
 * Batches remote AMF calls into HTTP posts and routes the replies back to callbacks. AddCall adds
 * each call as a body to a shared AMFMessage, keyed by the callback's hash code, and starts or
 * extends a short timer. When the timer fires, OnSend adds the connection's pending headers,
 * serializes the batch and posts it to the URL stored by Connect. OnRemoteResponse decodes the
 * reply, stores requested persistent headers on the connection and hands each body to the callback
 * whose id prefixes its target. Failures go to HandleServiceFailure, which raises a net status
 * event and completes every pending callback with error info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BestHTTP;
using FluorineFx.IO;
using ELVABEX.MVCS.Service;
using UnityEngine;

namespace FluorineFx.Net
{
	public class NetStatusEventArgs : EventArgs
	{
		private Exception _exception;
		private ASObject _info;
		/// <summary>
		/// Builds error-level info whose description is the exception's message; only this
		/// constructor sets Exception.
		/// </summary>
		internal NetStatusEventArgs(Exception exception)
		{
			_exception = exception;
			_info = new ASObject();
			//error – An internal error has occurred
			_info["level"] = "error";
			_info["code"] = "NetConnection.Call.BadVersion";
			_info["description"] = exception.Message;
		}
		internal NetStatusEventArgs(string message)
		{
			_info = new ASObject();
			//error – An internal error has occurred
			_info["level"] = "error";
			_info["code"] = "NetConnection.Call.BadVersion";
			_info["description"] = message;
		}

		/// <summary>
		/// Keeps the given info object as it is, and Exception stays null.
		/// </summary>
		internal NetStatusEventArgs(ASObject info)
		{
			_info = info;
		}

		/// <summary>
		/// Gets an exception object when a call to the server fails.
		/// </summary>
		public Exception Exception
		{
			get { return _exception; }
		}

		/// <summary>
		/// An ActionScript object with a code and description property.
		/// </summary>
		public ASObject Info
		{
			get { return _info; }
		}
	}

	internal class RemotingClient : INetConnectionClient
	{
		public const string FailureCodeConnection = "Connection";
		public const string FailureCodeService = "Service";
		public const string FailureCodeUndefined = "Undefined";
		public const string FailureLevelError = "error";
		public const string FailureLevelStatus = "status";

		private AMFMessage _amfMessage;
		/// <summary>
		/// Pending callbacks, keyed by the id sent as each body's response URI; an entry is removed
		/// once a result or failure reaches it.
		/// </summary>
		private readonly Dictionary<string, HttpResponse> _registeredCallbacks = new Dictionary<string, HttpResponse>();

		private string _gatewayUrl;
		private readonly NetConnection _netConnection;

		/// <summary>
		/// A one-shot timer (AutoReset false) delays the send, so calls made close together share
		/// one HTTP request.
		/// </summary>
		private readonly System.Timers.Timer _timerSend;
		private readonly object _batchLock = new object();

		public RemotingClient(NetConnection netConnection)
		{
			_netConnection = netConnection;
			_timerSend = new System.Timers.Timer();
			_timerSend.AutoReset = false;
			_timerSend.Elapsed += OnSend;

		}

		/// <summary>
		/// Execute remote command.
		/// </summary>
		public void Call(string command, HttpResponse callback, params object[] arguments)
		{
			// Only queues the call; the request goes out when the batch timer fires.
			AddCall(command, callback, arguments);
		}

		/// <summary>
		/// Connect to the RemotingService service using the specified gateway url.
		/// </summary>
		public void Connect(string command, params object[] arguments)
		{
			// Only stores the URL and contacts no server; Connected reports true from then on if
			// the URL is non-empty.
			_gatewayUrl = command;
		}

		public void Close()
		{
			throw new NotImplementedException();
		}

		public bool Connected => !string.IsNullOrEmpty(_gatewayUrl);

		private void OnRemoteResponse(HTTPRequest request, HTTPResponse response)
		{
			if(response != null && response.StatusCode == HttpResponse.HttpOk)
			{
				Dictionary<string, object> results = new Dictionary<string, object>();
				try
				{
					System.IO.MemoryStream ms = new System.IO.MemoryStream();
					ms.Write(response.Data, 0, response.Data.Length);
					ms.Position = 0;
					AMFDeserializer reader = new AMFDeserializer(ms);
					AMFMessage message = reader.ReadAMFMessage();
					foreach (AMFBody body in message.Bodies)
					{
						// A target such as "123/onResult" yields the id "123". A target with no
						// slash makes Substring throw, which leads into the failure path.
						int index = body.Target.LastIndexOf('/');
						string callbackID = body.Target.Substring(0, index);
						// Headers are scanned inside the body loop, so a reply with several bodies
						// adds the same persistent headers again for each body.
						for (int i = 0; i < message.HeaderCount; i++)
						{
							AMFHeader header = message.GetHeaderAt(i);

							if (header.Name == "RequestPersistentHeader")
							{
								// The header's content names the header to send, and holds its flag and data.
								ASObject persistentHeader = (ASObject)header.Content;
								_netConnection.AddHeader((string)persistentHeader["name"], (bool)persistentHeader["mustUnderstand"], persistentHeader["data"]);
							}
						}
						results.Add(callbackID, body.Content);
					}
				}
				catch (Exception)
				{
					// The failure path completes and removes every pending callback, so the
					// dispatch loop below finds only ids registered since then.
					HandleServiceFailure(request);
				}

				foreach (KeyValuePair<string, object> item in (results))
				{
					// Ids with no pending callback are ignored.
					if (_registeredCallbacks.ContainsKey(item.Key))
					{
						_registeredCallbacks[item.Key].ResultReceived(item.Value, response.StatusCode);
						_registeredCallbacks.Remove(item.Key);
					}
				}
			}
			else
			{
				// For a maintenance or 405 status, only the first pending callback is told; after
				// that, all pending callbacks receive the failure.
				if (response != null && (response.StatusCode == HttpResponse.HttpPellanixMaintenance || response.StatusCode == HttpResponse.HttpMethodNotAllowed) )
				{
					if (_registeredCallbacks.Any())
						_registeredCallbacks.First().Value.TriggerMaintenance();
				}
				HandleServiceFailure(request);
			}
		}

		private void HandleServiceFailure(HTTPRequest request)
		{
			string message;
			string code;
			// The cause is chosen in this order: a request exception, then an error, aborted or
			// timed-out state, then any received response, and otherwise undefined.
			if(request.Exception != null)
			{
				message = "ConnectionFailure: " + request.Exception.Message;
				code = FailureCodeConnection;
			}
            else if (request.State == HTTPRequestStates.Error || request.State == HTTPRequestStates.Aborted || request.State == HTTPRequestStates.ConnectionTimedOut || request.State == HTTPRequestStates.TimedOut)
            {
                message = "ConnectionFailure: Connection aborted or timed-out";
                code = FailureCodeConnection;
			}
			else if (request.Response != null)
			{
				message = "ServiceFailure: " + request.Response.Message + " (" + request.Response.StatusCode + ")";
				code = FailureCodeService;
            }
			else
			{
				message = "ServiceFailure: Undefined";
				code = FailureCodeUndefined;
            }

			ASObject info = new ASObject(new Dictionary<string, object>()
			{
				{"info", message},
				{"code", code},
				{"level", FailureLevelError}
			});

			// Replies with the maintenance status skip the net status event, but the callbacks
			// below are still completed.
			if (request.Response == null || request.Response.StatusCode != HttpResponse.HttpPellanixMaintenance)
				_netConnection.RaiseNetStatus(info);

			// Every pending callback receives the failure info, with -1 as the status when there
			// was no reply. A call placed by a callback meanwhile (a relogin) waits for its own reply.
			foreach (var item in _registeredCallbacks.ToList())
			{
				item.Value.ResultReceived(info, (request.Response != null ? request.Response.StatusCode : HttpResponse.HttpUndefined));
				_registeredCallbacks.Remove(item.Key);
			}
		}

		private void OnDownloadProgress(HTTPRequest originalRequest, int downloaded, int downloadLength)
		{
			_netConnection.RaiseOnProgress(downloaded, downloadLength);
		}

		public void AddCall(string command, HttpResponse callback, params object[] arguments)
		{
			// The timer thread builds and clears the batch in OnSend; the lock keeps a call from joining
			// a batch that is already written and then cleared.
			lock (_batchLock)
			{
				if (_amfMessage == null)
					_amfMessage = new AMFMessage((ushort)_netConnection.ObjectEncoding);

				// The callback's hash code becomes the body's response id. Adding the same
				// callback again before its reply makes Dictionary.Add throw.
				string id = callback.GetHashCode().ToString();
				_registeredCallbacks.Add(id, callback);
				AMFBody body = new AMFBody(command, id, arguments);
				_amfMessage.AddBody(body);
				// The first call starts a 100 ms wait. Each further call before the send adds 100
				// ms, and setting Interval on a running timer restarts its countdown, so a third
				// call waits 300 ms from that moment.
				if (!_timerSend.Enabled)
				{
					_timerSend.Interval = 100; // 0.1 sec
					_timerSend.Start();
				}
				else _timerSend.Interval += 100;
			}
		}

		private void OnSend(object sender, System.Timers.ElapsedEventArgs e)
		{
			lock (_batchLock)
			{
				_timerSend.Stop();
				_timerSend.Close();
				try
				{
					TypeHelper._Init();
					Uri uri = new Uri(_gatewayUrl);

					var request = new HTTPRequest(uri, HTTPMethods.Post, OnRemoteResponse)
					{
						DisableRetry = false,
						ConnectTimeout = TimeSpan.FromSeconds(20),
						Timeout = TimeSpan.FromSeconds(60)
					};

					request.OnProgress += OnDownloadProgress;
					request.AddHeader("Content-Type", "application/x-amf");

					if (_gatewayUrl.Contains("alpha"))
					{
						request.AddHeader("Authorization", "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("USERNAME:PASSWORD")));
					}

					// Connection headers are copied into this batch and then cleared, so each one
					// is sent once.
					foreach (var item in _netConnection.Headers)
					{
						_amfMessage.AddHeader(item.Value);
					}
					_netConnection.Headers.Clear();

					System.IO.MemoryStream stream = new System.IO.MemoryStream();
					AMFSerializer writer = new AMFSerializer(stream);

					writer.WriteMessage(_amfMessage);

					writer.Flush();
					writer.Close();

					request.RawData = stream.ToArray();

					request.Send();
					// Clearing the message lets the next AddCall start a fresh batch; this happens
					// only after Send returns.
					_amfMessage = null;
				}
				catch (Exception ex)
				{
					// Any failure while building or sending the request is reported as a net
					// status event carrying the exception.
					_netConnection.RaiseNetStatus(ex);
				}
			}
		}

	}
}
