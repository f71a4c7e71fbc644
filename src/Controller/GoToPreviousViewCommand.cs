/*
 * Navigates back one step in the view history. It first answers an active search by opening the
 * menu, then requests the previous view with the parameters, club id and search flag stored in
 * that history entry.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View;
using strange.extensions.command.impl;

namespace ELVABEX.MVCS.Controller
{
    [FiredBy(typeof(GoToPreviousViewSignal))]
    public class GoToPreviousViewCommand : Command
    {
        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public OpenMenuSignal OpenMenuSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        public override void Execute()
        {
            if (ViewController.HasActiveSearch)
                OpenMenuSignal.Dispatch();

            ViewController.ViewHistoryEntry entry = ViewController.Previous();
            // A null entry means there is no earlier view, and the current view stays.
            if (entry != null)
            {
                ChangeViewSignal.Dispatch(new ChangeViewVo(entry.ViewType, entry.ViewParams, entry.ClubId, entry.WasCalledFromSearch));
            }
        }
    }
}
