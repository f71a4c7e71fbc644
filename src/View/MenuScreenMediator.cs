/*
 * Binds MenuScreen to application signals and stored data. OnRegister fills the labels from
 * DataStorage, requests the club list only for accounts with more than one club, and enables the
 * shop only in the "gamma" world. View signals become application signals: a dropdown index
 * activates a club, logout clears the token and logs out, and a menu entry dispatches
 * ChangeViewSignal with per-view parameters. Application signals flow back: view changes select
 * the menu entry, account or club changes refresh the labels, and menu open or close restores or
 * hides the panels.
 */
using DG.Tweening;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View;
using ELVABEX.MVCS.View.Shop;
using ELVABEX.Tools;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View
{
	[Mediates(typeof(MenuScreen))]
	public class MenuScreenMediator : Mediator
	{
		#region INJECT

		[Inject]
		public AccountEntityChangedSignal AccountChangedSignal { get; set; }

		[Inject]
		public AccountClubAggregateRequestSignal AccountClubAggregateRequestSignal { get; set; }

		[Inject]
		public AccountClubAggregateResponseSignal AccountClubAggregateResponseSignal { get; set; }

		[Inject]
		public ActivateAccountClubSignal ActivateAccountClubSignal { get; set; }

		[Inject]
		public ChangeViewSignal ChangeViewSignal { get; set; }

		[Inject]
		public CloseMenuSignal CloseMenuSignal { get; set; }

		[Inject]
		public ClubEntityChangedSignal ClubChangedSignal { get; set; }

		[Inject]
		public ConfigGameChangedSignal ConfigGameChangedSignal { get; set; }

		[Inject]
		public IDataStorage DataStorage { get; set; }

		[Inject]
		public SessionLoggedOutSignal LogoutSignal { get; set; }

		[Inject]
		public OpenMenuSignal OpenMenuSignal { get; set; }

		[Inject]
		public ShopOfferStatesChangedSignal ShopOfferStatesChangedSignal { get; set; }

		[Inject]
		public UnregisterFromPushNotificationsSignal UnregisterFromPushNotificationsSignal { get; set; }

		[Inject]
		public MenuScreen View { get; set; }

		#endregion

		#region STATE

		/// <summary>
		/// Last received club list, in the same order as the dropdown entries; stays null for
		/// single-club accounts.
		/// </summary>
		AccountClubAggregate _accountClubs;

		#endregion

		public override void OnRegister()
		{
			AccountEntity accountEntity = DataStorage.Get<AccountEntity>();

			View.UpdateAccount(accountEntity.Alias);
			View.UpdateClub(DataStorage.Get<ClubEntity>().Name);
			// Only multi-club accounts get a populated dropdown; the response listener detaches
			// itself after the first reply.
			if (accountEntity.NumOfClubs > 1)
			{
				AccountClubAggregateResponseSignal.AddListener(OnAccountClubsReceived);
				AccountClubAggregateRequestSignal.Dispatch(new AccountClubAggregateRequestVo(accountEntity.Id));
			}

			// The world name is compared case-insensitively. Current config and offer state are
			// applied at once, then kept in sync by the listeners.
			if (DataStorage.Get<ConfigInfoEntity>().World.Equals("gamma", System.StringComparison.OrdinalIgnoreCase))
			{
				OnConfigGameChanged(DataStorage.Get<ConfigGameEntity>());
				OnShopOfferStatesChanged(DataStorage.Get<ShopOfferStatesEntity>());
				ConfigGameChangedSignal.AddListener(OnConfigGameChanged);
				ShopOfferStatesChangedSignal.AddListener(OnShopOfferStatesChanged);
			}
			else
			{
				// In other worlds the shop button stays disabled and no shop listeners are added.
				View.IsShopEnabled = false;
			}

			View.OnTeamChange.AddListener(OnAccountClubChanged);
			View.OnLogout.AddListener(OnLogoutClicked);
			View.OnMenuEntryClickSignal.AddListener(OnMenuEntryClick);
			ChangeViewSignal.AddListener(OnViewChanged);
			CloseMenuSignal.AddListener(OnMenuClose);
			OpenMenuSignal.AddListener(OnMenuOpen);

			AccountChangedSignal.AddListener(OnAccountChanged);
			ClubChangedSignal.AddListener(OnClubChanged);
		}

		public override void OnRemove()
		{
			// Removes every listener added in OnRegister, the conditional ones included.
			View.OnLogout.RemoveListener(OnLogoutClicked);
			View.OnTeamChange.RemoveListener(OnAccountClubChanged);
			View.OnMenuEntryClickSignal.RemoveListener(OnMenuEntryClick);
			AccountClubAggregateResponseSignal.RemoveListener(OnAccountClubsReceived);

			AccountChangedSignal.RemoveListener(OnAccountChanged);
			ChangeViewSignal.RemoveListener(OnViewChanged);
			ConfigGameChangedSignal.RemoveListener(OnConfigGameChanged);
			CloseMenuSignal.RemoveListener(OnMenuClose);
			ClubChangedSignal.RemoveListener(OnClubChanged);
			OpenMenuSignal.RemoveListener(OnMenuOpen);
			ShopOfferStatesChangedSignal.RemoveListener(OnShopOfferStatesChanged);
		}

		void OnConfigGameChanged(ConfigGameEntity dataConfigGame)
		{
			// No button is updated here; the new value takes effect at the view's next
			// DeselectAllEntries.
			View.IsShopEnabled = dataConfigGame.IsShopEnabled;
		}

		void OnShopOfferStatesChanged(ShopOfferStatesEntity shopStates)
		{
			// Shows the offers badge only while an offer is active.
			View.ImgOffersActive.enabled = shopStates.OfferActive;
		}

		void OnAccountClubsReceived(AccountClubAggregateVo vo)
		{
			// Handles a single response only.
			AccountClubAggregateResponseSignal.RemoveListener(OnAccountClubsReceived);

			_accountClubs = vo.AccountClubs;

			// The active club's id selects the matching dropdown entry.
			View.UpdateTopManager(DataStorage.Get<ClubEntity>().Id, _accountClubs);
		}

		void OnAccountClubChanged(int index)
		{
			// Walks the enumerable aggregate to the dropdown index; for example, index 2 picks the
			// third entry. An index past the end leaves accountClub null, so nothing is
			// dispatched.
			int i = 0;
			AccountClubEntity accountClub = null;
			foreach (AccountClubEntity entity in _accountClubs)
			{
				if (i == index)
				{
					accountClub = entity;
					break;
				}
				i++;
			}

			// Choosing the club that is already active dispatches nothing.
			if (accountClub != null && accountClub.ClubId != DataStorage.Get<ClubEntity>().Id)
			{
				ActivateAccountClubSignal.Dispatch(new ActivateAccountClubVo(accountClub.Id));
			}
		}

		void OnLogoutClicked()
		{
			// Clears the stored login token and unregisters push before SessionLoggedOutSignal is
			// dispatched with true.
			SecurePlayerPrefs.SetToken("login_token", null);

			UnregisterFromPushNotificationsSignal.Dispatch();
			LogoutSignal.Dispatch(true);
		}

		void OnMenuEntryClick(System.Type type)
		{
			// Every request names this mediator's type as the caller; the branches below add
			// view-specific values such as the current club id.
			ViewParams viewParams = new ViewParams(GetType());
			if (type == typeof(LeagueView))
			{
				viewParams = LeagueViewMediator.CreateViewParams(GetType(), DataStorage.Get<ClubEntity>().Id);
			}
			else if (type == typeof(HomeView))
			{
				// Home receives the current club id under "ClubId" through a collection
				// initializer.
				viewParams = new ViewParams(GetType()) { { "ClubId", DataStorage.Get<ClubEntity>().Id } };
			}
			else if (type == typeof(MatchesView))
			{
				viewParams = MatchesViewMediator.CreateViewParams(GetType(),
																DataStorage.Get<ClubEntity>().Id,
																DataStorage.Get<ConfigGameEntity>().SeasonCurrent);
			}
			else if (type == typeof(OneOnOneView))
			{
				viewParams = OneOnOneMediator.CreateViewParams(GetType(), DataStorage.Get<ClubEntity>().Id);
			}
			else if (type == typeof(TransfermarketView))
			{
				viewParams = TransfermarketViewMediator.CreateViewParamsForSearch(GetType(), true);
			}
			else if (type == typeof(ShopView))
			{
				viewParams = ShopMediator.CreateViewParams(GetType());
			}
			else if (type == typeof(LineupView))
			{
				viewParams = LineupViewMediator.CreateViewParams(GetType(), DataStorage.Get<ClubEntity>().Id);
			}

			// This mediator also listens to ChangeViewSignal, so this dispatch comes back through
			// OnViewChanged and updates the menu selection.
			ChangeViewSignal.Dispatch(new ChangeViewVo(type, viewParams, null, false));
		}

		void OnViewChanged(ChangeViewVo vo)
		{
			// Runs for every view change, including ones started elsewhere; types without a button
			// leave no entry marked.
			View.SelectMenuEntry(vo.ViewType);
		}

		void OnAccountChanged(AccountEntityVo vo)
		{
			View.UpdateAccount(vo.Account.Alias);
		}

		void OnClubChanged(ClubEntityVo vo)
		{
			View.UpdateClub(vo.Club.Name);
		}

		/// <summary>
		/// Open and close only forward to the view, which owns the panel state.
		/// </summary>
		void OnMenuOpen()
		{
			View.DoMenuOpenOperations();
		}

		void OnMenuClose()
		{
			View.DoMenuClosedOperations();
		}
	}
}
