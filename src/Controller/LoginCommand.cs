/*
 * Logs the user in and, on success, brings the language in line with the account before granting
 * access. Execute sends a token or credentials login and listens for AccountEntityChangedSignal,
 * whose first Active account sets a flag. OnLoginResponse uses that flag to choose between Finish
 * and Failed. Finish marks the session logged in, starts ticking and dispatches
 * LoginGrantedSignal; Failed marks it logged out and switches to LoginView. When the account
 * language differs from the saved preference, a translation is fetched first, and its handler
 * calls Finish.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using ELVABEX.MVCS.View;
using ELVABEX.Tools;

namespace ELVABEX.MVCS.Controller
{
    /// <summary>
    /// Logs in by stored token if present, else by username and password; with neither, nothing is
    /// sent and the exclusive lock is released again.
    /// </summary>
    [FiredBy(typeof (LoginRequestSignal))]
    public class LoginCommand : RemoteCommand
    {
        /// <summary>
        /// This is the only success test in OnLoginResponse. The account signal has to arrive
        /// before the login callback, or an Ok response still counts as an invalid account.
        /// </summary>
        private bool _activeAccountReceived;

        private const string ErrorLoginHeader = "label_login_failed";
        private const string ErrorLoginInvalidAccount = "label_login_failed_invalid_account";
        private const string ErrorLoginTokenDelete = "label_login_failed_token_delete";

        private const string RequestId = "login";

        [Inject]
        public AccountEntityChangedSignal AccountChangedSignal { get; set; }

        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }

        [Inject]
        public ConfigLangChangedSignal ConfigLangChangedSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public LoginGrantedSignal GrantedSignal { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        [Inject]
        public IPlayerPreferences PlayerPreferences { get; set; }

        [Inject]
        public RegisterForPushNotificationsSignal RegisterForPushNotificationsSignal { get; set; }

        [Inject]
        public LoginVo RequestVo { get; set; }

        [Inject]
        public ShowPopupSignal ShowPopupSignal { get; set; }

        [Inject]
        public TickController TickController { get; set; }

        [Inject]
        public TranslationEntityChangedSignal TranslationEntityChangedSignal { get; set; }

        public override void Execute()
        {
            if (!StartExclusive(this, RequestId))
            {
                return;
            }

            if (!string.IsNullOrEmpty(RequestVo.Token))
            {
                AccountChangedSignal.AddListener(OnAccountChanged);
                // The flag passed is true when no TranslationEntity is stored yet or DataStorage
                // is null.
                Service.Login(RequestVo.Token, DataStorage == null || DataStorage.Get<TranslationEntity>() == null, OnLoginResponse);
            }
            else if (!string.IsNullOrEmpty(RequestVo.Username) && !string.IsNullOrEmpty(RequestVo.Password))
            {
                AccountChangedSignal.AddListener(OnAccountChanged);
                Service.Login(RequestVo.Username, RequestVo.Password, RequestVo.KeepLoggedIn, DataStorage == null || DataStorage.Get<TranslationEntity>() == null, OnLoginResponse);   
            }
            else
            {
                EndExclusive(this, RequestId);
            }
        }

        private void OnAccountChanged(AccountEntityVo vo)
        {
            // Removing the listener here means only the first account change during login is
            // considered. OnLoginResponse removes it again for the case where none arrived.
            AccountChangedSignal.RemoveListener(OnAccountChanged);
            if (vo.Account.CurrentStatus == AccountEntity.Status.Active)
            {
                _activeAccountReceived = true;
            }
        }

        protected void OnLoginResponse(EntitiesResponseVo responseVo)
        {
            AccountChangedSignal.RemoveListener(OnAccountChanged);

            // Success needs an Ok code and at least one entity. Only "translation" and
            // "v_config_lang" entities are stored, and the latter is also broadcast.
            if (responseVo.ServiceResponseCode == ServiceResponseCode.Ok && responseVo.Entities != null && responseVo.Entities.Count > 0)
            {
                foreach (Entity entity in responseVo.Entities)
                {
                    switch (entity.Type)
                    {
                        case "translation":
                            var tEntity = new TranslationEntity(entity);
                            DataStorage.AddOrUpdate(tEntity);
                            break;
                        case "v_config_lang":
                            var confLangEntity = new ConfigLangEntity(entity);
                            DataStorage.AddOrUpdate(confLangEntity);
                            ConfigLangChangedSignal.Dispatch(new ConfigLangChangedVo(confLangEntity));
                            break;
                    }
                }

                if (_activeAccountReceived)
                {
                    string code = DataStorage.Get<AccountEntity>().LanguageCode;

                    // Example: account "de" with preference "en" fetches "de" and saves "de"
                    // immediately. Finish then waits for OnTranslationReceived.
                    if (code != PlayerPreferences.LanguageCode)
                    {
                        Service.GetTranslation(code, OnTranslationReceived);
                        PlayerPreferences.LanguageCode = code;
                    }
                    else
                    {
                        Finish();
                    }
                }
                else 
                {
                    // An Ok response without an active account is still a failure. The saved
                    // "login_token" is blanked and an invalid-account warning is shown.
                    SecurePlayerPrefs.SetToken("login_token", string.Empty);
                    ShowPopupSignal.Dispatch(new ShowPopupVo { Header = Loca.GetText(ErrorLoginHeader), IsWarning = true, Message = Loca.GetText(ErrorLoginInvalidAccount) });
                    Failed();
                }
            }
            else if (responseVo.ServiceResponseCode != ServiceResponseCode.MaintenanceMode)
            {
                // Maintenance-mode responses skip this whole branch and only end the exclusive
                // run. Only a token login blanks the saved token on failure; credential failures
                // leave it.
                if (!string.IsNullOrEmpty(RequestVo.Token))
                {
                    SecurePlayerPrefs.SetToken("login_token", string.Empty);
                }

                Failed();

                if (responseVo.ServiceResponseCode == ServiceResponseCode.TokenDelete)
                {
                    ShowPopupSignal.Dispatch(new ShowPopupVo {Header = Loca.GetText(ErrorLoginHeader), IsWarning = false, Message = Loca.GetText(ErrorLoginTokenDelete)});
                }
                else if (responseVo.Entities.Count > 0 && responseVo.Entities[0].Type == "exception_showclient")
                {
                    var showClientException = new ShowClientException(responseVo.Entities[0]);
                    string message = Loca.GetText(showClientException.Code);
                    if (message == showClientException.Code && !string.IsNullOrEmpty(showClientException.ErrorMessageFull))
                    {
                        message = showClientException.ErrorMessageFull;
                    }
                    ShowPopupSignal.Dispatch(new ShowPopupVo {Header = !string.IsNullOrEmpty(showClientException.ErrorHeader) ? showClientException.ErrorHeader : Loca.GetText(ErrorLoginHeader), IsWarning = false, Message = message});
                }
            }

            // The run ends here even while a translation fetch is pending. Finish then runs later,
            // from OnTranslationReceived.
            EndExclusive(this, RequestId);
        }

        private void OnTranslationReceived(EntitiesResponseVo responseVo)
        {
            // Finish runs whether or not a translation came back, so login is granted even when
            // the fetch returned nothing usable.
            if (responseVo.Entities.Count > 0 && responseVo.Entities[0].Type == "translation")
            {
                var entity = new TranslationEntity(responseVo.Entities[0]);
                DataStorage.AddOrUpdate(entity);
                TranslationEntityChangedSignal.Dispatch(new TranslationEntityChangedVo(entity));
            }
            
            Finish();
        }

        private void Failed()
        {
            DataStorage.IsLoggedIn = false;

            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(LoginView), new ViewParams(GetType()), null, false));
        }

        private void Finish()
        {
            RegisterForPushNotificationsSignal.Dispatch();

            // IsLoggedIn is set before GrantedSignal fires, so its listeners already see a
            // logged-in session.
            TickController.StartTicking();
            DataStorage.IsLoggedIn = true;
            GrantedSignal.Dispatch();
        }
    }
}
