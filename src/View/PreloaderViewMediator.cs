/*
 * Gates preloading on two events, login granted and notifications handled, which may arrive in
 * either order. Each sets its flag and calls DoPreloading, which requests constant data only once
 * both flags are set. The constant data response then dispatches PreloadingCompletedSignal.
 * Download progress is forwarded to the view the whole time, and showing the view clears both
 * flags.
 */
using ELVABEX.MVCS.Controller;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View
{
    [Mediates(typeof(PreloaderView))]
    public class PreloaderViewMediator : Mediator
    {
        [Inject]
        public PreloadingCompletedSignal CompletedSignal { get; set; }

		[Inject]
		public ConstantDataRequestSignal ConstantDataRequestSignal { get; set; }

		[Inject]
		public ConstantDataResponseSignal ConstantDataResponseSignal { get; set; }

        [Inject]
        public LoginGrantedSignal LoginGrantedSignal { get; set; }

        [Inject]
        public NotificationsHandledSignal NotificationsHandledSignal { get; set; }

        [Inject]
        public DownloadProgressSignal ProgressSignal { get; set; }

        [Inject]
        public PreloaderView View { get; set; }

        private bool _loginGranted;

        private bool _notificationsHandled;

        public override void OnRegister()
        {
            View.ShownSignal.AddListener(OnViewShown);
            ProgressSignal.AddListener(OnProgress);

            LoginGrantedSignal.AddListener(OnLoginGranted);
            NotificationsHandledSignal.AddListener(OnNotificationsHandled);

            if (View.IsShown)
            {
                OnViewShown();
            }
            
        }

        public override void OnRemove()
        {
            View.ShownSignal.RemoveListener(OnViewShown);
            ProgressSignal.RemoveListener(OnProgress);

            LoginGrantedSignal.RemoveListener(OnLoginGranted);
            NotificationsHandledSignal.RemoveListener(OnNotificationsHandled);

            ConstantDataResponseSignal.RemoveListener(OnConstantDataLoaded);
        }

        private void OnViewShown()
        {
            // Events received before the latest show no longer count toward the gate.
            _loginGranted = false;
            _notificationsHandled = false;
        }

        private void OnProgress(float progress)
        {
            View.SetProgress(progress);
        }

        private void OnLoginGranted()
        {
            _loginGranted = true;
            DoPreloading();
        }

        private void OnNotificationsHandled()
        {
            _notificationsHandled = true;
            DoPreloading();
        }

        private void DoPreloading()
        {
            // For example, a login grant that arrives first only sets its flag, and the request
            // goes out when notifications handled follows.
            if (_loginGranted && _notificationsHandled)
            {
                // The listener is added before the request so that a response raised during
                // Dispatch is not missed.
                ConstantDataResponseSignal.AddListener(OnConstantDataLoaded);
                ConstantDataRequestSignal.Dispatch();
            }
        }

        private void OnConstantDataLoaded()
        {
            // Unsubscribing keeps a later constant data response from completing preloading a
            // second time.
            ConstantDataResponseSignal.RemoveListener(OnConstantDataLoaded);

            CompletedSignal.Dispatch();
        }
    }
}
