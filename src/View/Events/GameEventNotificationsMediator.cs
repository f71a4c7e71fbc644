/*
 * Connects the user event notifications view to stored game data and to navigation. OnRegister
 * subscribes to the view's viewed, open-log, shown, action and collect events and to the club
 * event list change signal, and OnRemove removes the same set of listeners. Whenever the view is
 * shown or the list changes, the view is refilled from the stored ClubUserEventAggregate. Action
 * clicks become view changes chosen by a destination key, and collect and viewed clicks are
 * forwarded as request signals.
 */
using strange.extensions.mediation.impl;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Shop;

namespace ELVABEX.MVCS.View.Events
{
	[Mediates(typeof(GameEventNotificationsView))]
	public class GameEventNotificationsMediator:Mediator
	{
		[Inject]
		public ChangeViewSignal ChangeViewSignal { get; set; }

		[Inject]
		public ClubUserEventListChangedSignal ClubUserEventListChangedSignal { get; set; }

		[Inject]
		public CollectUserEventRequestSignal CollectRequestSignal { get; set; }

		[Inject]
		public IDataStorage DataStorage { get; set; }

		[Inject]
		public OpenCardDeckSignal OpenCardDeckSignal { get; set; }

		[Inject]
		public IPlayerPreferences PlayerPreferences { get; set; }

		[Inject]
        public SetUserEventViewedRequestSignal SetUserEventViewedRequestSignal { get; set; }

		[Inject]
		public new GameEventNotificationsView View { get; set; }

        public override void OnRegister()
		{
			View.OnEventViewed.AddListener(OnEventViewed);
			View.OnOpenLog.AddListener(OnOpenLogClicked);
			View.ShownSignal.AddListener(OnViewShown);
			View.UserEventWidget.OnAction.AddListener(OnActionClicked);
			View.UserEventWidget.OnCollect.AddListener(OnCollectClicked);

			ClubUserEventListChangedSignal.AddListener(OnUserEventChanged);

			// A view that is already showing when the mediator registers is filled at once rather
			// than waiting for its next ShownSignal.
			if (View.IsShown)
			{
				OnViewShown();
			}
		}

        public override void OnRemove()
		{
			View.OnEventViewed.RemoveListener(OnEventViewed);
			View.OnOpenLog.RemoveListener(OnOpenLogClicked);
			View.ShownSignal.RemoveListener(OnViewShown);
			View.UserEventWidget.OnAction.RemoveListener(OnActionClicked);
			View.UserEventWidget.OnCollect.RemoveListener(OnCollectClicked);

			ClubUserEventListChangedSignal.RemoveListener(OnUserEventChanged);
		}

		private void OnViewShown()
		{
			View.SetData(DataStorage.Get<ClubUserEventAggregate>());
		}

		/// <summary>
		/// The meaning of param depends on destination: a card row id for carddeck, and for the
		/// liveticker, lineup and player destinations it is passed on to that view's parameters.
		/// Unknown keys and challenges_friendly do nothing. Each navigation passes GetType() and
		/// the current club's Id.
		/// </summary>
		private void OnActionClicked(string destination, uint param)
		{
			ClubEntity club = DataStorage.Get<ClubEntity>();

			switch (destination)
			{
				case "carddeck":
					// The deck opens on the category and context of the card whose row id equals
					// param.
					CardEntity card = DataStorage.Get<CardsAggregate>().GetCardByRowId(param);
					OpenCardDeckSignal.Dispatch(new OpenCardDeckVo(card.Category, card.Context));
					break;

				case "challenges_friendly":
					break;

				case "challenges_united1on1":
					ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(OneOnOneView), OneOnOneMediator.CreateViewParams(GetType(), club.Id), club.Id, false));
					break;

				case "games_league":
				case "games_league_relegation":
					ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(LeagueView), LeagueViewMediator.CreateViewParams(GetType(), club.Id), club.Id, false));
					break;

				case "games_liveticker":
					ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(LivetickerView), LivetickerMediator.CreateViewParams(GetType(), param, club.Id), club.Id, false));
					break;

				case "games_schedule":
					// The schedule opens at the current season read from ConfigGameEntity.
					ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(MatchesView), MatchesViewMediator.CreateViewParams(GetType(), club.Id, DataStorage.Get<ConfigGameEntity>().SeasonCurrent), club.Id, false));
					break;

				case "shops_booster":
					ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(BoosterPacksShopView), BoosterPacksShopMediator.CreateViewParams(GetType()), club.Id, false));
					break;

				case "shops_offers":
					ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(ShopView), ShopMediator.CreateViewParams(GetType()), club.Id, false));
					break;

				case "shops_premium":
					ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(PremiumShopView), PremiumShopMediator.CreateViewParams(GetType()), club.Id, false));
					break;

				case "shops_stars":
					ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(StarsShopView), StarsShopMediator.CreateViewParams(GetType()), club.Id, false));
					break;

				case "shops_upgrades":
					ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(UpgradesShopView), UpgradesShopMediator.CreateViewParams(GetType()), club.Id, false));
					break;

				// All three formation keys open the lineup in "match" mode; only
				// team_formation_formationbase uses "formation_base".
				case "team_formation":
				case "team_formation_match":
				case "team_formation_preset":
					ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(LineupView), LineupViewMediator.CreateViewParams(GetType(), club.Id, "match", param), club.Id, false));
					break;

				case "team_formation_formationbase":
					ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(LineupView), LineupViewMediator.CreateViewParams(GetType(), club.Id, "formation_base", param), club.Id, false));
					break;

				// The two player keys differ only in the final argument passed to the detail view,
				// 2 here and 3 for the contract key.
				case "team_player":
					ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(PlayerDetailView), PlayerDetailsViewMediator.CreateViewParams(GetType(), club.Id, param, 2), club.Id, false));
					break;

				case "team_player_player_contract":
					ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(PlayerDetailView), PlayerDetailsViewMediator.CreateViewParams(GetType(), club.Id, param, 3), club.Id, false));
					break;

				case "team_transfers":
				case "team_transfers_transferplayer":
					// The transfer market gets plain ViewParams, and param is not used.
					ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(TransfermarketView), new ViewParams(GetType()), club.Id, false));
					break;

				default:
					break;
			}
		}

		private void OnCollectClicked(ClubUserEventEntity userEvent)
		{
			CollectRequestSignal.Dispatch(userEvent);
		}

		private void OnUserEventChanged()
		{
			OnViewShown();
		}

		private void OnEventViewed(ClubUserEventEntity userEvent, bool dontShow)
		{
			// The counter is increased on every viewed event, whatever the value of dontShow.
			PlayerPreferences.HintedUserEventDeletion++;
            SetUserEventViewedRequestSignal.Dispatch(userEvent, dontShow);
        }

		private void OnOpenLogClicked()
		{
			// Unlike the other navigations, this one passes null where they pass the club Id.
			ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(UserEventLogView), UserEventLogMediator.CreateViewParams(GetType(), DataStorage.Get<ClubEntity>().Id), null, false));
		}
	}
}
