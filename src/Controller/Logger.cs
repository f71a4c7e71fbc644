/*
 * Forwards Unity error and exception log messages to LogErrorSignal, reporting each distinct
 * message and stack-trace pair at most once while this component lives. Awake hooks the static
 * Application.logMessageReceived event and OnDestroy unhooks it, so reporting covers only the
 * component's lifetime. Each report bundles the message and stack trace with engine, app and
 * device details.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
    public class Logger : strange.extensions.mediation.impl.View
    {
        private const int TypeError = 1;

        /// <summary>
        /// Hash strings of already reported message plus stack trace; entries are never removed, so
        /// a repeated error is dispatched only once for the life of this object.
        /// </summary>
        private List<string> _sentErrors;

        [Inject]
        public LogErrorSignal LogErrorSignal { get; set; }

        protected override void Awake()
        {
            base.Awake();

            // Created before subscribing because the handler reads it on every error it receives.
            if (_sentErrors == null) {
                _sentErrors = new List<string>();
            }

            Application.logMessageReceived += OnLogMessageReceived;
        }

        protected override void OnDestroy()
        {
            // Unhooking before base teardown stops the static Unity event from calling into a
            // destroyed component.
            Application.logMessageReceived -= OnLogMessageReceived;

            base.OnDestroy();
        }

        public void OnLogMessageReceived(string message, string stackTrace, LogType type)
        {
            // Only LogType.Error and LogType.Exception pass; warnings, asserts and plain logs are
            // dropped.
            if (type != LogType.Error && type != LogType.Exception) {
                return;
            }

            // Hashing message and stack trace together means the same message raised from two
            // different call sites is reported twice, once per trace.
            string messageHash = MD5.Create(message + stackTrace);

            if (_sentErrors.Contains(messageHash)) {
                return;
            }

            _sentErrors.Add(messageHash);

            // TypeError (1) tags the entry as an error; the dictionary adds runtime and device
            // context next to the message and trace.
            LogErrorSignal.Dispatch(new LogVo(
                TypeError,
                message,
                new Dictionary<string, string>() {
                    { "unityVersion", Application.unityVersion },
                    { "appVersion", Application.version },
                    { "platform", Application.platform.ToString() },
                    { "deviceLanguage", Application.systemLanguage.ToString() },
                    { "deviceModel", SystemInfo.deviceModel },
                    { "deviceName", SystemInfo.deviceName }
                },
                stackTrace));
        }
    }
}
