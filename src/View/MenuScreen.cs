/*
 * Side menu view holding the navigation buttons, the club and manager labels, a club dropdown, and
 * search and settings panels that are created on first use. Start maps each destination view type
 * to its button. SelectMenuEntry marks the current entry, and OnMenuEntryClick maps a clicked
 * button back to its type for OnMenuEntryClickSignal. Opening search or settings closes the other
 * one through its handler, so at most one panel is open. _isSearching is kept across a menu close
 * so search can be restored on the next open.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Shop;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
	public class MenuScreen : Screen
	{
		#region EDITOR REFERENCES

		[SerializeField]
		[FormerlySerializedAs("BtnHome")]
		Button _btnHome;
		[FormerlySerializedAs("BtnLeague")]
		[SerializeField]
		Button _btnLeague;
		[SerializeField]
		Button _btnLineup;
		[SerializeField]
		Button _btnLogout;
		[SerializeField]
		Button _btnMatches;
		[SerializeField]
		Button _btnOneOnOne;
		[FormerlySerializedAs("BtnSearch")]
		[SerializeField]
		Button _btnSearch;
		[SerializeField]
		Button _btnSettings;
		[SerializeField]
		Button _btnShop;
		[FormerlySerializedAs("BtnTeam")]
		[SerializeField]
		Button _btnTeam;
		[SerializeField]
		Button _btnTransfer;

		[SerializeField]
		Image _imgOffersActive;

		[SerializeField]
		GameObject _prefabSearchView;
		[SerializeField]
		GameObject _prefabSettingsView;

		[SerializeField]
		Dropdown _topManagerDropDown;

		[FormerlySerializedAs("TxtClub")]
		[SerializeField]
		Text _txtClub;
		[SerializeField]
		[FormerlySerializedAs("TxtManager")]
		Text _txtManager;

		#endregion


		#region FIELDS

		/// <summary>
		/// View type to menu button, read by SelectMenuEntry, DeselectAllEntries and
		/// OnMenuEntryClick; logout, search and settings are wired separately.
		/// </summary>
		readonly Dictionary<Type, Button> _menuDictionary = new Dictionary<Type, Button>();

		/// <summary>
		/// Intended search state, flipped in OnSearchClicked and forced back to true in
		/// DoMenuClosedOperations so a reopened menu can show search again.
		/// </summary>
		bool _isSearching;

		AbstractView _searchView;
		AbstractView _settingsView;

		#endregion

		/// <summary>
		/// Set by the mediator and read only in DeselectAllEntries as the shop button's
		/// interactable state, so a change shows at the next selection change.
		/// </summary>
		public bool IsShopEnabled { get; set; }

		public Image ImgOffersActive
		{
			get
			{
				return _imgOffersActive;
			}
		}

		public Signal OnLogout = new Signal();
		public Signal<Type> OnMenuEntryClickSignal = new Signal<Type>();
		public Signal<int> OnTeamChange = new Signal<int>();

		#region UNITY

		protected override void Start()
		{
			base.Start();

			_isSearching = false;
			_menuDictionary.Add(typeof(HomeView), _btnHome);
			_menuDictionary.Add(typeof(LineupView), _btnLineup);
			_menuDictionary.Add(typeof(TeamView), _btnTeam);
			_menuDictionary.Add(typeof(MatchesView), _btnMatches);
			_menuDictionary.Add(typeof(LeagueView), _btnLeague);
			_menuDictionary.Add(typeof(TransfermarketView), _btnTransfer);
			_menuDictionary.Add(typeof(OneOnOneView), _btnOneOnOne);
			_menuDictionary.Add(typeof(ShopView), _btnShop);

			// Starts with home marked as the current entry.
			SelectMenuEntry(typeof(HomeView));

			_btnLogout.onClick.AddListener(OnLogoutClicked);
			_btnSearch.onClick.AddListener(OnSearchClicked);
			_btnSettings.onClick.AddListener(OnSettingsClicked);

			_topManagerDropDown.OnChanged.AddListener(OnDropdownChanged);
		}

		/// <summary>
		/// Unhooks the listeners added in Start and destroys any panels that were created.
		/// </summary>
		protected override void OnDestroy()
		{
			_btnLogout.onClick.RemoveListener(OnLogoutClicked);
			_btnSearch.onClick.RemoveListener(OnSearchClicked);
			_btnSettings.onClick.RemoveListener(OnSettingsClicked);
			_topManagerDropDown.OnChanged.RemoveListener(OnDropdownChanged);

			if (_searchView)
			{
				Destroy(_searchView.gameObject);
				_searchView = null;
			}

			if (_settingsView)
			{
				Destroy(_settingsView.gameObject);
				_settingsView = null;
			}

			base.OnDestroy();
		}

		#endregion

		#region EVENT HANDLERS

		void OnDropdownChanged(int index, string selected)
		{
			OnTeamChange.Dispatch(index);
		}

		void OnLogoutClicked()
		{
			OnLogout.Dispatch();
		}

		void OnSearchClicked()
		{
			// Closes an open settings panel first so the two panels are never shown together.
			if (_settingsView != null && _settingsView.IsShown)
			{
				OnSettingsClicked();
			}
			// First use instantiates the panel and parents it to this screen with
			// worldPositionStays false, keeping its local layout.
			if (_searchView == null)
			{
				_searchView = Instantiate(_prefabSearchView).GetComponent<SearchView>();
				_searchView.RectTransform.SetParent(transform, false);
			}
			// The flag, not the panel's IsShown, drives search; the button image fades to 1 when
			// on and 0 when off.
			_isSearching = !_isSearching;
			// Finishes any running tween first so that quick repeated clicks don't leave a
			// half-done fade.
			_btnSearch.image.DOComplete();
			_btnSearch.image.DOFade(_isSearching ? 1f : 0f, 0.1f);
			if (_isSearching)
			{
				_searchView.Show();
			}
			else
			{
				_searchView.Hide();
			}
		}

		void OnSettingsClicked()
		{
			if (_settingsView == null)
			{
				_settingsView = Instantiate(_prefabSettingsView).GetComponent<SettingsView>();
				_settingsView.RectTransform.SetParent(transform, false);
			}
			// An open search panel is closed through its handler so that _isSearching and the
			// search button fade stay in step.
			if (_searchView != null && _searchView.IsShown)
			{
				OnSearchClicked();
			}
			_btnSettings.image.DOComplete();
			// The fade target is read before toggling: a shown panel fades the button to 0 and
			// hides, a hidden one fades to 1 and shows.
			_btnSettings.image.DOFade(_settingsView.IsShown ? 0f : 1f, 0.1f);
			if (_settingsView.IsShown)
			{
				_settingsView.Hide();
			}
			else
			{

				_settingsView.Show();
			}
		}

		#endregion

		#region PUBLIC METHODS

		/// <summary>
		/// Reverse lookup from button to view type; a button that is not in the map dispatches
		/// nothing.
		/// </summary>
		public void OnMenuEntryClick(Button button)
		{
			foreach (KeyValuePair<Type, Button> keyValuePair in _menuDictionary)
			{
				if (keyValuePair.Value == button)
				{
					OnMenuEntryClickSignal.Dispatch(keyValuePair.Key);
				}
			}
		}

		public void UpdateAccount(string accountAlias)
		{
			_txtManager.text = accountAlias;
		}

		public void UpdateClub(string clubName)
		{
			_txtClub.text = clubName;
		}

		/// <summary>
		/// Makes the dropdown visible and usable, then rebuilds the list in the aggregate's
		/// enumeration order, which is the order the mediator uses to resolve a dropdown index.
		/// </summary>
		public void UpdateTopManager(string activeClubId, AccountClubAggregate accountClubs)
		{
			_topManagerDropDown.CanvasGroup.alpha = 1;
			_topManagerDropDown.CanvasGroup.interactable = true;
			_topManagerDropDown.CanvasGroup.blocksRaycasts = true;
			_topManagerDropDown.ClearList();
			foreach (AccountClubEntity entity in accountClubs)
			{
				_topManagerDropDown.AddToList(entity.Name);
				// Preselects the entry whose ClubId equals activeClubId; if none matches,
				// SetSelectedText is not called.
				if (entity.ClubId == activeClubId)
				{
					_topManagerDropDown.SetSelectedText(entity.Name);
				}
			}
		}

		/// <summary>
		/// Resets all entries first, so a type with no button leaves none marked.
		/// </summary>
		public void SelectMenuEntry(Type type)
		{
			DeselectAllEntries();
			if (!_menuDictionary.ContainsKey(type))
			{
				return;
			}
			// The current entry is shown as non-interactable with its first child Text in bold.
			_menuDictionary[type].interactable = false;
			_menuDictionary[type].GetComponentInChildren<Text>().fontStyle = FontStyle.Bold;
		}

		public void DeselectAllEntries()
		{
			foreach (KeyValuePair<Type, Button> keyValuePair in _menuDictionary)
			{
				// Re-enables every button except shop, which follows IsShopEnabled.
				keyValuePair.Value.interactable = keyValuePair.Key == typeof(ShopView) ? IsShopEnabled : true;
				keyValuePair.Value.GetComponentInChildren<Text>().fontStyle = FontStyle.Normal;
			}
		}

		/// <summary>
		/// On menu open this reapplies the remembered search state, and does nothing if search was
		/// never created.
		/// </summary>
		public void DoMenuOpenOperations()
		{
			if (_searchView)
			{
				if (_isSearching)
				{
					_searchView.Show();
				}
				else
				{
					_searchView.Hide();
				}
			}
		}

		/// <summary>
		/// On menu close this hides search through its handler and closes an open settings panel.
		/// </summary>
		public void DoMenuClosedOperations()
		{
			if (_isSearching)
			{
				OnSearchClicked();
				// The handler has just cleared the flag; restoring true makes DoMenuOpenOperations
				// call Show next time. Example: search open, menu closes → hidden, flag true →
				// menu opens → shown.
				_isSearching = true;
			}
			if (_settingsView != null && _settingsView.IsShown)
			{
				OnSettingsClicked();
			}
		}

		#endregion
	}
}
