using System;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine.Serialization;

namespace ELVABEX.MVCS.View {
	/// <summary>
	/// Provides functionality for widgets using cards.
	/// </summary>
	public abstract class ViewWidgetWithCardButtons : ViewWidget
	{

	  /// <summary>
	  /// FormerlySerializedAs keeps references already set in scenes and prefabs under the old
	  /// name.
	  /// </summary>
	  [UnityEngine.SerializeField]
	  [FormerlySerializedAs("CardSelectButton")]
	  protected CardSelectButton CardSelectButton;

	  [FormerlySerializedAs("CardConfirmButton")]
	  [UnityEngine.SerializeField]
    protected CardConfirmButton CardConfirmButton;

		/// <summary>
		/// Fired only after the user confirmed a card on their own club's widget.
		/// </summary>
		public readonly Signal<CardEntity> CardConfirmSignal = new Signal<CardEntity>();


		public string ViewCardCategory { get; private set; }

    public string ViewCardContext { get; private set; }

    public ClubEntity Club { get; private set; }

		[Inject]
		public IDataStorage DataStorage { get; set; }

		[Inject]
		public SelectedCardSignal SelectedCardSignal { get; set; }

		[Inject]
		public OpenCardDeckSignal OpenCardDeckSignal { get; set; }

		[Inject]
		public CloseCardDeckSignal CloseCardDeckSignal { get; set; }


    ///   <summary>
    ///   Overridden to set up all buttons and other UI elements for deck interaction.
    ///   </summary>
    protected override void Start()
    {
      base.Start();
      if (this.CardSelectButton != null) {
        this.CardSelectButton.OnClicked.AddListener(this.OnCardSelectClicked);
      }
    }


    ///   <summary>
    ///   Retrurns true if this is a widget showing the internal card tag, i.e. the clubid of the current user.
    ///   </summary>
		///   <returns></returns>
    public virtual Boolean IsOwnClub() {
      // The club stored in DataStorage is taken as the current user's own club.
      var ownClub = this.DataStorage.Get<ClubEntity>();
      // Returns false when either club is missing, so card interaction stays off until both are
      // known.
      if (ownClub == null || this.Club == null) {
        return false;
      }
      return ownClub.Id == this.Club.Id;
    }


    public virtual void SetClub(ClubEntity club) {
      this.Club = club;
    }


    protected void SetViewCardContext(string category, string context) {
      this.ViewCardCategory = category;
      this.ViewCardContext = context;
    }


    ///   <summary>
    ///   Starts method chain for card choosen by user from UI.
    ///   </summary>
    protected virtual void OnCardSelectClicked() {
      if (this.IsOwnClub() == false) {
        return;
      }
      // Subscribes only for one selection; OnCardSelected unsubscribes first so repeated clicks do
      // not stack handlers.
      this.SelectedCardSignal.AddListener(this.OnCardSelected);
      this.OpenCardDeckSignal.Dispatch(new OpenCardDeckVo(this.ViewCardCategory, this.ViewCardContext));
    }


    protected virtual void OnCardSelected(CardEntity card) {
      // Removed before the null and ownership checks, so a cancelled or rejected selection still
      // ends the subscription.
      this.SelectedCardSignal.RemoveListener(this.OnCardSelected);
      if (card == null) {
        return;
      }
      if (this.IsOwnClub() == false) {
        return;
      }
      // Deck closes only for a non-null card on the own club; a null card leaves the deck state to
      // the sender.
      this.CloseCardDeckSignal.Dispatch();

      // Cards that fail the subclass check do not get a preview; the select button blinks as
      // feedback instead.
      if (this.CheckCardPlausibility(card)) {
        this.ShowCardValuesAsPreview(card);
        this.ShowCardConfirmButton(card);
      }
      else {
        if (this.CardSelectButton != null) {
          this.CardSelectButton.Blink();
        }
      }
    }


    ///   <summary>
    ///   Called when the selected card has passed the plausibility test and may be submitted to the server.
    ///   </summary>
    ///   <param name="card">
    ///   The card to be presented to the user for confirmation.
    ///   </param>
    protected virtual void ShowCardConfirmButton(CardEntity card) {
      if (card == null || this.CardSelectButton == null || this.CardConfirmButton == null) {
        return;
      }

      // Select and confirm buttons are shown in turn, never both at once.
      this.CardSelectButton.gameObject.SetActive(false);
      this.CardConfirmButton.SetCard(card);
      this.CardConfirmButton.gameObject.SetActive(true);

      // Removed in OnCardConfirmClick, so each confirmation flow adds exactly one listener.
      this.CardConfirmButton.OnClicked.AddListener(this.OnCardConfirmClick);
    }


    protected virtual void OnCardConfirmClick(CardEntity card, bool confirmed) {
      if (this.CardSelectButton == null || this.CardConfirmButton == null) {
        return;
      }
      // Removing first keeps a second click from dispatching the card twice.
      this.CardConfirmButton.OnClicked.RemoveListener(this.OnCardConfirmClick);
      this.CardConfirmButton.gameObject.SetActive(false);
      this.CardConfirmButton.UnsetCard();
      if (confirmed && card != null) {
        this.CardConfirmSignal.Dispatch(card);
      }
      else {
        // Declined or null card: restores the select button in place of confirming.
        this.ResetCardPreview();

      }
    }


		/// <summary>
		/// Brings the buttons in line with ownership: foreign clubs see neither button, the own
		/// club sees only the select button.
		/// </summary>
		protected virtual void SetCardSelector() {
			if (this.CardSelectButton == null || this.CardConfirmButton == null) {
				return;
			}
			if (this.IsOwnClub() == false) {
				if (this.CardSelectButton.isActiveAndEnabled) {
					this.CardSelectButton.gameObject.SetActive(false);
				}
				if (this.CardConfirmButton.isActiveAndEnabled) {
					this.CardConfirmButton.gameObject.SetActive(false);
				}
				return;
			}

			if (!this.CardSelectButton.isActiveAndEnabled) {
				this.CardSelectButton.gameObject.SetActive(true);
			}
			if (this.CardConfirmButton.isActiveAndEnabled) {
				this.CardConfirmButton.gameObject.SetActive(false);
			}

		}

    /// <summary>
    /// Shows the select button again only for the own club.
    /// </summary>
    protected virtual void ResetCardPreview() {
      if (this.CardSelectButton == null) {
        return;
      }
      if (this.IsOwnClub() == false) {
        return;
      }
      if (!this.CardSelectButton.isActiveAndEnabled) {
        this.CardSelectButton.gameObject.SetActive(true);
      }
    }


    ///   <summary>
    ///   Overridden in order to clean up signal callbacks.
    ///   </summary>
    protected override void OnDestroy() {
      // Unsubscribes so the button holds no callback to a destroyed widget.
      if (this.CardSelectButton != null) {
        this.CardSelectButton.OnClicked.RemoveListener(this.OnCardSelectClicked);
      }
      base.OnDestroy();
    }


	  /// <summary>
		/// Overwrite this to implement card validation for given card (NOT) optimized for your specific widget.
		/// </summary>
		/// <param name="card"></param>
		/// <returns></returns>
		protected abstract bool CheckCardPlausibility(CardEntity card);


		protected abstract void ShowCardValuesAsPreview(CardEntity card);

	}
}
