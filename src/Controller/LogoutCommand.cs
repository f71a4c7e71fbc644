/*
 * Tears down the session synchronously and returns to the start screen. Execute stops ticking and
 * the live ticker, clears DataStorage and the logged-in flag, and destroys the four in-game views.
 * It then adds and shows StartScreen and, with DoRelogin, also switches to LoginView. A call while
 * not logged in only logs a warning and proceeds.
 */
using DG.Tweening;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using ELVABEX.MVCS.View;
using ELVABEX.MVCS.View.Carddeck;
using strange.extensions.context.api;
using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
    [FiredBy(typeof(SessionLoggedOutSignal))]
    public class LogoutCommand : RemoteCommand
    {
        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public bool DoRelogin { get; set; }

        [Inject]
        public LivetickerController LivetickerController { get; set; }

        [Inject]
        public ServiceCache ServiceCache { get; set; }

        [Inject]
        public TickController TickController { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        public override void Execute()
        {
            if (!DataStorage.IsLoggedIn)
            {
                Debug.LogWarning("LogoutCommand >> LogoutCommand was called though the user was not logged in!");
            }

            if (Debug.isDebugBuild)
            {
                Debug.Log("Killed tweens: " + DOTween.KillAll(false));
            }

            TickController.StopTicking();

            // The live ticker controller is checked for null, so logout proceeds without one.
            if (LivetickerController != null)
            {
                LivetickerController.Clear();
            }

			DataStorage.Clear(true);            
            
            DataStorage.IsLoggedIn = false;
            
            // The in-game views are destroyed first. StartScreen is then created under the context
            // view at the origin and shown without parameters.
            ViewController.Destroy(typeof(MainScreen));
            ViewController.Destroy(typeof(MainHud));
            ViewController.Destroy(typeof(MenuScreen));
            ViewController.Destroy(typeof(CardDeckScreen));
            
            ViewController.Add(ContextView, typeof(StartScreen), Vector3.zero);
            ViewController.Show(typeof(StartScreen), null);

            if (DoRelogin)
            {
                ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(LoginView), new ViewParams(GetType()), null, false));
            }
        }
    }
}
