/*
 * Turns the debug panel's requests into a session logout. Logout first clears the stored
 * "login_token" and then dispatches SessionLoggedOutSignal with true, while relogin dispatches the
 * same signal but keeps the token.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.Tools;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View {
	public class DebugSystemInfoMediator : Mediator {
		[Inject] public DebugSystemInfo View { get; set; }
		[Inject] public SessionLoggedOutSignal LogoutSignal { get; set; }

		public override void OnRegister() {
			View.OnLogout.AddListener( OnLogout );
			View.OnRelogin.AddListener( OnRelogin );
		}

		public override void OnRemove() {
			View.OnLogout.RemoveListener( OnLogout );
			View.OnRelogin.RemoveListener( OnRelogin );
		}

		void OnLogout() {
			SecurePlayerPrefs.SetToken("login_token", null);
			LogoutSignal.Dispatch(true);
		}

        void OnRelogin() {
            LogoutSignal.Dispatch(true);
        }
	}
}
