/*
 * Shows a non-queueable warning popup for a service error. When it closes, a logged-in session is
 * logged out; otherwise the game restarts after a one-second coroutine delay. The command retains
 * itself until that follow-up has been dispatched. A static flag suppresses repeated errors while
 * the popup is open, and it is cleared as soon as the popup closes, before the follow-up runs.
 */
using System.Collections;
using System.Collections.Generic;
using ELVABEX.MVCS.Controller.Utils;
using ELVABEX.MVCS.Model;
using strange.extensions.command.impl;
using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
    public class HandleServiceErrorCommand : Command
    {
        private const string ErrorServiceHeader = "label_connection_error";
        private const string ErrorServiceText = "text_connection_error";

        /// <summary>
        /// Static and shared by every instance of this command, so overlapping service errors
        /// produce one popup.
        /// </summary>
        private static bool HasOpenPopup;

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        [Inject]
        public IRoutineRunner RoutineRunner { get; set; }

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
                Header = Loca.GetText(ErrorServiceHeader),
                Message = Loca.GetText(ErrorServiceText),
                IsQueueable = false,
                IsWarning = true,
                CloseCallback = OnPopupClosed
            };

            HasOpenPopup = true;
            ShowPopupSignal.Dispatch(vo);
        }

        private void OnPopupClosed()
        {
            // Cleared first, so an error arriving during the one-second wait can open a new popup.
            HasOpenPopup = false;
            
            if (DataStorage.IsLoggedIn)
            {
                SessionLoggedOutSignal.Dispatch(true);
                // Released at once here, since no delay follows the logout signal.
                Release();
            }
            else
            {
                // popups have a queue; with a 'log out&start' popup queued it feels 
                // like no popup appeared
                // this delay is a bit of a cheat since popup queue should be able to 
                // handle this (but it doesn't)
                RoutineRunner.StartCoroutine(StartGameWithDelay());
            }
        }

        /// <summary>
        /// Release runs only after StartGameSignal, so the command stays alive across the wait.
        /// </summary>
        private IEnumerator StartGameWithDelay()
        {
            yield return new WaitForSeconds(1f); 
            StartGameSignal.Dispatch();
            Release();
        }
    }
}
