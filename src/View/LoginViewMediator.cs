/*
 * Drives the login screen. On each show it resets the form, then either logs in automatically with
 * a stored token or prefills the form from saved preferences. A manual login saves the username
 * and server, selects the gateway and requests config with the credentials, and Back closes the
 * app.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View
{
    [Mediates(typeof(LoginView))]
    public class LoginViewMediator : Mediator
    {
        [Inject]
        public ConfigInfoRequestSignal ConfigInfoRequestSignal { get; set; }

        [Inject]
        public CloseAppSignal CloseAppSignal { get; set; }

        [Inject]
        public IConfig GameConfig { get; set; }

        [Inject]
        public IPlayerPreferences PlayerPreferences { get; set; }

        [Inject]
        public LoginView View { get; set; }

        public override void OnRegister()
        {
            View.ShownSignal.AddListener(OnViewShown);
            View.BackSignal.AddListener(OnBackTriggered);
            View.OnLoginClick.AddListener(OnLoginButtonClicked);

            // Covers a view that was already shown before the ShownSignal listener was attached.
            if (View.IsShown)
            {
                OnViewShown();
            }
        }

        public override void OnRemove()
        {
            View.ShownSignal.RemoveListener(OnViewShown);
            View.BackSignal.RemoveListener(OnBackTriggered);
            View.OnLoginClick.RemoveListener(OnLoginButtonClicked);
        }

        private void OnViewShown()
        {
            View.Reset();

            var token = SecurePlayerPrefs.GetToken("login_token");
            var username = PlayerPreferences.Username;
            var serverId = PlayerPreferences.ServerId;

            // A non-empty stored token skips the form, and the gateway is picked from the saved
            // server id before the token request goes out.
            if (!string.IsNullOrEmpty(token)) {

                GameConfig.SetGatewayById(serverId);
                ConfigInfoRequestSignal.Dispatch(new LoginVo() { Token = token });
            }
            else
            {
                // The version text is ClientVersion followed by BuildVersion in parentheses, so
                // "1.2" and "345" give "1.2 (345)".
                View.Init(username, serverId, GameConfig.ServerList, GameConfig.ClientVersion + " (" + GameConfig.BuildVersion + ")");
            }
        }

        private void OnBackTriggered()
        {
            CloseAppSignal.Dispatch();
        }

        private void OnLoginButtonClicked(int serverId, string userName, string password)
        {
            PlayerPreferences.Username = userName;
            PlayerPreferences.ServerId = serverId;
            // The gateway is set before the request so it targets the chosen server; the password
            // itself is not saved.
            GameConfig.SetGatewayById(serverId);
            ConfigInfoRequestSignal.Dispatch(new LoginVo() { Username = userName, Password = password, KeepLoggedIn = true });
        }
    }
}
