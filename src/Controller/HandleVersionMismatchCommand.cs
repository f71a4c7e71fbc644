/*
 * Handles a version mismatch. A logged-in session is logged out; otherwise a VersionUpdateView is
 * opened unless the view controller already returns one.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View;
using strange.extensions.command.impl;

namespace ELVABEX.MVCS.Controller
{
    public class HandleVersionMismatchCommand : Command
    {
        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public SessionLoggedOutSignal LoggedOutSignal { get; set; }
        
        [Inject]
        public ViewController ViewController { get; set; }

        public override void Execute()
        {
            if (DataStorage.IsLoggedIn)
            {
                LoggedOutSignal.Dispatch(true);
            }
            else
            {
                // Prevents stacking a second update view when the mismatch is reported again.
                if (ViewController.Get(typeof (VersionUpdateView)))
                    return;

                // The view params record this command's type as the caller, with no club id and no
                // search origin.
                ChangeViewSignal.Dispatch(new ChangeViewVo(typeof (VersionUpdateView), new ViewParams(GetType()), null, false));
            }
        }
    }
}
