/*
 * Slides the menu off screen when it is open. The main screen and the HUD move back to x = 0 while
 * the menu moves to minus the screen width, all over 0.35 seconds. The command retains itself
 * during the animation and releases itself in OnLoggedOut, which runs either after the sequence
 * completes or when a logout signal arrives first. Both paths share the sequence field: whichever
 * path runs first clears it and detaches the listener, so Release runs once.
 */
namespace ELVABEX.MVCS.Controller
{
    using DG.Tweening;
    using ELVABEX.MVCS.View;
    using strange.extensions.command.impl;
    using UnityEngine;

    [FiredBy(typeof(CloseMenuSignal), false)]
    public class CloseMenuCommand : Command
    {
        private Sequence _closeMenuSequence;

        [Inject]
        public SessionLoggedOutSignal LoggedOutSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        public CloseMenuCommand() { }

        public override void Execute()
        {
            AbstractView menuScreen = this.ViewController.Get(typeof(MenuScreen));
            // A closed menu needs no animation, so the command ends here without calling Retain.
            if (!menuScreen.IsShown)
            {
                return;
            }

            // Retain keeps the command alive after Execute returns; the matching Release is in
            // OnLoggedOut.
            this.Retain();
            this.LoggedOutSignal.AddListener(this.OnLoggedOut);

            RectTransform mainRt = this.ViewController.Get(typeof(MainScreen)).RectTransform;
            RectTransform hudRt = this.ViewController.Get(typeof(MainHud)).RectTransform;
            this._closeMenuSequence = DOTween.Sequence();
            // All three tweens are inserted at time 0, so they play in parallel, and each keeps
            // its current y and changes only x.
            this._closeMenuSequence
                .Insert(0f, mainRt.DOAnchorPos(new Vector2(0, mainRt.anchoredPosition.y), 0.35f))
                .Insert(0f, hudRt.DOAnchorPos(new Vector2(0, hudRt.anchoredPosition.y), 0.35f))
                .Insert(0f, menuScreen.RectTransform.DOAnchorPos(new Vector2(-ViewGlobals.ScreenSize.x, menuScreen.RectTransform.anchoredPosition.y), 0.35f))
                .OnComplete(this.OnSequenceCompleted);
        }

        private void OnSequenceCompleted()
        {
            this._closeMenuSequence = null;

            this.ViewController.Get(typeof(MenuScreen)).Hide();
            this.OnLoggedOut(false);
        }

        private void OnLoggedOut(bool doRelogin)
        {
            this.LoggedOutSignal.RemoveListener(this.OnLoggedOut);

            // On logout during the animation the sequence is still set. Complete(false) jumps the
            // tweens to their end without firing OnComplete, so OnSequenceCompleted does not also
            // run and release a second time.
            if (this._closeMenuSequence != null)
            {
                this._closeMenuSequence.Complete(false);
                this._closeMenuSequence = null;
            }

            this.Release();
        }
    } // class
} // namespace
