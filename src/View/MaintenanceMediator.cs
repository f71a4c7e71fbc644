/*
 * Polls a maintenance info file and shows what it says. A coroutine requests the file from the
 * current gateway every 300 seconds. The handler on the shared FileResponseSignal ignores other
 * URLs, stops listening after its own response, parses key=value lines and passes the message and
 * expiry to the view.
 */
using System;
using ELVABEX.MVCS.Controller;
using System.Collections;
using System.Text;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace ELVABEX.MVCS.View
{
    [Mediates(typeof(MaintenanceView))]
    public class MaintenanceMediator : Mediator
    {
        private const string ParamExpires = "expires";
        private const string ParamMessage = "message";
        private const int UpdateIntervalMaintenanceFileInSeconds = 300;

        [Inject]
        public FileRequestSignal FileRequestSignal { get; set; }

        [Inject]
        public FileResponseSignal FileResponseSignal { get; set; }

        [Inject]
        public IConfig GameConfig { get; set; }

        [Inject]
        public MaintenanceView View { get; set; }

        public override void OnRegister()
        {
            StartCoroutine(UpdateMaintenanceInfo());
        }

        public override void OnRemove()
        {
            StopCoroutine(UpdateMaintenanceInfo());
            FileResponseSignal.RemoveListener(OnFileLoaded);
        }

        private IEnumerator UpdateMaintenanceInfo()
        {
            while (true)
            {
                // Removing before adding keeps exactly one registration when an earlier request
                // was never answered.
                FileResponseSignal.RemoveListener(OnFileLoaded);
                FileResponseSignal.AddListener(OnFileLoaded);
                // The URL is rebuilt on each poll, so a changed gateway is used from the next
                // request on.
                FileRequestSignal.Dispatch(GameConfig.GatewayUrl + GameConfig.FileNameMaintenanceInfo);

                yield return new WaitForSeconds(UpdateIntervalMaintenanceFileInSeconds);
            }
        }

        private void OnFileLoaded(string url, byte[] bytes)
        {
            // Responses for other files arrive on the same signal and are skipped here.
            if (url != GameConfig.GatewayUrl + GameConfig.FileNameMaintenanceInfo)
            {
                return;
            }

            FileResponseSignal.RemoveListener(OnFileLoaded);

            // A failed load (null bytes) leaves the info as it is until the next poll.
            if (bytes == null)
            {
                return;
            }

            var data = Encoding.UTF8.GetString(bytes);
            var dataLines = data.Split(new[] { '\n' });
            var message = string.Empty;
            uint expires = 0;
            // Lines are matched by prefix. A key missing from the file leaves an empty message or
            // an expiry of 0, and a later line for the same key overrides an earlier one.
            foreach (var dataLine in dataLines)
            {
                if (dataLine.StartsWith(ParamMessage))
                {
                    message = dataLine.Split(new[] { '=' })[1];
                }
                else if (dataLine.StartsWith(ParamExpires))
                {
                    expires = Convert.ToUInt32(dataLine.Split(new[] { '=' })[1]);
                }
            }

            View.SetData(message, expires);
        }
    }
}
