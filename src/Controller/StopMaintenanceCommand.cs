/*
 * Leaves maintenance mode: it removes the maintenance view, doubles the tick interval (for
 * example, 5 s becomes 10 s), stops ticking and restarts the game flow through StartGameSignal.
 */
using ELVABEX.MVCS.View;

namespace ELVABEX.MVCS.Controller {
    public class StopMaintenanceCommand : strange.extensions.command.impl.Command {
        [Inject]
        public StartGameSignal StartGameSignal { get; set; }

        [Inject]
        public TickController TickController { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        //***

        //***

        public override void Execute() {
            ViewController.Destroy(typeof(MaintenanceView));

            TickController.TickIntervalInSeconds = TickController.TickIntervalInSeconds * 2;
            TickController.StopTicking();

            StartGameSignal.Dispatch();
        }
    }
}
