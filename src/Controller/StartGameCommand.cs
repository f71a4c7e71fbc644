/*
 * Opens the login view if the player has accepted the clarification and the clarification view
 * otherwise, passing this command's type in the view parameters.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View;

namespace ELVABEX.MVCS.Controller {
    [FiredBy(typeof(StartGameSignal), false)]
    public class StartGameCommand : strange.extensions.command.impl.Command {
        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }

        [Inject]
        public IPlayerPreferences PlayerPreferences { get; set; }

        //***

        //***

        public override void Execute() {
            if (PlayerPreferences.ClarificationAccepted)
                ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(LoginView), new ViewParams(this.GetType()), null, false));
            else
                ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(ClarificationView), new ViewParams(this.GetType()), null, false));
        }
    }
}
