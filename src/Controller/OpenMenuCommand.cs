/*
 * Shows the menu screen and slides it, the main screen and the HUD right together. The command
 * stays retained until the slide ends or the session logs out. Both paths share the cleanup in
 * OnLoggedOut, which removes the listener, completes a running sequence and releases the command.
 */
using ELVABEX.MVCS.View;
using UnityEngine;
using DG.Tweening;
using strange.extensions.command.impl;

namespace ELVABEX.MVCS.Controller
{
    [FiredBy(typeof (OpenMenuSignal))]
    public class OpenMenuCommand : Command
    {
        [Inject]
        public SessionLoggedOutSignal LoggedOutSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        private Sequence _openMenuSequence;

        public override void Execute()
        {
            var screen = ViewController.Get(typeof(MenuScreen));
            if (screen.IsShown)
            {
                // An already shown menu makes the command return before Retain, so nothing is
                // animated or retained.
                return;
            }
            Retain();
            LoggedOutSignal.AddListener(OnLoggedOut);
            screen.Show(null);

            var mainScreen = ViewController.Get(typeof(MainScreen)).RectTransform;
            var mainHud = ViewController.Get(typeof(MainHud)).RectTransform;
            
            _openMenuSequence = DOTween.Sequence();
            // Each of the three views moves right by screen width minus 156, relative to its
            // current x, and keeps its y. At width 1080 that is 924 px over 0.35 s, with all
            // tweens starting at time 0.
            _openMenuSequence.Insert(0, mainScreen.DOAnchorPos(new Vector2(mainScreen.anchoredPosition.x + ViewGlobals.ScreenSize.x - 156f, mainScreen.anchoredPosition.y), 0.35f))
                .Insert(0, mainHud.DOAnchorPos(new Vector2(mainHud.anchoredPosition.x + ViewGlobals.ScreenSize.x - 156f, mainHud.anchoredPosition.y), 0.35f))
                .Insert(0, screen.RectTransform.DOAnchorPos(new Vector2(screen.RectTransform.anchoredPosition.x + ViewGlobals.ScreenSize.x - 156f, screen.RectTransform.anchoredPosition.y), 0.35f))
                .OnComplete(OnSequenceCompleted);
        }

        private void OnSequenceCompleted()
        {
            _openMenuSequence = null;
            OnLoggedOut(false);
        }

        private void OnLoggedOut(bool doRelogin)
        {
            LoggedOutSignal.RemoveListener(OnLoggedOut);

            if(_openMenuSequence != null)
            {
                _openMenuSequence.Complete();
                _openMenuSequence = null;
            }
            
            Release();
        }
    }
}
