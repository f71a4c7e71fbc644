/*
 * Sends a tick to the server on each TickSignal. When the answer is no longer maintenance mode and
 * the maintenance view is open, it dispatches StopMaintenanceSignal.
 */
using FluorineFx;

using ELVABEX.MVCS.Service;
using ELVABEX.MVCS.View;

namespace ELVABEX.MVCS.Controller {
    [FiredBy(typeof(TickSignal), false)]
    public class TickCommand : RemoteCommand {
        [Inject]
        public StopMaintenanceSignal StopMaintenanceSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        public override void Execute() {
            // Retain keeps the command alive until the asynchronous response arrives, and
            // OnTickResponse calls Release.
            Retain();

            Service.ProcessData("tick", string.Empty, null, OnTickResponse);
        }

        private void OnTickResponse(EntitiesResponseVo vo) {
            if (vo.ServiceResponseCode != ServiceResponseCode.MaintenanceMode) {
                if (ViewController.Get(typeof(MaintenanceView)) != null)
                    StopMaintenanceSignal.Dispatch();
            }

            // StopExecution is detached from the inherited signals before the command is released.
            MaintenanceSignal.RemoveListener(StopExecution);
            VersionMismatchSignal.RemoveListener(StopExecution);
            Release();
        }
    }
}
