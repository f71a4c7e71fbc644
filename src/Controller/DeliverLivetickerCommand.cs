/*
 * Hands the match carried by the request to LivetickerController.AddMatch, with no remote call and
 * no guard.
 */
using strange.extensions.command.impl;

namespace ELVABEX.MVCS.Controller
{
    public class DeliverLivetickerCommand : Command
    {
        // ===========================================================
        // Injections
        // ===========================================================
        [Inject]
        public LivetickerController LivetickerController { get; set; }

        [Inject]
        public Model.LivetickerRequestVo Vo { get; set; }

        // ===========================================================
        // Methods
        // ===========================================================
        public override void Execute()
        {
            // Vo.Match is passed through exactly as received.
            LivetickerController.AddMatch(Vo.Match);
        }
    }
}
