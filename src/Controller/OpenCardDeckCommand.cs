/*
 * Shows the card deck screen and slides it in while the main screen and HUD slide out. The command
 * stays retained until the slide ends or the session logs out. Both paths go through OnLoggedOut,
 * which unhooks the logout listener, forces a running sequence to its end and releases the
 * command.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View;
using ELVABEX.MVCS.View.Carddeck;
using UnityEngine;
using DG.Tweening;
using strange.extensions.command.impl;

namespace ELVABEX.MVCS.Controller
{
    [FiredBy(typeof (OpenCardDeckSignal))]
    public class OpenCardDeckCommand : Command
    {
        [Inject]
        public OpenCardDeckVo Vo { get; set; }

        [Inject]
        public SessionLoggedOutSignal LoggedOutSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        private Sequence _openSequence;

        public override void Execute()
        {
            var screen = ViewController.Get(typeof(CardDeckScreen));
            // When the deck is already shown, the command returns before Retain, so a repeated
            // signal does nothing.
            if (screen.IsShown)
            {
                return;
            }
            Retain();
            LoggedOutSignal.AddListener(OnLoggedOut);
            // With a Vo, the category and context are passed to the view; without one, the view is
            // shown with null parameters.
            if (Vo != null)
            {
                screen.Show(new ViewParams(GetType()) { { "category", Vo.Category }, { "context", Vo.Context } });
            }
            else
            {
                screen.Show(null);    
            }

            var mainScreen = ViewController.Get(typeof(MainScreen)).RectTransform;
            var mainHud = ViewController.Get(typeof(MainHud)).RectTransform;
            var menuScreen = screen.RectTransform;
            
            _openSequence = DOTween.Sequence();

            // All three 0.35 s tweens start at time 0. The main screen and HUD move left by screen
            // width minus 156: at width 1080 that is 924 px, with the main screen ending at y -156
            // and the HUD at y 0. The deck screen ends at x 156.
            _openSequence.Insert(0, mainScreen.DOAnchorPos(new Vector2(mainScreen.anchoredPosition.x - ViewGlobals.ScreenSize.x + 156f, -156f), 0.35f))
                .Insert(0, mainHud.DOAnchorPos(new Vector2(mainHud.anchoredPosition.x - ViewGlobals.ScreenSize.x + 156f, 0f), 0.35f))
                .Insert(0, menuScreen.DOAnchorPos(new Vector2(156f, 0f), 0.35f))
                .OnComplete(OnSequenceCompleted);
        }

        private void OnSequenceCompleted()
        {
            _openSequence = null;
            OnLoggedOut(false);
        }

        private void OnLoggedOut(bool doRelogin)
        {
            LoggedOutSignal.RemoveListener(OnLoggedOut);

            // On logout mid-slide, the sequence jumps to its end state before the command is
            // released.
            if(_openSequence != null)
            {
                _openSequence.Complete();
                _openSequence = null;
            }
            
            Release();
        }
    }
}
