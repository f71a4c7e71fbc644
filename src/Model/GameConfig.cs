#region Using Directives

using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

#endregion

namespace ELVABEX.MVCS.Model
{
    #region Classes

    /// <summary>
    /// The client's static settings, read once from StreamingAssets/GameConfig.json. The environment
    /// variable GAME_SERVER_URL, when set, replaces the server list with that one base url (tests and
    /// local runs use it to point the client at another port).
    /// </summary>
    public class GameConfig : IConfig
    {
        #region Constructors

        public GameConfig()
        {
            string path = Path.Combine(Application.streamingAssetsPath, FileName);
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
            {
                JsonElement root = document.RootElement;
                _serverList = root.GetProperty("servers").EnumerateArray().Select(s => s.GetString()).ToArray();
                ApiAddress = root.GetProperty("apiAddress").GetString();
                ApiName = root.GetProperty("apiName").GetString();
                ClientId = root.GetProperty("clientId").GetString();
                BuildVersion = root.GetProperty("buildVersion").GetString();
                ClientVersion = root.GetProperty("clientVersion").GetString();
                FileNameMaintenanceInfo = root.GetProperty("fileNameMaintenanceInfo").GetString();
                _avatarPath = root.GetProperty("avatarPath").GetString();
                _mediaPath = root.GetProperty("mediaPath").GetString();
            }

            string serverUrl = Environment.GetEnvironmentVariable(ServerUrlVariable);
            if (!string.IsNullOrEmpty(serverUrl))
                _serverList = new[] { serverUrl };

            GatewayUrl = _serverList[0];
            MediaHost = _serverList[0] + _mediaPath;
        }

        #endregion

        #region IConfig implementation

        public string ApiAddress { get; private set; }
        public string ApiName { get; private set; }
        public string ClientId { get; private set; }
        public string BuildVersion { get; private set; }
        public string ClientVersion { get; private set; }
        public string DeviceToken { get; set; }
        public string FileNameMaintenanceInfo { get; private set; }
        /// <summary>
        /// Starts as the first server; SetGatewayById and the gateway reply replace it.
        /// </summary>
        public string GatewayUrl { get; set; }
        public string MediaHost { get; set; }
        public string AvatarHost { get { return _serverList[0] + _avatarPath; } }
        public string[] ServerList { get { return _serverList; } }

        /// <summary>
        /// An index outside the list (e.g. a saved id from an older list) selects the first server.
        /// </summary>
        public void SetGatewayById(int serverIndex)
        {
            GatewayUrl = serverIndex >= 0 && serverIndex < _serverList.Length ? _serverList[serverIndex] : _serverList[0];
        }

        #endregion

        #region Non-public fields

        #region Constants

        private const string FileName = "GameConfig.json";

        /// <summary>
        /// Overrides the server list with a single base url, e.g. "http://127.0.0.1:9000/".
        /// </summary>
        private const string ServerUrlVariable = "GAME_SERVER_URL";

        #endregion

        private readonly string _avatarPath;
        private readonly string _mediaPath;
        private string[] _serverList;

        #endregion
    }

    #endregion
}
