/*
 * Drives the main HUD. On registration it fills money, stars, premium status, career progress and
 * the event-notification count from DataStorage, then subscribes to app-wide signals and to the
 * HUD's own click signals; OnRemove unsubscribes the same set. Two booleans track whether the card
 * deck or the menu is open, and the back, outside-click, deck and menu buttons read them to choose
 * which close or navigation signal to dispatch. A third flag mirrors whether an event view is
 * shown and fades the events button to match. When another club is shown, a club request and then
 * an account request fill the visitor name labels.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

using System;

using DG.Tweening;

using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Controller;
using ELVABEX.Tools;

namespace ELVABEX.MVCS.View
{
    [Mediates(typeof(MainHud))]
    public class MainHudMediator : Mediator
    {
        #region Injections
        [Inject]
        public AccountEntityRequestSignal AccountEntityRequestSignal { get; set; }

        [Inject]
        public AccountEntityResponseSignal AccountResponseSignal { get; set; }

        [Inject]
        public CardDeckBoosterAmountChangedSignal CardDeckBoosterAmountChangedSignal { get; set; }

        [Inject]
        public ChangedShownClubSignal ChangedShownClubSignal { get; set; }

        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }

        [Inject]
        public CloseAppSignal CloseAppSignal { get; set; }

        [Inject]
        public CloseCardDeckSignal CloseCardDeckSignal { get; set; }

        [Inject]
        public CloseMenuSignal CloseMenuSignal { get; set; }

        [Inject]
        public ClubEntityRequestSignal ClubRequestSignal { get; set; }

        [Inject]
        public ClubResourcesChangedSignal ClubResourcesChangedSignal { get; set; }

        [Inject]
        public ClubEntityResponseSignal ClubResponseSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public DownloadProgressSignal DownloadProgressSignal { get; set; }

        [Inject]
        public GoToPreviousViewSignal GoToPreviousViewSignal { get; set; }

        [Inject]
        public OpenCardDeckSignal OpenCardDeckSignal { get; set; }

        [Inject]
        public OpenMenuSignal OpenMenuSignal { get; set; }

        [Inject]
        public SelectedCardSignal SelectedCardSignal { get; set; }

        [Inject]
        public ClubUserEventListChangedSignal UserEventListChangedSignal { get; set; }

        [Inject]
        public MainHud View { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        [Inject]
        public ViewHistoryChangeSignal ViewHistoryChange { get; set; }
        #endregion Injections

        /// <summary>
        /// True between OpenCardDeckSignal and CloseCardDeckSignal; OnBackClicked, OnOutsideClick
        /// and OnCardDeckClicked use it to close the deck instead of navigating.
        /// </summary>
        private bool _isCardDeckOpen;
        /// <summary>
        /// Set by OnMenuOpenSignal and OnMainMenuClicked and cleared on close; when both flags are
        /// true, back closes the deck first while an outside click closes the menu first.
        /// </summary>
        private bool _isMenuOpen;

        public override void OnRegister()
        {
            AccountEntity account = DataStorage.Get<AccountEntity>();
            ClubEntity club = DataStorage.Get<ClubEntity>();
            
            // set money and stars, career level
            View.UpdateResources(club.Money, account.Stars, account.PremiumUntil);
            // The bar fraction is current points over current plus still-needed points, e.g.
            // current 30 and needed 70 give 30 / 100 = 0.3; the shown maximum is total plus
            // needed.
            View.UpdateCareerLevel(club.CareerLevel, 99, club.CareerPointsTotal, club.CareerPointsTotal + club.CareerPointsNeeded, (float)club.CareerPointsCurrent / (float)(club.CareerPointsCurrent + club.CareerPointsNeeded));

            // set notifications
            View.EventsNotificationBubble.SetCount(DataStorage.Get<ClubUserEventAggregate>() == null ? 0 : DataStorage.Get<ClubUserEventAggregate>().Count, 1f);

            // Listeners are added only after the initial values are drawn; each one added here,
            // view signals included, has a matching RemoveListener in OnRemove.
            CardDeckBoosterAmountChangedSignal.AddListener(OnBoosterDecksAmountChanged);
            CloseCardDeckSignal.AddListener(OnCardDeckClose);
            OpenCardDeckSignal.AddListener(OnCardDeckOpen);
            CloseMenuSignal.AddListener(OnMenuCloseSignal);
            OpenMenuSignal.AddListener(OnMenuOpenSignal);
            ChangedShownClubSignal.AddListener(OnShowingOwnClub);
            UserEventListChangedSignal.AddListener(OnUserEventChanged);

            View.BackSignal.AddListener(OnBackClicked);
            View.CardDeckClickSignal.AddListener(OnCardDeckClicked);
            View.BtnEvents.onClick.AddListener(OnEventsClicked);
            View.HomeClickSignal.AddListener(OnHomeClicked);
            View.MainMenuClickSignal.AddListener(OnMainMenuClicked);
            View.OutsideClickSignal.AddListener(OnOutsideClick);

            ViewHistoryChange.AddListener(OnViewHistoryChanged);

            DownloadProgressSignal.AddListener(OnDownloadProgress);
            ClubResourcesChangedSignal.AddListener(OnClubResourcesChanged);
        }

        /// <summary>
        /// Besides undoing OnRegister, this drops the external club and account response listeners,
        /// which OnShowingOwnClub and OnExternalClubReceived add while a visitor lookup is pending
        /// and remove only once the matching response arrives.
        /// </summary>
        public override void OnRemove()
        {
            // cancel DOTween ticking even if the view is destroyed
            View.BtnEvents.image.DOComplete();

            CardDeckBoosterAmountChangedSignal.RemoveListener(OnBoosterDecksAmountChanged);
            CloseCardDeckSignal.RemoveListener(OnCardDeckClose);
            OpenCardDeckSignal.RemoveListener(OnCardDeckOpen);
            CloseMenuSignal.RemoveListener(OnMenuCloseSignal);
            OpenMenuSignal.RemoveListener(OnMenuOpenSignal);
            ChangedShownClubSignal.RemoveListener(OnShowingOwnClub);
            UserEventListChangedSignal.RemoveListener(OnUserEventChanged);

            View.BackSignal.RemoveListener(OnBackClicked);
            View.BtnEvents.onClick.RemoveListener(OnEventsClicked);
            View.CardDeckClickSignal.RemoveListener(OnCardDeckClicked);
            View.HomeClickSignal.RemoveListener(OnHomeClicked);
            View.MainMenuClickSignal.RemoveListener(OnMainMenuClicked);
            View.OutsideClickSignal.RemoveListener(OnOutsideClick);

            ViewHistoryChange.RemoveListener(OnViewHistoryChanged);
            DownloadProgressSignal.RemoveListener(OnDownloadProgress);
            ClubResourcesChangedSignal.RemoveListener(OnClubResourcesChanged);
            AccountResponseSignal.RemoveListener(OnExternalAccountReceived);
            ClubResponseSignal.RemoveListener(OnExternalClubReceived);
        }

        private void OnBoosterDecksAmountChanged(int amount)
        {
            // The count comes straight from the signal's amount, not from DataStorage.
            View.BoosterDecksBubble.SetCount(amount, 0f);
        }

        private void OnUserEventChanged()
        {
            // Re-reads the aggregate from DataStorage on each change, so the bubble follows the
            // stored list.
            View.EventsNotificationBubble.SetCount(DataStorage.Get<ClubUserEventAggregate>().Count, 0f);
        }

        /// <summary>
        /// Back closes the innermost layer first: card deck, then menu; with neither open it closes
        /// the app on the main view and goes to the previous view elsewhere.
        /// </summary>
        private void OnBackClicked()
        {
            if (_isCardDeckOpen)
            {
                // Clearing the selection before closing also happens in OnOutsideClick and
                // OnCardDeckClicked; keep the three paths in step.
                SelectedCardSignal.Dispatch(null);
                CloseCardDeckSignal.Dispatch();
            }
            else if (_isMenuOpen)
            {
                CloseMenuSignal.Dispatch();
            }
            else if (ViewController.IsOnMainView)
            {
                CloseAppSignal.Dispatch();
            }
            else
            {
                GoToPreviousViewSignal.Dispatch();
            }
        }

        #region EVENT
        /// <summary>
        /// Mirrors whether one of the three event views is shown; the events button toggles it and
        /// OnViewHistoryChanged resyncs it when navigation happens another way.
        /// </summary>
        bool _isEventViewOpen = false;

        /// <summary>
        /// The events button toggles: the first press opens GameEventNotificationsView for the
        /// player's own club, the second returns to the previous view.
        /// </summary>
        private void OnEventsClicked()
        {
            View.HideBubbles();

            if (_isEventViewOpen)
            {
                _isEventViewOpen = false;
                GoToPreviousViewSignal.Dispatch();
            }
            else
            {
                _isEventViewOpen = true;
                ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(ELVABEX.MVCS.View.Events.GameEventNotificationsView),
                                                           new ViewParams(GetType()) { { "ClubId", DataStorage.Get<ClubEntity>().Id } }));
            }

            // Finishing any running fade first keeps quick presses from stacking tweens; the image
            // goes to full alpha while events are open and to zero otherwise, over 0.1 seconds.
            View.BtnEvents.image.DOComplete();
            View.BtnEvents.image.DOFade(_isEventViewOpen ? 1f : 0f, 0.1f);
        }
        #endregion EVENT

        private void OnDownloadProgress(float progress)
        {
            MathUtils.PreserveRange(progress, 0f, 1f);
            View.SetDownloadProgress(progress);
        }

        /// <summary>
        /// Runs on each navigation: the left slot shows the menu button on the main view and a back
        /// button elsewhere, then the events flag is resynced.
        /// </summary>
        private void OnViewHistoryChanged(Type viewType)
        {
            if (ViewController.IsOnMainView)
            {
                View.ShowMenuButton();
            }
            else
            {
                View.ShowBackButton();
            }

            // Leaving for any view other than the three event views clears the flag and fades the
            // button out; arriving at one of them while the flag is false sets it and fades in.
            // Keep the type list in both branches the same.
            if (_isEventViewOpen && viewType != typeof(ELVABEX.MVCS.View.Events.GameEventNotificationsView) && viewType != typeof(ELVABEX.MVCS.View.Events.UserEventLogView) && viewType != typeof(ELVABEX.MVCS.View.Events.UserEventHistoryView))
            {
                _isEventViewOpen = false;
                View.BtnEvents.image.DOComplete();
                View.BtnEvents.image.DOFade(_isEventViewOpen ? 1f : 0f, 0.1f);
            }
            else if (!_isEventViewOpen)
            {
                if(viewType == typeof(ELVABEX.MVCS.View.Events.GameEventNotificationsView) || viewType == typeof(ELVABEX.MVCS.View.Events.UserEventLogView) || viewType == typeof(ELVABEX.MVCS.View.Events.UserEventHistoryView))
                {
                    _isEventViewOpen = true;
                    View.BtnEvents.image.DOComplete();
                    View.BtnEvents.image.DOFade(_isEventViewOpen ? 1f : 0f, 0.1f);
                }
            }
        }

        private void OnCardDeckClose()
        {
            // GoClickspace is activated while the deck or menu is open and is switched off again
            // here.
            View.GoClickspace.SetActive(false);
            _isCardDeckOpen = false;
        }

        private void OnCardDeckOpen(OpenCardDeckVo vo)
        {
            View.GoClickspace.SetActive(true);
            _isCardDeckOpen = true;
        }

        private void OnMenuCloseSignal()
        {
            View.GoClickspace.SetActive(false);
            _isMenuOpen = false;
        }

        /// <summary>
        /// Unlike OnCardDeckOpen, this does not activate GoClickspace; OnMainMenuClicked does that
        /// when it opens the menu itself.
        /// </summary>
        private void OnMenuOpenSignal()
        {
            _isMenuOpen = true;
        }

        /// <summary>
        /// Outside clicks check the menu before the deck, the reverse of OnBackClicked's order.
        /// </summary>
        private void OnOutsideClick()
        {
            if (_isMenuOpen)
            {
                CloseMenuSignal.Dispatch();
            }
            else if (_isCardDeckOpen)
            {
                SelectedCardSignal.Dispatch(null);
                CloseCardDeckSignal.Dispatch();
            }
        }

        #region MAIN BUTTONS
        /// <summary>
        /// Compares the shown club with the player's own club id; for another club it switches to
        /// the visitor HUD and starts the club lookup, whose answer arrives in
        /// OnExternalClubReceived.
        /// </summary>
        private void OnShowingOwnClub(string clubId)
        {
            if (clubId == DataStorage.Get<ClubEntity>().Id)
            {
                View.ShowDefaultHud();
            }
            else
            {
                View.ShowVisitorHud();
                // Holds a club id for now; OnExternalClubReceived replaces it with the owning
                // account id for the second lookup.
                _requestedExternalAccountId = clubId;
                // Subscribing before dispatching means a response raised during Dispatch is still
                // received.
                ClubResponseSignal.AddListener(OnExternalClubReceived);
                ClubRequestSignal.Dispatch(new ClubEntityRequestVo(_requestedExternalAccountId));
            }
        }

        private void OnHomeClicked()
        {
            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(HomeView), new ViewParams(GetType()) { { "ClubId", DataStorage.Get<ClubEntity>().Id } }));
        }

        /// <summary>
        /// Opening here relies on OnCardDeckOpen to set _isCardDeckOpen, since this method does not
        /// set it.
        /// </summary>
        private void OnCardDeckClicked()
        {
            if (_isCardDeckOpen)
            {
                SelectedCardSignal.Dispatch(null);
                CloseCardDeckSignal.Dispatch();
            }
            else
            {
                OpenCardDeckSignal.Dispatch(new OpenCardDeckVo("action", null));
            }
        }

        /// <summary>
        /// Off the main view the slot shows a back button (see OnViewHistoryChanged), so it returns
        /// to the previous view; on the main view it toggles the menu and GoClickspace together.
        /// </summary>
        private void OnMainMenuClicked()
        {
            if (ViewController.IsOnMainView)
            {
                if (_isMenuOpen)
                {
                    // The flag and GoClickspace are set here as well as in the handlers that run
                    // on the dispatched close and open signals.
                    CloseMenuSignal.Dispatch();
                    View.GoClickspace.SetActive(false);
                    _isMenuOpen = false;
                }
                else
                {
                    OpenMenuSignal.Dispatch();
                    View.GoClickspace.SetActive(true);
                    _isMenuOpen = true;
                }
            }
            else
            {
                GoToPreviousViewSignal.Dispatch();
            }
        }

        private void OnClubResourcesChanged(ClubResourcesEntity clubResources)
        {
            // Uses the same formulas as OnRegister, but reads from the pushed resources entity;
            // stars and premium come from the club resources here rather than from the account.
            View.UpdateResources(clubResources.Money, clubResources.Stars, clubResources.PremiumUntil);
            View.UpdateCareerLevel(clubResources.CareerLevel, 99, clubResources.CareerPointsTotal, clubResources.CareerPointsTotal + clubResources.CareerPointsNeeded, (float)clubResources.CareerPointsCurrent / (float)(clubResources.CareerPointsCurrent + clubResources.CareerPointsNeeded));
        }

        /// <summary>
        /// The id the next external response must match: the club id while waiting for the club,
        /// then the account id while waiting for the account; responses for other ids are ignored
        /// and the listener stays.
        /// </summary>
        private string _requestedExternalAccountId = null;

        /// <summary>
        /// The listener is removed only after a matching club arrives. A dummy club gets "-" as
        /// manager name and no account request; any other club starts the account lookup.
        /// </summary>
        private void OnExternalClubReceived(ClubEntityVo vo)
        {
            if (vo.Club == null || vo.Club.Id != _requestedExternalAccountId) return;

            ClubResponseSignal.RemoveListener(OnExternalClubReceived);
            View.SetExternalClubName(vo.Club);
            _requestedExternalAccountId = vo.Club.AccountId;

            if (vo.Club.IsDummy)
            {
                View.SetExternalManagerName("-");
            }
            else
            {
                AccountResponseSignal.AddListener(OnExternalAccountReceived);
                AccountEntityRequestSignal.Dispatch(new AccountEntityRequestVo(vo.Club.AccountId));
            }
        }

        /// <summary>
        /// Last step of the visitor lookup: once the requested account arrives, its alias is shown
        /// and the listener is removed.
        /// </summary>
        private void OnExternalAccountReceived(AccountEntityVo vo)
        {
            if (vo.Account == null || vo.Account.Id != _requestedExternalAccountId) return;

            AccountResponseSignal.RemoveListener(OnExternalAccountReceived);
            View.SetExternalManagerName(vo.Account.Alias);
        }
        #endregion MAIN BUTTONS
    }
}
