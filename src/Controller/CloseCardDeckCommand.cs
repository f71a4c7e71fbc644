/*
 * Slides the card deck screen out to the right while the main screen and hud move back over 0.35
 * seconds, then hides the deck. The command stays retained until the animation ends or a logout
 * arrives first, and is released once.
 */
using DG.Tweening;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View;
using ELVABEX.MVCS.View.Carddeck;
using strange.extensions.command.impl;
using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
	[FiredBy(typeof(CloseCardDeckSignal), false)]
	public class CloseCardDeckCommand : Command
	{
		private Sequence _closeSequence;


		[Inject]
		public SessionLoggedOutSignal LoggedOutSignal { get; set; }

		[Inject]
		public ViewController ViewController { get; set; }


		public CloseCardDeckCommand()
		{}

		public override void Execute()
		{
			var cardDeckScreen = ViewController.Get(typeof(CardDeckScreen));
		    // If the deck is already hidden, there is nothing to animate and the command is never
		    // retained.
		    if (cardDeckScreen.IsShown == false)
		        return;

			Retain();

			LoggedOutSignal.AddListener(OnLoggedOut);

			var startScreen = ViewController.Get(typeof(MainScreen)).RectTransform;
			var startHud = ViewController.Get(typeof (MainHud)).RectTransform;
			var deckScreen = cardDeckScreen.RectTransform;

			_closeSequence = DOTween.Sequence();

			_closeSequence.Insert(0.0f, startScreen.DOAnchorPos(new Vector2(0.0f, -156.0f), 0.35f, true))
				.Insert(0.0f, startHud.DOAnchorPos(new Vector2(0.0f, 0.0f), 0.35f, true))
				.Insert(0.0f, deckScreen.DOAnchorPos(new Vector2(ViewGlobals.ScreenSize.x, 0), 0.35f, true))
				.OnComplete(OnSequenceCompleted);
		}

		private void OnSequenceCompleted()
		{
			// Cleared first so OnLoggedOut does not try to complete a sequence that has already
			// finished.
			_closeSequence = null;

			ViewController.Get(typeof (CardDeckScreen)).Hide();

			OnLoggedOut(false);
		}

		private void OnLoggedOut(bool doRelogin)
		{
			LoggedOutSignal.RemoveListener(OnLoggedOut);
			
			if (_closeSequence != null)
			{
				// Complete(false) jumps to the end without firing OnComplete, so the deck is not
				// hidden on this path.
				_closeSequence.Complete(false);
				_closeSequence = null;
			}

			Release();
		}
	}
}
