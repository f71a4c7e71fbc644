/*
 * Handles acceptance of the clarification screen: while registered it listens to the view's
 * AcceptSignal, records the acceptance in player preferences and then asks for a switch to the
 * login view.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View
{
    [Mediates(typeof(ClarificationView))]
    public class ClarificationViewMediator : Mediator
    {
        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }

        [Inject]
        public ClarificationView View { get; set; }

        [Inject]
        public IPlayerPreferences PlayerPreferences { get; set; }

        public override void OnRegister()
        {
            View.AcceptSignal.AddListener(OnAccept);
        }

        public override void OnRemove()
        {
            View.AcceptSignal.RemoveListener(OnAccept);
        }

        private void OnAccept()
        {
            PlayerPreferences.ClarificationAccepted = true;

            // The ViewParams names this mediator's type as the caller that opened the login
            // screen.
            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(LoginView), new ViewParams(GetType())));
        }
    }
}
