/*
 * Sends the game's remote API calls over one AMF3 NetConnection opened after injection. Each
 * public request method packs its arguments into an object array, gets a PellanixResponse from the
 * injector bound to the caller's callback, and passes both to Call, which answers from
 * ServiceCache when it can and otherwise prepends a hash of the arguments and invokes
 * "ApiName.procedure" on the gateway. The login overloads set credentials or a token header on the
 * connection before their getData call, so Connect must have run first. Connection status events
 * become error signals, and download progress becomes a 0..1 fraction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using FluorineFx;
using FluorineFx.Net;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;

namespace ELVABEX.MVCS.Service
{
	/// <summary>
	/// Registered as the IGameService implementation with single-context scope; the connection and
	/// the _seq counter live on this one instance.
	/// </summary>
	[Implements(typeof(IGameService), InjectionBindingScope.SINGLE_CONTEXT)]
    public class GameRemoteService : IGameService
    {
		[Inject(ContextKeys.CONTEXT)]
		public IContext Context { get; set; }
		
		[Inject]
		public IDataStorage DataStorage { get; set; }

		[Inject]
		public ServiceCache Cache { get; set; }

		[Inject]
		public IConfig GameConfig { get; set; }

		[Inject]
		public GameTime Time { get; set; }

		[Inject]
		public ServiceErrorSignal ServiceErrorSignal { get; set; }

		[Inject]
		public ConnectionErrorSignal ConnectionErrorSignal { get; set; }

		[Inject]
		public DownloadProgressSignal DownloadProgressSignal { get; set; }

		/// <summary>
		/// Runs after injection because it needs GameConfig; returns early if a connection exists,
		/// so repeat calls do not open a second one.
		/// </summary>
		[PostConstruct]
		public void Connect() {
			if (_conn != null) { return; }

			// A proxy location in host:port form is split at its last colon; the port must fit a
			// 16-bit signed value or Convert.ToInt16 throws.
			string proxyLocation = "".ToLower();
			int index = proxyLocation.LastIndexOf(":");
			if (index > 0) {
				string proxyUrl = proxyLocation.Substring(0, index);
				short proxyPort = Convert.ToInt16(proxyLocation.Substring(index + 1, proxyLocation.Length - index - 1));
				BestHTTP.HTTPManager.Proxy = new BestHTTP.HTTPProxy(new Uri("http://" + proxyUrl + ":" + proxyPort), null, true);
			}

			_conn = new NetConnection();
			_conn.ObjectEncoding = ObjectEncoding.AMF3;
			// Handlers are attached before Connect so status and progress events from the first
			// connection are not missed.
			_conn.NetStatus += this.StatusHandler;
			_conn.OnProgress += this.ProgressHandler;
			_conn.Connect(GameConfig.GatewayUrl + GameConfig.ApiAddress);
		}

		/// <summary>
		/// Each call advances _seq, so two logins give different ids; e.g. with _seq at 0 the
		/// result is the hash followed by "2.00;1".
		/// </summary>
		private string CreateLoginId(string prepend) {
			_seq++;
			string id = MD5.Create(prepend + GameConfig.ClientId + _seq);
			return string.Format("{0}{1};{2}", id, ClientVersion, _seq);
		}

		/// <summary>
		/// Returns an empty string while no account is stored, so calls made before login carry an
		/// empty hash; otherwise hashes the client id, account row id, general config seed and the
		/// flattened arguments.
		/// </summary>
		private string CreateHandleHash(params object[] arguments) {
			string ret;
			AccountEntity account = DataStorage.Get<AccountEntity>();
			if (null != account) {
				_seq++;
				ConfigGeneralEntity general = DataStorage.Get<ConfigGeneralEntity>();
				ret = MD5.Create(GameConfig.ClientId + Entity.ExtractRowId(account.Id)
					+ general.Seed
					+ ConcatArguments(ConvertToDictionary(arguments)));
			} else {
				ret = string.Empty;
			}
			return ret;
		}

		/// <summary>
		/// Keys elements by their position as strings, e.g. {"main", true} becomes {"0": "main",
		/// "1": true}.
		/// </summary>
		private static Dictionary<string, object> ConvertToDictionary(params object[] args)
		{
			var dict = new Dictionary<string, object>();
			int last = args.Length;
			for (int i = 0; i < last; i++) {
				dict.Add(i.ToString(), args[i]);
			}
			return dict;
		}

		/// <summary>
		/// Flattens arguments into one string for the handle hash: null and string values
		/// contribute only their key, booleans add 1 or 0, arrays and dictionaries recurse with
		/// their own keys after the parent key, and anything else appends its text form. E.g. {"0":
		/// "main", "1": true} gives "0" + "11" = "011".
		/// </summary>
		private static string ConcatArguments(Dictionary<string, object> dict)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string key in dict.Keys) {
				if (null == dict[key]) {
					sb.Append(key);
					continue;
				} else if (dict[key] is bool) {
					sb.Append(key + ((bool)dict[key] ? "1" : "0"));
					continue;
				} else if (dict[key] is Array) {
					// ASObject arrays are keyed by index directly; other arrays are copied into an
					// object array first so ConvertToDictionary can index them.
					if (dict[key] is ASObject[]) {
						ASObject[] asObjs = (ASObject[])dict[key];
						var asDict = new Dictionary<string, object>();
						for (int j = 0; j < asObjs.Length; j++) {
							asDict.Add(j.ToString(), asObjs[j]);
						}
						sb.Append(key + ConcatArguments(asDict));
						continue;
					}
					Array arr = (Array)dict[key];
					object[] items = new object[arr.Length];
					arr.CopyTo(items, 0);
					sb.Append(key + ConcatArguments(ConvertToDictionary(items)));
					continue;
				} else if (dict[key] is IDictionary) {
					var objDict = new Dictionary<string, object>();
					foreach (var k in (dict[key] as IDictionary).Keys) {
						var val = (dict[key] as IDictionary)[k];
						objDict.Add(k.ToString(), val);
					}
					sb.Append(key + ConcatArguments(objDict));
					continue;
				} else if (dict[key] is string) {
					//notice that strings are no longer included in hash calculation since strings can be
					//mutated on the server side
					sb.Append(key);
					continue;
				}
				sb.Append(key + dict[key]);
			}
			return sb.ToString();
		}
		
		/// <summary>
		/// Credentials are stored on the connection before the getData call so they travel with it.
		/// </summary>
		public void Login(string alias, string pass, bool keepLoggedIn, bool deliverTranslation, Action<EntitiesResponseVo> callback) {
			SetCredentials(alias, pass, keepLoggedIn);
			var arguments = new object[] { "main", deliverTranslation };
			var response = ((MVCSContext)Context)
				.injectionBinder.GetInstance<PellanixResponse>()
				.SetParams(callback, Time);
			Call(GetDataCommand, response, arguments);
		}

		/// <summary>
		/// Token login: adds the Token header, then loads the "main" context like the password
		/// login.
		/// </summary>
		public void Login(string token, bool deliverTranslations, Action<EntitiesResponseVo> callback) {
			SetToken(token);
			var arguments = new object[] { "main", deliverTranslations };
			var response = ((MVCSContext)Context)
				.injectionBinder.GetInstance<PellanixResponse>()
				.SetParams(callback, Time);
			Call(GetDataCommand, response, arguments);
		}

		/// <summary>
		/// Get all available data in the given context
		/// </summary>
		/// <param name="context">Context is either "main", "season", or "manager"</param>
		/// <param name="dictParams">(Optional) keys: Model.QueryKeys</param>
		/// <param name="callback">Callback function</param>
		public void GetData(string context, Dictionary<string, object> dictParams, Action<EntitiesResponseVo> callback) {
			// Absent parameters are sent as an empty string, keeping the argument count at two.
			var arguments = dictParams == null ? new object[] { context, string.Empty } : new object[] { context, dictParams };
			var response = ((MVCSContext)Context)
				.injectionBinder.GetInstance<PellanixResponse>()
				.SetParams(callback, Time);
			Call(GetDataCommand, response, arguments);
		}
		
		/// <summary>
		/// Get a single Entity by Id
		/// </summary>
		/// <param name="type">Type(Model Name)</param>
		/// <param name="id">Author-local Id</param>
		/// <param name="ccode">Country code</param>
		/// <param name="callback"></param>
		public void GetElement(string type, uint id, string ccode, Action<EntitiesResponseVo> callback) {
			var arguments = new object[] { type, id, ccode };
			var response = ((MVCSContext)Context)
				.injectionBinder.GetInstance<PellanixResponse>()
				.SetParams(callback, Time);
			Call(GetElementCommand, response, arguments);
		}

		/// <summary>
		/// Get one or more entities
		/// 
		/// Account Context: Ignores Country Code
		///  
		/// Config Context: Ignores Country Code
		/// 
		/// League Context: Ignores Country Code
		/// 
		/// Club Context: if (country param) then ignore country 'if' statement; else owning account's country
		/// </summary>
		/// <param name="type">Type(Model Name)</param>
		/// <param name="ccode">Country</param>
		/// <param name="dictParams">(Optional) keys: Model.QueryKeys</param>
		/// <param name="callback">Callback Function</param>
		/// <param name="limitFrom">Query param 'limit:from' (param 1 of 2)</param>
		/// <param name="limitOffset">Query param 'limit:offset' (param 2 of 2)</param>
		/// <param name="orderBy">Enable sorting the query result. Usually you give a column name</param>
		/// <param name="orderDir">The sorting order. Usually values "asc" or "desc"</param>
		public void GetElements(string type, string ccode, Dictionary<string, object> dictParams, Action<EntitiesResponseVo> callback, uint limitFrom = 0, uint limitOffset = 0, string orderBy = null, string orderDir = null) {
			// As in GetData, null parameters are sent as an empty string so the limit and order
			// values stay the fourth to seventh arguments.
			object[] arguments = dictParams != null ? new object[] { type, ccode, dictParams, limitFrom, limitOffset, orderBy, orderDir } : new object[] { type, ccode, string.Empty, limitFrom, limitOffset, orderBy, orderDir };
			var response = ((MVCSContext)Context)
				.injectionBinder.GetInstance<PellanixResponse>()
				.SetParams(callback, Time);
			Call(GetElementsCommand, response, arguments);
		}

		/// <summary>
		/// Get information on a certain context and/or target action
		/// </summary>
		/// <param name="context"></param>
		/// <param name="action"></param>
		/// <param name="callback"></param>
		public void GetInfo(string context, string action, Action<EntitiesResponseVo> callback) {
			var arguments = new object[] { context, action };
			var response = ((MVCSContext)Context)
				.injectionBinder.GetInstance<PellanixResponse>()
				.SetParams(callback, Time);
			Call(GetInfoCommand, response, arguments);
		}

		/// <summary>
		/// Get a language resource file (Translation)
		/// </summary>
		/// <param name="lang">Language code</param>
		/// <param name="callback"></param>
		public void GetTranslation(string lang, Action<EntitiesResponseVo> callback) {
			// In the handle hash the language value, being a string inside a dictionary, adds only
			// its key: the arguments flatten to "0" + "1" + "2lcode" = "012lcode" for any
			// language.
			var queryParams = new Dictionary<string, string> { { "lcode", lang } };
			var arguments = new object[] { "Lcode", "explicit", queryParams };
			var response = ((MVCSContext)Context)
				.injectionBinder.GetInstance<PellanixResponse>()
				.SetParams(callback, Time);
			Call(GetTranslationCommand, response, arguments);
		}

		/// <summary>
		/// Process an action for a given context, returns the updated data
		/// </summary>
		/// <param name="context">Context is either "main", "season" or "manager"</param>
		/// <param name="action">An action</param>
		/// <param name="dictParams">Action specific parameters</param>
		/// <param name="callback"></param>
		public void ProcessData(string context, string action, Dictionary<string, object> dictParams, Action<EntitiesResponseVo> callback) {
			// Unlike GetData, a null parameter dictionary is left out, so the server receives two
			// arguments instead of three.
			var arguments = dictParams == null ? new object[] { context, action } : new object[] { context, action, dictParams };
			var response = ((MVCSContext)Context)
				.injectionBinder.GetInstance<PellanixResponse>()
				.SetParams(callback, Time);
			Call(ProcessDataCommand, response, arguments);
		}

		/// <summary>
		/// Set data modified on the client to the API Server
		/// </summary>
		/// <param name="type">Type(Model Name)</param>
		/// <param name="id">Author-local Id</param>
		/// <param name="action">Editor action; only 'UPDATE' recognised for now</param>
		/// <param name="dictParams">set of fields to update in the row identified by Id as key-value pairs</param>
		/// <param name="callback"></param>
		public void SetElement(string type, uint id, string action, Dictionary<string, object> dictParams, Action<EntitiesResponseVo> callback) {
			var arguments = dictParams == null ? new object[] { type, id, action } : new object[] { type, id, action, dictParams };
			var response = ((MVCSContext)Context)
				.injectionBinder.GetInstance<PellanixResponse>()
				.SetParams(callback, Time);
			Call(SetElementCommand, response, arguments);
		}

		/// <summary>
		/// The cache control id uses the procedure, the first argument when it is a string, and the
		/// second when it is an int or uint (else 0); e.g. GetElement("club", 5, ...) gives
		/// ("getElement", "club", 5). The request id adds BuildHash of all arguments, so different
		/// parameters are cached separately.
		/// </summary>
		private void Call(string procedure, PellanixResponse response, params object[] arguments) {
			//check cache
			string controlId = Cache.CreateCacheControlId(procedure, arguments[0] as string,
				(arguments.Length > 1 && (arguments[1] is int || arguments[1] is uint)) ? Convert.ToUInt32(arguments[1]) : 0);
			string cacheableId = Cache.CreateRequestId(controlId, BuildHash(arguments));
			var entities = Cache.Get(cacheableId);
			// A hit calls back synchronously and sends nothing.
			if (null != entities) { // in cache, reply and exit
				response.Callback(new EntitiesResponseVo { Entities = entities});
				return;
			}

			response.RequestId = cacheableId;
			// The handle hash goes first, shifting every caller argument one place, e.g. {"main",
			// true} is sent as {hash, "main", true}; the hash is built from the original arguments
			// without itself.
			var newArguments = new object[arguments.Length + 1];
			newArguments[0] = CreateHandleHash(arguments);
			for (int i = 1; i < newArguments.Length; i++) {
				newArguments[i] = arguments[i - 1];
			}

			//call
			SetClientHeader();
            string gatewayUri = new System.Uri(GameConfig.GatewayUrl + GameConfig.ApiAddress).ToString();
            _conn.NetConnectionClient.Connect(gatewayUri);
			_conn.Call(GameConfig.ApiName + "." + procedure, response, newArguments);
		}

		/// <summary>
		/// Concatenates the arguments' text; dictionaries contribute key then value per entry in
		/// their enumeration order, e.g. {"main", {"a": 1}} gives "maina1". Unlike ConcatArguments,
		/// string values are included.
		/// </summary>
		private static string BuildHash(IEnumerable<object> arguments) {
			StringBuilder sb = new StringBuilder();
			foreach (var arg in arguments) {
				if (arg is IDictionary) {
					var dict = arg as IDictionary;
					foreach (DictionaryEntry kvp in dict) {
						sb.Append(kvp.Key).Append(kvp.Value);
					}
				} else {
					sb.Append(arg);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Reports 1.0 when the length is zero or negative; e.g. 512 of 2048 bytes dispatches 0.25.
		/// </summary>
		private void ProgressHandler(object sender, int downloaded, int length) {
			float ret = (length <= 0) ? 1.0f : (float)downloaded / (float)length;
			DownloadProgressSignal.Dispatch(ret);
		}

		private void StatusHandler(object sender, NetStatusEventArgs e)
		{
			//note that just netStream's completing of a download does not mean that
			//the downloaded content has a valid format
			string level = e.Info.ContainsKey("level") ? (e.Info["level"] as string) : string.Empty;
			string code = e.Info.ContainsKey("code") ? (e.Info["code"] as string) : string.Empty;
			string description = e.Info.ContainsKey("message") ? (e.Info["message"] as string) : string.Empty;

			// Error codes "Undefined" and "Connection" go to the connection signal and "Service"
			// to the service signal; other error codes are dropped, and every status-level event
			// is also sent on the connection signal.
			if (level == "error") {
				switch (code) {
					case "Undefined":
					case "Connection": ConnectionErrorSignal.Dispatch(description); return;
					case "Service": ServiceErrorSignal.Dispatch(description); return;
				}
			} else if (level == "status") {
				ConnectionErrorSignal.Dispatch(description);
			}
		}
		
		/// <summary>
		/// The password is sent as its hash plus a login id derived from that hash and the alias
		/// with non-alphanumerics removed, ending in ";0"; e.g. hash, id hash, then "2.00;1;0" on
		/// the first login.
		/// </summary>
		private void SetCredentials(string alias, string pass, bool keepLoggedIn) {
			string passHash = MD5.Create(pass);
			passHash = passHash + CreateLoginId(TrimSpecialChars(alias) + passHash) + ";0"; //auto generated login id appended with trailing ';0'
			_conn.SetCredentials(alias, passHash, keepLoggedIn);
			SetClientHeader();
		}
		
		/// <summary>
		/// The salt hashes the device type returned by SetClientHeader with the client id and
		/// token, so the client header must be set first here.
		/// </summary>
		private void SetToken(string token) {
			string key = SetClientHeader();
			var tokenHeader = new ASObject { { "key", token }, { "salt", MD5.Create(key + GameConfig.ClientId + token) } };
			_conn.AddHeader("Token", false, tokenHeader);
		}

		/// <summary>
		/// Adds the "pellanix" header with the device type and configured client version, returning
		/// the device type for use in the token salt.
		/// </summary>
		private string SetClientHeader() {
			string deviceType = "android_phone";

			var clientHeader = new ASObject();
			clientHeader.Add("device", deviceType);
			clientHeader.Add("clientVersion", GameConfig.ClientVersion);

			_conn.AddHeader("pellanix", false, clientHeader);

			return deviceType;
		}

		/// <summary>
		/// Keeps only ASCII letters and digits, e.g. "ab_c-1" becomes "abc1"; an empty alias gives
		/// an empty string.
		/// </summary>
		private static string TrimSpecialChars(string s) {
			StringBuilder sb = new StringBuilder();
			int len = s.Length;
			for (int i = 0; i < len; i++) {
				char ch = s[i];
				if (PermittedCharacters.IndexOf(ch) >= 0) { sb.Append(ch); }
			}
			return sb.ToString();
		}

		/// <summary>
		/// Shared counter incremented by CreateLoginId and CreateHandleHash.
		/// </summary>
		private int _seq;

		/// <summary>
		/// Created once in Connect; every call and header goes through it.
		/// </summary>
		private FluorineFx.Net.NetConnection _conn;

		private const string AmfProxy = "";
		private const string ClientVersion = "2.00";
		private const string PermittedCharacters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

		#region Procedures
		/// <summary>
		/// Remote procedure names, appended to GameConfig.ApiName and a dot in Call, and also part
		/// of the cache control id.
		/// </summary>
		public const string GetDataCommand = "getData";
		public const string GetElementCommand = "getElement";
		public const string GetElementsCommand = "getElements";
		public const string GetInfoCommand = "getInfo";
		public const string GetTranslationCommand = "getTranslation";
		public const string ProcessDataCommand = "processData";
		public const string SetElementCommand = "setElement";
		#endregion Procedures
	}

	/// <summary>
	/// Base for responses holding a request id and result or maintenance callbacks; the enums group
	/// status names while the constants carry their numeric codes.
	/// </summary>
	abstract class HttpResponse
	{
		public string RequestId { get; set; }
		public abstract void ResultReceived(object result, int statusCode);

		public abstract void TriggerMaintenance(); //triggered before result received

		public enum HttpSuccessfull {
			HttpOk
		}

		public enum HttpClientError {
			HttpUnauthorized,
			HttpPaymentRequired,
			HttpForbidden,
			HttpNotFound,
			HttpMethodNotAllowed,
			HttpNotAcceptable,
			HttpProxyAuthRequired,
			HttpRequestTimeout,
			HttpConflict,
			HttpGone,
			HttpLengthRequired,
			HttpPreconditionFailed,
			HttpRequestEntityTooLarge,
			HttpRequestUriTooLong,
			HttpUnsupportedMediaType,
			HttpRequestedRangeNotSatisfiable,
			HttpExpectationFailed,
		}

		public enum HttpServerError {
			HttpInternalServerError,
			HttpNotImplemented,
			HttpBadGateway,
			HttpServiceUnavailable,
			HttpGatewayTimeout,
			HttpUnsupportedVersion
		}

		public const int HttpOk = 200;
		public const int HttpUnauthorized = 401;
		public const int HttpPaymentRequired = 402;
		public const int HttpForbidden = 403;
		public const int HttpNotFound = 404;
		public const int HttpMethodNotAllowed = 405;
		public const int HttpNotAcceptable = 406;
		public const int HttpProxyAuthRequired = 407;
		public const int HttpRequestTimeout = 408;
		public const int HttpConflict = 409;
		public const int HttpGone = 410;
		public const int HttpLengthRequired = 411;
		public const int HttpPreconditionFailed = 412;
		public const int HttpRequestEntityTooLarge = 413;
		public const int HttpRequestUriTooLong = 414;
		public const int HttpUnsupportedMediaType = 415;
		public const int HttpRequestedRangeNotSatisfiable = 416;
		public const int HttpExpectationFailed = 417;
		/// <summary>
		/// 430 is not a standard HTTP status and has no matching enum member.
		/// </summary>
		public const int HttpPellanixMaintenance = 430;
		public const int HttpInternalServerError = 500;
		public const int HttpNotImplemented = 501;
		public const int HttpBadGateway = 502;
		public const int HttpServiceUnavailable = 503;
		public const int HttpGatewayTimeout = 504;
		public const int HttpUnsupportedVersion = 505;
		/// <summary>
		/// Negative, so it cannot collide with any real status code.
		/// </summary>
		public const int HttpUndefined = -1;
	}
}
