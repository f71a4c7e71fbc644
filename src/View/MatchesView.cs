/*
 * Shows a club's matches for one season as rows in a scroll list, filtered by match-type toggles
 * from a filter panel. Data arrives through SetMatches and is cached in _matches by id, and
 * SetMatchesRows rebuilds every row from that cache. New data is requested only by dispatching
 * LoadMatches with club id, season and youth flag. Closing the filter panel either reloads, when
 * the season or youth need changed, or redraws the cached matches, and clicking a row dispatches
 * OnMatchClicked with its match.
 */
using UnityEngine;

using UnityEngine.UI;
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;
using System.Collections.Generic;
using ELVABEX.MVCS.Controller;

namespace ELVABEX.MVCS.View
{
	public class MatchesView : ScreenView 
	{
		#region fields
		[SerializeField]
		private Button _btnFilter;

		/// <summary>
		/// Season of the last delivered data; NewCallNeeded compares it with the filter's selected
		/// season.
		/// </summary>
		private int _calledSeason;
		private GameObject _prefabMatchItem;
		private Dictionary<string, IMatchEntity> _matches = new Dictionary<string, IMatchEntity>();
		private Dictionary<string, MatchesViewItem> _matchItems = new Dictionary<string, MatchesViewItem>();

		//Filter variables
		private bool _blnFilterEnabled = false;
		private MatchlistFilterVo _filter;
		[SerializeField]
		private Image _imgIcon;
		[SerializeField]
		private Image _imgIconEnabled;
		[SerializeField]
		private GameObject _pnlFilter;
		[SerializeField]
		private RectTransform _rectTransformColumns;
		[SerializeField]
		private ScrollRect _scrollRectMatchItems;
		[SerializeField]
		private Text _txtNoMatches;

		private bool _youthCalled;
		#endregion fields

		#region signals
		public Signal<string, int, bool> LoadMatches = new Signal<string, int, bool>();
		public Signal<IMatchEntity> OnMatchClicked = new Signal<IMatchEntity>();
		#endregion signals

		#region properties
		[Inject]
		public GameTime Gametime { get; set; }

		public Text TxtNoMatches { get { return _txtNoMatches; } }

		[Inject]
		public ViewController ViewController { get; set; }
		#endregion properties

		protected override void Awake()
		{
			base.Awake();

			// The prefab is loaded from Resources only when none was already assigned.
			if (!_prefabMatchItem)
			{
				_prefabMatchItem = Resources.Load<GameObject>("Prefabs/MatchViewRowItem");
			}

			_btnFilter.onClick.AddListener(OnFilterButtonClicked);
			_pnlFilter.GetComponent<MatchesViewFilter>().OnFilterSet.AddListener(ChangeFilter);
		}

		protected override void OnDestroy()
		{
			if (_matchItems != null)
			{
				foreach (var item in _matchItems)
				{
					item.Value.OnClicked.RemoveListener(OnRowClicked);
				}
			}
			_btnFilter.onClick.RemoveListener(OnFilterButtonClicked);
            _pnlFilter.GetComponent<MatchesViewFilter>().OnFilterSet.RemoveListener(ChangeFilter);
            base.OnDestroy();
		}

		#region public methods
		/// <summary>
		/// The first filter received also initialises the filter panel; later ones only replace the
		/// stored filter.
		/// </summary>
		public void ChangeFilter(MatchlistFilterVo filter)
		{
			//Init the filter if not set already
			if (_filter == null)
			{
				MatchesViewFilter mFilter = _pnlFilter.GetComponent<MatchesViewFilter>();
				mFilter.InitData(filter);
			}
			_filter = filter;
		}

		public void SetMatches(MatchesAggregate matches)
		{
			_youthCalled = matches.AddYouth;
			_calledSeason = matches.Season;
			_matches.Clear();
			// Ids must be unique, since Dictionary.Add throws on a duplicate key.
			foreach (IMatchEntity match in matches) _matches.Add(match.Id, match);

			SetMatchesRows();
		}

		public void OnMatchStateChanged(string matchId)
		{
			// Reloads only when the changed match is in the current list, using the filter's
			// selected season and youth flag.
			if (_matches.ContainsKey(matchId))
			{
				LoadMatches.Dispatch((string)ViewParams["clubId"], _filter.SelectedSeason, _filter.Youthfilter);
			}
		}

		public void OnSeasonChanged(int newSeason, MatchlistFilterVo filter)
		{
			// Needs a filter already set. _filter is nulled so ChangeFilter re-initialises the
			// panel; rows are cleared at once, and a load for the new current season is sent
			// unless the new filter is null.
			if (_filter.ActSeason != newSeason)
			{
				_filter = null;
				ChangeFilter(filter);

				ClearRows();
				if (_filter != null)
				{
					LoadMatches.Dispatch((string)ViewParams["clubId"], _filter.ActSeason, _filter.Youthfilter);
				}
			}
		}

		#endregion public methods
		#region internal methods
		private void ClearRows()
		{
			foreach (var item in _matchItems.Values)
			{
				item.OnClicked.RemoveListener(OnRowClicked);
				Destroy(item.gameObject);
			}

			// Destroy takes effect only at the end of the frame, so clearing the dictionary is
			// what drops old rows from id lookups right away.
			_matchItems.Clear();
		}

		private bool IsFilterOn(IMatchEntity match)
		{
            // Youth matches are decided by the youth toggle alone, before MatchType is read;
            // Training shares the friendlies toggle, every United kind shares the one-on-one
            // toggle, and any other type is hidden.
            if (match is YouthmatchEntity)
            {
                return _filter.Youthfilter;
            }

			switch (match.MatchType)
			{
				case MatchType.Cup:
					return _filter.CupFilter;
				case MatchType.Friendly:
					return _filter.FriendliesFilter;
				case MatchType.League:
				case MatchType.Relegation:
					return _filter.LeagueFilter;
				case MatchType.Masters:
					return _filter.IntMastersFilter;
				case MatchType.Training:
					return _filter.FriendliesFilter;
				case MatchType.United1On1:
				case MatchType.United1On1Adhoc:
				case MatchType.United1On1Tutorial:
				case MatchType.UnitedCup:
				case MatchType.UnitedFriendly:
				case MatchType.UnitedLeague:
				case MatchType.UnitedSpecial:
				case MatchType.UnitedTournament:
					return _filter.OneonOneFilter;
				default:
					return false;
			}
		}

		private void SetMatchesRows()
		{
			// Scroll target example: 10 shown rows of 50 px make content 500, and a target at
			// index 4 gives (500 - 200) / 500 = 0.6, where 1 is the top of the list.
			int idx = 0;
			// Starts at the last index of all cached matches and doubles as the not-yet-set
			// marker, so only the first running or played shown row replaces it.
			int idxActMatch = _matches.Count - 1;
			float contentHeight = 0f;
			float matchItemHeight = 0f;

			ClearRows();

			foreach (IMatchEntity aggMatch in _matches.Values)
			{
				//set actual row up with the right information
				if (IsFilterOn(aggMatch))
				{
					GameObject matchItemGo = ViewController.AddToContext(_prefabMatchItem);
					// Passing false keeps the prefab's local anchors and size instead of
					// preserving its world position.
					matchItemGo.transform.SetParent(_scrollRectMatchItems.content, false);
					matchItemGo.name += idx;

					var matchItem = matchItemGo.GetComponent<MatchesViewItem>();
					// Rows are stacked by hand: row idx sits idx row-heights below the top of the
					// content.
					matchItem.RectTransform.anchoredPosition = new Vector2(matchItem.RectTransform.anchoredPosition.x, -idx * matchItem.RectTransform.rect.height);
					matchItem.OnClicked.AddListener(OnRowClicked);

					contentHeight += matchItem.RectTransform.rect.height;
					matchItem.SetMatch(aggMatch, (string)ViewParams["clubId"]);
					matchItemHeight = matchItem.RectTransform.rect.height;

					//remember the first running or played match to scroll to its position
					if (aggMatch.IsRunning(Gametime) || aggMatch.IsPlayed)
					{
						if (idxActMatch == _matches.Count - 1)
						{
							idxActMatch = idx;
						}
					}

					//even and odd rows
					if (idx % 2 == 0)
					{
						matchItem.SetBgColor(ViewGlobals.ColorWhite);
					}
					else
					{
						matchItem.SetBgColor(ViewGlobals.ColorGreyLight);
					}

					_matchItems.Add(aggMatch.Id, matchItem);

					idx++;
				}
			}

			//set content height
			RectTransform content = _scrollRectMatchItems.content;
			// Content height is the sum of the shown row heights; an x delta of 0 leaves the width
			// to the content's anchors.
			content.sizeDelta = new Vector2(0, contentHeight);

			//scroll to next match
			_scrollRectMatchItems.verticalNormalizedPosition = (contentHeight - (idxActMatch * matchItemHeight)) / contentHeight;
		}

		/// <summary>
		/// E.g. filter season 2 against loaded season 3 needs a call, and so does turning youth on
		/// when the loaded data had no youth matches; turning youth off only filters the cache.
		/// </summary>
		private bool NewCallNeeded()
		{
			if (_filter.SelectedSeason != _calledSeason || (_filter.Youthfilter && !_youthCalled))
			{
				return true;
			}
			return false;
		}
		#endregion internal methods

		#region event handlers
		/// <summary>
		/// Opening shrinks the match list by the panel height, moves it down by half that height
		/// and moves the column header down by the full height; closing undoes exactly these
		/// offsets, so the two branches must stay symmetric.
		/// </summary>
		private void OnFilterButtonClicked()
		{
			if (_blnFilterEnabled)
			{
				_pnlFilter.SetActive(false);
				RectTransform rect = (RectTransform)_pnlFilter.transform;
				float height = rect.rect.height;

				RectTransform rectMatchItems = (RectTransform)_scrollRectMatchItems.transform;
				rectMatchItems.sizeDelta = new Vector2(rectMatchItems.sizeDelta.x, rectMatchItems.sizeDelta.y + height);
				rectMatchItems.anchoredPosition = new Vector2(rectMatchItems.anchoredPosition.x, rectMatchItems.anchoredPosition.y + (height / 2));

				_rectTransformColumns.anchoredPosition = new Vector2(_rectTransformColumns.anchoredPosition.x, _rectTransformColumns.anchoredPosition.y + height);

				// Closing the panel is the point where filter changes take effect.
				if (NewCallNeeded())
				{
					ClearRows();
					LoadMatches.Dispatch((string)ViewParams["clubId"], _filter.SelectedSeason, _filter.Youthfilter);
				}
				else
				{
					SetMatchesRows();
				}

				_imgIcon.enabled = true;
				_imgIconEnabled.enabled = false;
				_blnFilterEnabled = false;
			}
			else
			{
				RectTransform rect = (RectTransform)_pnlFilter.transform;
				float height = rect.rect.height;

				RectTransform rectMatchItems = (RectTransform)_scrollRectMatchItems.transform;
				rectMatchItems.sizeDelta = new Vector2(rectMatchItems.sizeDelta.x, rectMatchItems.sizeDelta.y - height);
				rectMatchItems.anchoredPosition = new Vector2(rectMatchItems.anchoredPosition.x, rectMatchItems.anchoredPosition.y - (height / 2));

				_rectTransformColumns.anchoredPosition = new Vector2(_rectTransformColumns.anchoredPosition.x, _rectTransformColumns.anchoredPosition.y - height);

				_pnlFilter.SetActive(true);
				_imgIcon.enabled = false;
				_imgIconEnabled.enabled = true;
				_blnFilterEnabled = true;
			}
		}

		/// <summary>
		/// Row ids are the match ids used as keys in both dictionaries.
		/// </summary>
		private void OnRowClicked(string matchId)
		{
			OnMatchClicked.Dispatch(_matchItems[matchId].GetMatch());
		}
		#endregion event handlers
	}
}
