/*
 * Sends the injected log entry to the service as a "log" record and keeps the command retained
 * until the service answers.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller
{
    [FiredBy(typeof(LogErrorSignal))]
    public class LogErroCommand : RemoteCommand
    {
        [Inject]
        public LogVo Vo { get; set; }

        public override void Execute()
        {
            Retain();
            Dictionary<string, object> json = new Dictionary<string, object>
            {
                {"type", Vo.Type},
                {"message", Vo.Message},
                {"info", Vo.Infos},
                {"backtrace", Vo.StackTrace}
            };

            Service.ProcessData("log", string.Empty, json, OnResponse);
        }

        private void OnResponse(EntitiesResponseVo vo)
        {
            // Detaches StopExecution from both signals before releasing. This happens for any
            // response code, since the reply is not inspected.
            MaintenanceSignal.RemoveListener(StopExecution);
            VersionMismatchSignal.RemoveListener(StopExecution);
            Release();
        }
    }
}
