/*
 * Shows one non-queueable warning popup for a connection error. Once the popup closes, it logs a
 * logged-in session out or, otherwise, restarts the game. Retain keeps the command alive while the
 * popup is open, and OnPopupClosed releases it.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.command.impl;

namespace ELVABEX.MVCS.Controller
{
    public class HandleConnectionErrorCommand : Command
    {
        private const string ErrorConnectionHeader = "label_connection_error";
        private const string ErrorConnectionText = "text_connection_error";

        /// <summary>
        /// Static, so shared by all instances: while a popup from this command is open, further
        /// connection errors are dropped.
        /// </summary>
        private static bool HasOpenPopup;

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public SessionLoggedOutSignal SessionLoggedOutSignal { get; set; }

        [Inject]
        public ShowPopupSignal ShowPopupSignal { get; set; }
        
        [Inject]
        public StartGameSignal StartGameSignal { get; set; }

        public override void Execute()
        {
            if (HasOpenPopup)
                return;

            Retain();
            
            ShowPopupVo vo = new ShowPopupVo
            {
                Header = DataStorage.Get<TranslationEntity>().GetText(ErrorConnectionHeader),
                Message = DataStorage.Get<TranslationEntity>().GetText(ErrorConnectionText),
                IsQueueable = false,
                IsWarning = true,
                CloseCallback = OnPopupClosed
            };

            // Set before dispatch, so a second error raised during the dispatch is also dropped.
            HasOpenPopup = true;
            ShowPopupSignal.Dispatch(vo);
        }

        private void OnPopupClosed()
        {
            if (DataStorage.IsLoggedIn)
            {
                SessionLoggedOutSignal.Dispatch(true);
            }
            else
            {
                StartGameSignal.Dispatch();
            }

            // Cleared only after the follow-up signal has been dispatched, so errors raised during
            // logout or restart do not open a second popup.
            HasOpenPopup = false;

            Release();
        }
    }
}
