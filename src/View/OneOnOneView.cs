/*
 * Drives the one-on-one match screen in Unity. It shows one CanvasGroup container at a time,
 * builds clickable club rows for the buddy list and for search results, and turns the server's
 * one-on-one state into the screen and match status to show. Outside code feeds state in through
 * SetViewStatus. That refreshes prices and cup data, then routes to matchmaking, a running match
 * or the last played match. Those branches dispatch GetMatchSignal and TickControl, and the
 * fetched match comes back through SetMatch. Every container change goes through ViewControl,
 * which shares _isCupMatch, _optionsVo and _oneOnOne with the other methods. Switches to the
 * options, cup info or running cup containers read _oneOnOne, so SetViewStatus must have run
 * before them.
 */
using System;
using System.Collections.Generic;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.View
{
	public class OneOnOneView : ScreenView
	{
		/// <summary>
		/// Container shown by the last ViewControl call. The next switch reads it to set
		/// _isCupMatch and to turn a Matchmaking target into RunningCup. It holds the enum's
		/// default value until the first switch.
		/// </summary>
		private ContainerType _actContainerType;

		[SerializeField]
		private ButtonClick _btnBackOptions;

		[SerializeField]
		private ButtonClick _btnBackRunningCup;

		[SerializeField]
		private ButtonClick _btnChallengeAgain;

		[SerializeField]
		private ButtonClick _btnChooseMatchCup;

		[SerializeField]
		private ButtonClick _btnChooseMatchSingle;

		[SerializeField]
		private Button _btnClear;

		[SerializeField]
		private ButtonClick _btnCupInfoBack;

		[SerializeField]
		private ButtonClick _btnCupInfoNext;

		[SerializeField]
		private ButtonClick _btnCupSelectionBack;

		[SerializeField]
		private Button _btnCupSelectionChoose;

		[SerializeField]
		private ButtonClick _btnDirectBack;

		[SerializeField]
		private ButtonClick _btnDirectOptionsBack;

		[SerializeField]
		private ButtonClick _btnMatchmakingAutomatic;

		[SerializeField]
		private ButtonClick _btnMatchmakingBack;

		[SerializeField]
		private ButtonClick _btnMatchmakingDirect;

		[SerializeField]
		private Button _btnSearch;

		[SerializeField]
		private ButtonClick _btnSingleMatchInfoBack;

		[SerializeField]
		private ButtonClick _btnSingleMatchInfoNext;

		/// <summary>
		/// Buddy rows keyed by the numeric club id as a string. They are kept so ClearRows and
		/// OnDestroy can remove their click listeners and destroy them.
		/// </summary>
		private readonly Dictionary<string, OneOnOneSearchItem> _buddylistItems = new Dictionary<string, OneOnOneSearchItem>();
		/// <summary>
		/// Slide index reported by the cup slide show. OnCupChoosen maps it to a round count; it
		/// starts at 0, which means 3 rounds.
		/// </summary>
		private int _choosenIndex;

		[SerializeField]
		private ClubAvatar _clubAvatarHome;

		[SerializeField]
		private CanvasGroup _contChooseMatch;

		[SerializeField]
		private CanvasGroup _contCupsSelection;

		[SerializeField]
		private CanvasGroup _contDirect;

		[SerializeField]
		private CanvasGroup _contFriendlist;

		[SerializeField]
		private CanvasGroup _contInfoCups;

		[SerializeField]
		private CanvasGroup _contInfoSingleMatch;

		[SerializeField]
		private CanvasGroup _contMatchmaking;

		[SerializeField]
		private CanvasGroup _contOneOnOneMatch;

		[SerializeField]
		private CanvasGroup _contOptions;

		[SerializeField]
		private CanvasGroup _contOptionsDirect;

		[SerializeField]
		private CanvasGroup _contRunningCups;

		[SerializeField]
		private CanvasGroup _contSearchResult;

		/// <summary>
		/// Set when a cup is chosen. The next SetViewStatus that finds a played match then opens
		/// the running cup instead of the last match, and clears the flag.
		/// </summary>
		private bool _cupSelectionDispatched;

		[SerializeField]
		private InputField _inputSearchTerm;

		/// <summary>
		/// Whether the current flow is a cup. ViewControl sets it from the container being left,
		/// and the Is…CupMatch helpers overwrite it as a side effect. OnStartMatchClicked reads it
		/// to pick the chain id, and the options panels read it to show cup parameters.
		/// </summary>
		private bool _isCupMatch;

		[SerializeField]
		private OneOnOneMatch _matchContainer;

		/// <summary>
		/// Status chosen before GetMatchSignal is dispatched and applied by SetMatch once the match
		/// arrives. DecideByTime defers the choice to a kickoff-time comparison.
		/// </summary>
		private MatchStatusType _matchStatusType;

		private UnitedOneOnOneEntity _oneOnOne;

		[SerializeField]
		private OneOnOneRunningCup _oneOnOneRunningCup;

		[SerializeField]
		private OneOnOneOptions _options;

		[SerializeField]
		private OneOnOneOptions _optionsDirect;

		/// <summary>
		/// Options object shared by both option panels and the match container. It is replaced by
		/// OnOptionChanged, OnStartMatchClicked and SetViewStatus, and changed in place by
		/// ViewControl(Options) and SetDirectOptions.
		/// </summary>
		private OneOneOneOptionsVO _optionsVo;

		private GameObject _prefabOneOnOneSearchItem;

		/// <summary>
		/// Search rows keyed by the result's ClubId string as received, unlike the buddy rows,
		/// which use the numeric id.
		/// </summary>
		private readonly Dictionary<string, OneOnOneSearchItem> _searchResultsItems = new Dictionary<string, OneOnOneSearchItem>();

		[SerializeField]
		private ScrollRect _resultsList;

		[SerializeField]
		private ScrollRect _scrollRectBuddylist;

		[SerializeField]
		private SlideShow _slideShowCupSlection;

		[SerializeField]
		private Text _txtMatchPoints;

		[SerializeField]
		private Text _txtNoFriend;

		[SerializeField]
		private Text _txtNoResults;

		[SerializeField]
		private Text _txtSearchResultHeader;

		/// <summary>
		/// Created lazily in UpdateGeneralFields. It records which options container a withdraw
		/// should lead back to.
		/// </summary>
		private OneOnOneViewWithdrawControlVo _withdrawControl;
		public Signal<int, string> CheckClubAvailableSignal = new Signal<int, string>();
		/// <summary>
		/// The int is the cup chain id, or 0 when the match is not a cup match.
		/// </summary>
		public Signal<OneOneOneOptionsVO, PaymentType, int> DoMatchmaking = new Signal<OneOneOneOptionsVO, PaymentType, int>();
		public Signal GetBuddylistSignal = new Signal();
		public Signal<string> GetLivetickerResultSignal = new Signal<string>();
		public Signal<string> GetMatchSignal = new Signal<string>();
		public Signal<string> OnButtonClickedSignal = new Signal<string>();
		public Signal<string, MatchEntity> OnCupButtonClickedSignal = new Signal<string, MatchEntity>();
		public Signal<int> OnCupChoosenSignal = new Signal<int>();
		public Signal<string> OnSearchTriggered = new Signal<string>();
		/// <summary>
		/// Dispatched with 1 for matchmaking, 20 for a pending challenge and 60 for running or
		/// played matches.
		/// </summary>
		public Signal<int> TickControl = new Signal<int>();

		public OneOnOneView()
		{
		}

		/// <summary>
		/// Injected controller used to instantiate row prefabs in the application context.
		/// </summary>
		[Inject]
		public ViewController ViewController
		{
			get;
			set;
		}

		/// <summary>
		/// Wires every button and panel signal to ViewControl or a local handler. It creates the
		/// options object only if SetViewStatus has not already supplied one, and loads the row
		/// prefab once from Resources. The clear button starts disabled because the search field
		/// starts empty.
		/// </summary>
		protected override void Start()
		{
			base.Start();
			_btnChooseMatchSingle.SwitchContainer.AddListener(ViewControl);
			_btnChooseMatchCup.SwitchContainer.AddListener(ViewControl);
			_btnSingleMatchInfoBack.SwitchContainer.AddListener(ViewControl);
			_btnSingleMatchInfoNext.SwitchContainer.AddListener(ViewControl);
			_btnCupInfoNext.SwitchContainer.AddListener(ViewControl);
			_btnCupInfoBack.SwitchContainer.AddListener(ViewControl);
			_btnCupSelectionBack.SwitchContainer.AddListener(ViewControl);
			_btnMatchmakingBack.SwitchContainer.AddListener(ViewControl);
			_btnMatchmakingAutomatic.SwitchContainer.AddListener(ViewControl);
			_btnMatchmakingDirect.SwitchContainer.AddListener(ViewControl);
			_btnDirectBack.SwitchContainer.AddListener(ViewControl);
			_btnDirectOptionsBack.SwitchContainer.AddListener(ViewControl);
			_btnChallengeAgain.SwitchContainer.AddListener(ViewControl);
			_btnBackOptions.SwitchContainer.AddListener(ViewControl);
			_btnBackRunningCup.SwitchContainer.AddListener(ViewControl);
			_options.OnButtonClicked.AddListener(OnStartMatchClicked);
			_optionsDirect.OnButtonClicked.AddListener(OnStartMatchClicked);
			_options.OnOptionsSet.AddListener(OnOptionChanged);
			_optionsDirect.OnOptionsSet.AddListener(OnOptionChanged);
			_matchContainer.OnButtonClicked.AddListener(OnButtonClicked);
			_oneOnOneRunningCup.OnButtonClickedSignal.AddListener(OnCupButtonClicked);
			_oneOnOneRunningCup.SwitchToContainerSignal.AddListener(ViewControl);
			_btnCupSelectionChoose.onClick.AddListener(OnCupChoosen);
			_slideShowCupSlection.OnSlideIndexChanged.AddListener(OnSlideShowIndexChanged);
			if (_optionsVo == null)
			{
				_optionsVo = new OneOneOneOptionsVO();
			}
			_options.InitData(_optionsVo);
			if (!_prefabOneOnOneSearchItem)
			{
				_prefabOneOnOneSearchItem = Resources.Load<GameObject>("Prefabs/OneOnOneSearchItem");
			}
			_inputSearchTerm.onValueChanged.AddListener(OnInputChanged);
			_btnClear.interactable = false;
			_btnClear.onClick.AddListener(OnClearClicked);
			_btnSearch.onClick.AddListener(OnSearchClicked);
		}

		/// <summary>
		/// Detaches every listener attached in Start so the panels and buttons stop calling into a
		/// destroyed view.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			_btnChooseMatchSingle.SwitchContainer.RemoveListener(ViewControl);
			_btnChooseMatchCup.SwitchContainer.RemoveListener(ViewControl);
			_btnSingleMatchInfoBack.SwitchContainer.RemoveListener(ViewControl);
			_btnSingleMatchInfoNext.SwitchContainer.RemoveListener(ViewControl);
			_btnCupInfoNext.SwitchContainer.RemoveListener(ViewControl);
			_btnCupInfoBack.SwitchContainer.RemoveListener(ViewControl);
			_btnCupSelectionBack.SwitchContainer.RemoveListener(ViewControl);
			_btnMatchmakingBack.SwitchContainer.RemoveListener(ViewControl);
			_btnMatchmakingAutomatic.SwitchContainer.RemoveListener(ViewControl);
			_btnMatchmakingDirect.SwitchContainer.RemoveListener(ViewControl);
			_btnDirectBack.SwitchContainer.RemoveListener(ViewControl);
			_btnDirectOptionsBack.SwitchContainer.RemoveListener(ViewControl);
			_btnChallengeAgain.SwitchContainer.RemoveListener(ViewControl);
			_btnBackOptions.SwitchContainer.RemoveListener(ViewControl);
			_options.OnButtonClicked.RemoveListener(OnStartMatchClicked);
			_optionsDirect.OnButtonClicked.RemoveListener(OnStartMatchClicked);
			_options.OnOptionsSet.RemoveListener(OnOptionChanged);
			_optionsDirect.OnOptionsSet.RemoveListener(OnOptionChanged);
			_matchContainer.OnButtonClicked.RemoveListener(OnButtonClicked);
			_oneOnOneRunningCup.OnButtonClickedSignal.RemoveListener(OnCupButtonClicked);
			_btnBackRunningCup.SwitchContainer.RemoveListener(ViewControl);
			_oneOnOneRunningCup.SwitchToContainerSignal.RemoveListener(ViewControl);
			_btnCupSelectionChoose.onClick.RemoveListener(OnCupChoosen);
			_slideShowCupSlection.OnSlideIndexChanged.RemoveListener(OnSlideShowIndexChanged);
			// Buddy rows were subscribed individually in SetBuddylist, so each one is unsubscribed
			// here.
			foreach (KeyValuePair<string, OneOnOneSearchItem> pair in _buddylistItems)
			{
				pair.Value.OnClicked.RemoveListener(OnRowClicked);
			}
			_inputSearchTerm.onValueChanged.RemoveListener(OnInputChanged);
			_btnClear.onClick.RemoveListener(OnClearClicked);
			_btnSearch.onClick.RemoveListener(OnSearchClicked);
		}

		/// <summary>
		/// Requires more than three characters: "abcd" enables the search and "abc" does not. The
		/// null check guards the Length access.
		/// </summary>
		private bool IsUserInputValid()
		{
			return !string.IsNullOrEmpty(_inputSearchTerm.text) && _inputSearchTerm.text.Length > 3;
		}

		/// <summary>
		/// Acts only after a search was submitted, which hid the search button. It restores the
		/// button and hides the "no results" text so the next edit starts a fresh search.
		/// </summary>
		private void PrepareForNewSearch()
		{
			if (_btnSearch.gameObject.activeSelf)
			{
				return;
			}
			_txtNoResults.enabled = false;
			_btnSearch.gameObject.SetActive(true);
			_btnSearch.interactable = IsUserInputValid();
		}

		/// <summary>
		/// Returns to the friend list and hides the search result container and header, then
		/// re-arms the search button.
		/// </summary>
		private void OnClearClicked()
		{
			_inputSearchTerm.text = string.Empty;
			_btnClear.interactable = false;
			_contSearchResult.alpha = 0f;
			_contSearchResult.blocksRaycasts = false;
			_contSearchResult.interactable = false;
			_contFriendlist.alpha = 1f;
			_contFriendlist.blocksRaycasts = true;
			_contFriendlist.interactable = true;
			_txtSearchResultHeader.enabled = false;
			PrepareForNewSearch();
		}

		/// <summary>
		/// Any edit discards the current results. Non-empty text shows the result container over
		/// the friend list, and empty text brings the friend list back.
		/// </summary>
		private void OnInputChanged(string input)
		{
			PrepareForNewSearch();
			// Set again here because PrepareForNewSearch returns early, without updating
			// interactability, when the button is already visible.
			_btnSearch.interactable = IsUserInputValid();
			if (!string.IsNullOrEmpty(_inputSearchTerm.text))
			{
				_contSearchResult.alpha = 1f;
				_contSearchResult.blocksRaycasts = true;
				_contSearchResult.interactable = true;
				_contFriendlist.alpha = 0f;
				_contFriendlist.blocksRaycasts = false;
				_contFriendlist.interactable = false;
				_txtSearchResultHeader.enabled = false;
			}
			else
			{
				_contSearchResult.alpha = 0f;
				_contSearchResult.blocksRaycasts = false;
				_contSearchResult.interactable = false;
				_contFriendlist.alpha = 1f;
				_contFriendlist.blocksRaycasts = true;
				_contFriendlist.interactable = true;
				_txtSearchResultHeader.enabled = false;
			}
			ClearSearchResults();
			_btnClear.interactable = !string.IsNullOrEmpty(_inputSearchTerm.text);
		}

		/// <summary>
		/// Locks the input and clear button until ShowSearchResults unlocks them. Hiding the search
		/// button means the next edit goes through PrepareForNewSearch.
		/// </summary>
		private void OnSearchClicked()
		{
			_btnSearch.gameObject.SetActive(false);
			_txtSearchResultHeader.enabled = true;
			_btnClear.interactable = false;
			_inputSearchTerm.interactable = false;
			OnSearchTriggered.Dispatch(_inputSearchTerm.text);
		}

		/// <summary>
		/// Destroys all buddy rows and drops their listeners before a rebuild.
		/// </summary>
		private void ClearRows()
		{
			foreach (OneOnOneSearchItem item in _buddylistItems.Values)
			{
				item.OnClicked.RemoveListener(OnRowClicked);
				Destroy(item.gameObject);
			}
			_buddylistItems.Clear();
		}

		/// <summary>
		/// Same as ClearRows but for search rows. It runs on every input change and before new
		/// results are shown.
		/// </summary>
		private void ClearSearchResults()
		{
			foreach (OneOnOneSearchItem item in _searchResultsItems.Values)
			{
				item.OnClicked.RemoveListener(OnRowClicked);
				Destroy(item.gameObject);
			}
			_searchResultsItems.Clear();
		}

		/// <summary>
		/// Rebuilds the buddy list with one row per club of each buddy: n = 0 is the main club and
		/// n ≥ 1 is FurtherClubs[n - 1]. A null aggregate shows the no-friends text and leaves the
		/// list empty.
		/// </summary>
		public void SetBuddylist(BuddylistAggregate aggregate)
		{
			ClearRows();
			float height = 0f;
			float gap = 0f;
			if (aggregate != null)
			{
				_txtNoFriend.enabled = false;
				int iter = 0;
				foreach (BuddylistEntity buddy in aggregate)
				{
					for (int n = 0; n < buddy.NrClubs; n++)
					{
						GameObject obj = ViewController.AddToContext(_prefabOneOnOneSearchItem);
						obj.transform.SetParent(_scrollRectBuddylist.content, false);
						obj.name += iter;
						OneOnOneSearchItem item = obj.GetComponent<OneOnOneSearchItem>();
						// Rows are spaced by their height plus 20, with an extra 20 after each
						// buddy. With a row height of 60 and a first buddy with 2 clubs, rows sit
						// at 0 and -80, then gap becomes 20. The next buddy's first row (iter 2)
						// goes to -2*80-20 = -180.
						item.RectTransform.anchoredPosition = new Vector2(item.RectTransform.anchoredPosition.x, -iter * (item.RectTransform.rect.height + 20) - gap);
						item.OnClicked.AddListener(OnRowClicked);
						// Overwritten on each row with the bottom edge of the newest row. In the
						// example above the last row at -180 with height 60 gives 240.
						height = -item.RectTransform.anchoredPosition.y + item.RectTransform.rect.height;
						if (n == 0)
						{
							item.SetData(buddy.MainClubId, buddy.MainClubDb, buddy.MainClubName, buddy.Alias, buddy.MainClubStrength11.ToString());
							item.SetClubAvatar(buddy.Avatar, buddy.GetStandardAvatar());
							// Dictionary.Add throws if a main club id already has a row. Further
							// clubs, by contrast, are checked first.
							_buddylistItems.Add(buddy.MainClubId.ToString(), item);
						}
						else
						{
							Dictionary<int, BuddylistTopmanagerClubEntity> furtherClubs = buddy.FurtherClubs;
							// FurtherClubs is a dictionary indexed by key n - 1, so keys 0 to
							// NrClubs - 2 must exist; a missing key throws KeyNotFoundException.
							item.SetData(furtherClubs[n - 1].ClubId, furtherClubs[n - 1].ClubDb, furtherClubs[n - 1].ClubName, buddy.Alias, furtherClubs[n - 1].Strength11.ToString());
							item.SetClubAvatar(furtherClubs[n - 1].Avatar, furtherClubs[n - 1].GetStandardAvatar());
							// A further club whose id already has a row is still placed on screen
							// but is not added to the dictionary.
							if (!_buddylistItems.ContainsKey(furtherClubs[n - 1].ClubId.ToString()))
							{
								_buddylistItems.Add(furtherClubs[n - 1].ClubId.ToString(), item);
							}
						}
						iter++;
					}
					gap += 20f;
				}
				RectTransform content = _scrollRectBuddylist.content;
				// Content height is the last row's bottom plus 20, for example 240 + 20 = 260, so
				// the scroll view can reach the final row.
				content.sizeDelta = new Vector2(0, height + 20);
			}
			else
			{
				_txtNoFriend.enabled = true;
			}
		}

		/// <summary>
		/// Unlocks the input and clear button that OnSearchClicked locked, then rebuilds the result
		/// rows. searchResults is dereferenced directly, so it must not be null.
		/// </summary>
		public void ShowSearchResults(SearchAggregate searchResults)
		{
			_btnClear.interactable = true;
			_inputSearchTerm.interactable = true;
			int iter = 0;
			float height = 0f;
			float gap = 0f;
			ClearSearchResults();
			if (searchResults.NumResults <= 0)
			{
				_txtNoResults.enabled = true;
			}
			else
			{
				_txtNoResults.enabled = false;
				foreach (SearchResultEntity sre in searchResults)
				{
					GameObject obj = ViewController.AddToContext(_prefabOneOnOneSearchItem);
					obj.transform.SetParent(_resultsList.content, false);
					obj.name += iter;
					OneOnOneSearchItem item = obj.GetComponent<OneOnOneSearchItem>();
					// Same spacing as the buddy list, but gap stays 0, so rows are simply height +
					// 20 apart.
					item.RectTransform.anchoredPosition = new Vector2(item.RectTransform.anchoredPosition.x, -iter * (item.RectTransform.rect.height + 20) - gap);
					item.OnClicked.AddListener(OnRowClicked);
					// Unlike the buddy list, the height is summed per row, including the 20-unit
					// spacing.
					height += item.RectTransform.rect.height + 20;
					// The row gets the numeric id extracted from the combined ClubId, while the
					// dictionary keeps the full string.
					item.SetData((int) Entity.ExtractRowId(sre.ClubId), sre.ClubDb, sre.ClubName, sre.AccountAlias, sre.Strength11.ToString());
					_searchResultsItems.Add(sre.ClubId, item);
					iter++;
				}
				RectTransform content = _resultsList.content;
				// For example, three rows of height 60 give 3 * 80 = 240.
				content.sizeDelta = new Vector2(0, height);
			}
		}

		/// <summary>
		/// "matchreport" is passed outward with its match, "newCup" opens cup selection locally,
		/// and any other type is ignored.
		/// </summary>
		private void OnCupButtonClicked(string type, MatchEntity match)
		{
			if (type == "matchreport")
			{
				OnCupButtonClickedSignal.Dispatch(type, match);
			}
			else if (type == "newCup")
			{
				ViewControl(ContainerType.CupSelection);
			}
		}

		private void OnButtonClicked(string type)
		{
			OnButtonClickedSignal.Dispatch(type);
		}

		/// <summary>
		/// Stores the chosen options and dispatches matchmaking with the cup chain id only when
		/// _isCupMatch is set. "stars" and "ticket" pick the payment type; any other type
		/// dispatches nothing.
		/// </summary>
		private void OnStartMatchClicked(OneOneOneOptionsVO optionsVo, string type)
		{
			_optionsVo = optionsVo;
			int chainId = 0;
			if (_isCupMatch)
			{
				chainId = _oneOnOne.UnitedOneOnOneChainId;
			}
			if (type == "stars")
			{
				DoMatchmaking.Dispatch(_optionsVo, PaymentType.Stars, chainId);
			}
			if (type == "ticket")
			{
				DoMatchmaking.Dispatch(_optionsVo, PaymentType.Tickets, chainId);
			}
		}

		private void OnOptionChanged(OneOneOneOptionsVO optionVo)
		{
			_optionsVo = optionVo;
		}

		private void OnSlideShowIndexChanged(int actIndex, int prevIndex)
		{
			_choosenIndex = actIndex;
		}

		/// <summary>
		/// Maps slide index 0–3 to 3, 6, 9 or 12 rounds. Any other index keeps the default of 3.
		/// </summary>
		private void OnCupChoosen()
		{
			int rounds = 3;
			if (_choosenIndex == 0)
			{
				rounds = 3;
			}
			if (_choosenIndex == 1)
			{
				rounds = 6;
			}
			if (_choosenIndex == 2)
			{
				rounds = 9;
			}
			if (_choosenIndex == 3)
			{
				rounds = 12;
			}
			// This flag makes the next played-match status update go to the running cup instead of
			// the last match. SetViewStatus clears it once it has redirected.
			_cupSelectionDispatched = true;
			OnCupChoosenSignal.Dispatch(rounds);
		}

		/// <summary>
		/// Either list's row click asks outside code whether that club can be challenged. The
		/// answer comes back through SetDirectOptions.
		/// </summary>
		private void OnRowClicked(int clubId, string clubDb)
		{
			CheckClubAvailableSignal.Dispatch(clubId, clubDb);
		}

		/// <summary>
		/// Passes avatar data to the home club avatar as named view parameters tagged with this
		/// view's type.
		/// </summary>
		public void SetClubAvatar(string avatar, StandardAvatarVo avatarVo, string clubId)
		{
			_clubAvatarHome.Show(new ViewParams(GetType())
			{
				{"Avatar", avatar},
				{"AvatarVo", avatarVo},
				{"ClubId", clubId}
			});
		}

		public void SetResult(MatchEntity match, MatchResultVo vo)
		{
			_matchContainer.SetResult(match, vo);
		}

		/// <summary>
		/// Applies the status chosen before the match was requested. Only DecideByTime looks at the
		/// clock: kickoff plus GameTime's UTC offset minus actTime. Thirty seconds left gives
		/// PreMatch; zero or less gives MatchRunning and requests the liveticker result.
		/// </summary>
		public void SetMatch(MatchEntity match, DateTime actTime)
		{
			if (_matchStatusType != MatchStatusType.DecideByTime)
			{
				ChangeMatchStatus(_matchStatusType, match);
			}
			else
			{
				DateTime kickTime = match.KickoffStamp.AddSeconds(GameTime.GetUtcOffset());
				TimeSpan diff = kickTime.Subtract(actTime);
				// The cast truncates, so 0.9 s left becomes 0 and already counts as running.
				int secondsLeft = (int) diff.TotalSeconds;
				if (secondsLeft > 0)
				{
					ChangeMatchStatus(MatchStatusType.PreMatch, match);
				}
				else
				{
					ChangeMatchStatus(MatchStatusType.MatchRunning, match);
					GetLivetickerResultSignal.Dispatch(match.Id);
				}
			}
		}

		/// <summary>
		/// Turns the shared options into an invite for the chosen club and re-initialises the
		/// direct panel. _optionsVo must already exist, which Start or SetViewStatus ensures.
		/// </summary>
		public void SetDirectOptions(int clubId, string clubDb, bool isAvailable)
		{
			_optionsVo.OneOnOneType = "invite";
			_optionsVo.ClubId = clubId;
			_optionsVo.ClubDb = clubDb;
			_optionsVo.IsClubAvailable = isAvailable;
			_optionsDirect.InitData(_optionsVo);
		}

		public void SetClubResources(ClubResourcesEntity clubResources)
		{
			_txtMatchPoints.text = clubResources.Matchpoints.ToString();
			_options.SetRessources(clubResources);
			_optionsDirect.SetRessources(clubResources);
		}

		/// <summary>
		/// Hides all ten main containers. Alpha 0 alone would leave them catching clicks, so
		/// raycasts and interaction are turned off too. The friend list and search result groups
		/// are not touched.
		/// </summary>
		private void DisableAllCanvasGroups()
		{
			_contChooseMatch.alpha = 0f;
			_contChooseMatch.blocksRaycasts = false;
			_contChooseMatch.interactable = false;
			_contInfoSingleMatch.alpha = 0f;
			_contInfoSingleMatch.blocksRaycasts = false;
			_contInfoSingleMatch.interactable = false;
			_contMatchmaking.alpha = 0f;
			_contMatchmaking.blocksRaycasts = false;
			_contMatchmaking.interactable = false;
			_contOptions.alpha = 0f;
			_contOptions.blocksRaycasts = false;
			_contOptions.interactable = false;
			_contOneOnOneMatch.alpha = 0f;
			_contOneOnOneMatch.blocksRaycasts = false;
			_contOneOnOneMatch.interactable = false;
			_contDirect.alpha = 0f;
			_contDirect.blocksRaycasts = false;
			_contDirect.interactable = false;
			_contOptionsDirect.alpha = 0f;
			_contOptionsDirect.blocksRaycasts = false;
			_contOptionsDirect.interactable = false;
			_contInfoCups.alpha = 0f;
			_contInfoCups.blocksRaycasts = false;
			_contInfoCups.interactable = false;
			_contCupsSelection.alpha = 0f;
			_contCupsSelection.blocksRaycasts = false;
			_contCupsSelection.interactable = false;
			_contRunningCups.alpha = 0f;
			_contRunningCups.blocksRaycasts = false;
			_contRunningCups.interactable = false;
		}

		/// <summary>
		/// Shows exactly one container and relies on DisableAllCanvasGroups having run first. A
		/// type without a case leaves everything hidden.
		/// </summary>
		private void SwitchToContainer(ContainerType type)
		{
			switch (type)
			{
				case ContainerType.ChooseMatch:
					_contChooseMatch.alpha = 1f;
					_contChooseMatch.blocksRaycasts = true;
					_contChooseMatch.interactable = true;
					break;
				case ContainerType.InfoSingleMatch:
					_contInfoSingleMatch.alpha = 1f;
					_contInfoSingleMatch.blocksRaycasts = true;
					_contInfoSingleMatch.interactable = true;
					break;
				case ContainerType.InfoCups:
					_contInfoCups.alpha = 1f;
					_contInfoCups.blocksRaycasts = true;
					_contInfoCups.interactable = true;
					break;
				case ContainerType.CupSelection:
					_contCupsSelection.alpha = 1f;
					_contCupsSelection.blocksRaycasts = true;
					_contCupsSelection.interactable = true;
					break;
				case ContainerType.RunningCup:
					_contRunningCups.alpha = 1f;
					_contRunningCups.blocksRaycasts = true;
					_contRunningCups.interactable = true;
					break;
				case ContainerType.Matchmaking:
					_contMatchmaking.alpha = 1f;
					_contMatchmaking.blocksRaycasts = true;
					_contMatchmaking.interactable = true;
					break;
				case ContainerType.Direct:
					_contDirect.alpha = 1f;
					_contDirect.blocksRaycasts = true;
					_contDirect.interactable = true;
					break;
				case ContainerType.OptionsDirect:
					_contOptionsDirect.alpha = 1f;
					_contOptionsDirect.blocksRaycasts = true;
					_contOptionsDirect.interactable = true;
					break;
				case ContainerType.Options:
					_contOptions.alpha = 1f;
					_contOptions.blocksRaycasts = true;
					_contOptions.interactable = true;
					break;
				case ContainerType.Match:
					_contOneOnOneMatch.alpha = 1f;
					_contOneOnOneMatch.blocksRaycasts = true;
					_contOneOnOneMatch.interactable = true;
					break;
			}
		}

		/// <summary>
		/// Resets the withdraw state and points it at automatic matchmaking, so a later withdraw
		/// returns to the Options container.
		/// </summary>
		private void SetViewToMatchmaking()
		{
			TickControl.Dispatch(1);
			_withdrawControl.Reset();
			_withdrawControl.SetWithdrawRedirect(WithdrawFrom.AutomaticMatchmaking);
			ViewControl(ContainerType.Match);
			ChangeMatchStatus(MatchStatusType.Matchmaking);
		}

		/// <summary>
		/// Picks the cup or normal running match id; IsRunningMatchACupMatch also updates
		/// _isCupMatch. A pending challenge waits for the opponent and is polled with 20; otherwise
		/// the status is decided by kickoff time and polled with 60.
		/// </summary>
		private void SetViewToRunningMatch()
		{
			_withdrawControl.Reset();
			string id = IsRunningMatchACupMatch() ? Entity.CombineId("match", (uint) _oneOnOne.RunningCupMatchId) : Entity.CombineId("match", (uint) _oneOnOne.RunningMatchId);
			// With no running match id of either kind, PreMatch is shown before the match
			// container opens.
			if (_oneOnOne.RunningMatchId <= 0 && _oneOnOne.RunningCupMatchId <= 0)
			{
				ChangeMatchStatus(MatchStatusType.PreMatch);
			}
			ViewControl(ContainerType.Match);
			if (_oneOnOne.Status == OneOnOneStatus.Pending || _oneOnOne.CupStatus == OneOnOneStatus.Pending)
			{
				_withdrawControl.SetWithdrawRedirect(WithdrawFrom.DirectChallenge);
				_matchStatusType = MatchStatusType.WaitingForOpponent;
				GetMatchSignal.Dispatch(id);
				TickControl.Dispatch(20);
			}
			else
			{
				_matchStatusType = MatchStatusType.DecideByTime;
				GetMatchSignal.Dispatch(id);
				TickControl.Dispatch(60);
			}
		}

		/// <summary>
		/// Shows the most recent played match. When both ids are positive, the normal match wins
		/// ties on GMT time. If neither id is positive, the dispatched id stays empty.
		/// </summary>
		private void SetViewToLastMatch()
		{
			ViewControl(ContainerType.Match);
			string matchId = string.Empty;
			if (_oneOnOne.LastMatchId > 0 && _oneOnOne.LastCupMatchId <= 0)
			{
				matchId = Entity.CombineId("match", (uint) _oneOnOne.LastMatchId);
			}
			if (_oneOnOne.LastMatchId <= 0 && _oneOnOne.LastCupMatchId > 0)
			{
				matchId = Entity.CombineId("match", (uint) _oneOnOne.LastCupMatchId);
			}
			if (_oneOnOne.LastMatchId > 0 && _oneOnOne.LastCupMatchId > 0)
			{
				if (_oneOnOne.LastMatchGmtTime >= _oneOnOne.LastCupMatchGmtTime)
				{
					matchId = Entity.CombineId("match", (uint) _oneOnOne.LastMatchId);
				}
				else
				{
					matchId = Entity.CombineId("match", (uint) _oneOnOne.LastCupMatchId);
				}
			}
			_matchStatusType = MatchStatusType.PostMatch;
			GetMatchSignal.Dispatch(matchId);
		}

		/// <summary>
		/// Sends the user back to the options container matching the withdrawn flow, then clears
		/// the record so it fires only once.
		/// </summary>
		private void RedirectViewDueToWithdraw()
		{
			if (_withdrawControl.WithdrawFrom == WithdrawFrom.AutomaticMatchmaking)
			{
				ViewControl(ContainerType.Options);
			}
			else if (_withdrawControl.WithdrawFrom == WithdrawFrom.DirectChallenge)
			{
				ViewControl(ContainerType.OptionsDirect);
			}
			_withdrawControl.Reset();
		}

		private void RedirectToRunningCup()
		{
			ViewControl(ContainerType.RunningCup);
		}

		/// <summary>
		/// Prices come from indices 0 and 1 of the chain price list, or 100 and 1 when there is
		/// none. The withdraw control is created here because the branches in SetViewStatus read it
		/// right after this call.
		/// </summary>
		private void UpdateGeneralFields()
		{
			if (_oneOnOne.UnitedOneOnOneChainPrices != null)
			{
				_options.SetPrices(_oneOnOne.UnitedOneOnOneChainPrices[0], _oneOnOne.UnitedOneOnOneChainPrices[1]);
				_optionsDirect.SetPrices(_oneOnOne.UnitedOneOnOneChainPrices[0], _oneOnOne.UnitedOneOnOneChainPrices[1]);
			}
			else
			{
				_options.SetPrices(100, 1);
				_optionsDirect.SetPrices(100, 1);
			}
			_oneOnOneRunningCup.UpdateData(_oneOnOne);
			if (_withdrawControl == null)
			{
				_withdrawControl = new OneOnOneViewWithdrawControlVo();
			}
		}

		/// <summary>
		/// Forwards to the match container together with the current options, so options must be
		/// set before a status change that needs them.
		/// </summary>
		public void ChangeMatchStatus(MatchStatusType type, MatchEntity match = null)
		{
			_matchContainer.SwitchStatus(type, _optionsVo, match);
		}

		/// <summary>
		/// Applies redirect rules in order before showing a container. For example, leaving Options
		/// for Matchmaking while _isCupMatch is set lands on RunningCup. If the cup has rounds ≤ 0
		/// and current ≤ 0, RunningCup then becomes CupSelection. InfoCups with 6 rounds and
		/// current 0 goes straight to RunningCup.
		/// </summary>
		public void ViewControl(ContainerType switchType)
		{
			// The container being left decides the flow: leaving RunningCup marks a cup, leaving
			// Matchmaking marks a single match.
			if (_actContainerType == ContainerType.RunningCup)
			{
				_isCupMatch = true;
			}
			if (_actContainerType == ContainerType.Matchmaking)
			{
				_isCupMatch = false;
			}
			if (switchType == ContainerType.Options)
			{
				// Resets the shared options to a fresh "create" match with no target club, undoing
				// any earlier SetDirectOptions invite.
				_optionsVo.OneOnOneType = "create";
				_optionsVo.ClubId = 0;
				_optionsVo.ClubDb = string.Empty;
				_optionsVo.IsClubAvailable = false;
				// The round shown is one past the current one, so current 0 is displayed as round
				// 1.
				_options.ToogleCupParams(_isCupMatch, _oneOnOne.OneOnOneCupCurrent + 1);
			}
			if (switchType == ContainerType.OptionsDirect)
			{
				_optionsDirect.ToogleCupParams(_isCupMatch, _oneOnOne.OneOnOneCupCurrent + 1);
			}
			if (_actContainerType == ContainerType.Direct || _actContainerType == ContainerType.Options)
			{
				if (switchType == ContainerType.Matchmaking && _isCupMatch)
				{
					switchType = ContainerType.RunningCup;
				}
			}
			if (switchType == ContainerType.InfoCups && _oneOnOne.OneOnOneCupRounds > 0 && _oneOnOne.OneOnOneCupCurrent >= 0)
			{
				switchType = ContainerType.RunningCup;
			}
			if (switchType == ContainerType.RunningCup && _oneOnOne.OneOnOneCupRounds <= 0 && _oneOnOne.OneOnOneCupCurrent <= 0)
			{
				switchType = ContainerType.CupSelection;
			}
			if (switchType == ContainerType.Direct)
			{
				// The buddy list is requested every time the direct container opens; the reply
				// arrives through SetBuddylist.
				GetBuddylistSignal.Dispatch();
			}
			DisableAllCanvasGroups();
			SwitchToContainer(switchType);
			// Stored after any redirects, so the next switch sees the container actually shown.
			_actContainerType = switchType;
		}

		/// <summary>
		/// Routes by priority: active matchmaking whose matching one-on-one id is -1, then a
		/// running match whose matchmaking id is -1, then a played last match. Each route copies
		/// the relevant cup or normal handicap, penalty and overtime into fresh options. If none
		/// applies, only prices and cup data are refreshed.
		/// </summary>
		public void SetViewStatus(UnitedOneOnOneEntity oneOnOne)
		{
			_oneOnOne = oneOnOne;
			UpdateGeneralFields();
			OneOneOneOptionsVO optionsVo = new OneOneOneOptionsVO();
			if (_oneOnOne.UnitedOneOnOneMatchmakingId > 0 || _oneOnOne.UnitedOneOnOneMatchmakingCupId > 0)
			{
				if (_oneOnOne.UnitedOneOnOneId == -1 || _oneOnOne.UnitedOneOnOneCupId == -1)
				{
					if (IsMatchmakingMatchACupMatch())
					{
						optionsVo.Handicap = _oneOnOne.HandicapCup;
						optionsVo.Penalty = _oneOnOne.PenaltyCup;
						optionsVo.Overtime = _oneOnOne.OvertimeCup;
					}
					else
					{
						optionsVo.Handicap = _oneOnOne.Handicap;
						optionsVo.Penalty = _oneOnOne.Penalty;
						optionsVo.Overtime = _oneOnOne.Overtime;
					}
					_optionsVo = optionsVo;
					SetViewToMatchmaking();
					return;
				}
			}
			if (_oneOnOne.UnitedOneOnOneId > 0 || _oneOnOne.UnitedOneOnOneCupId > 0)
			{
				if (_oneOnOne.UnitedOneOnOneMatchmakingId == -1 || _oneOnOne.UnitedOneOnOneMatchmakingCupId == -1)
				{
					if (IsRunningMatchACupMatch())
					{
						optionsVo.Handicap = _oneOnOne.HandicapCup;
						optionsVo.Penalty = _oneOnOne.PenaltyCup;
						optionsVo.Overtime = _oneOnOne.OvertimeCup;
					}
					else
					{
						optionsVo.Handicap = _oneOnOne.Handicap;
						optionsVo.Penalty = _oneOnOne.Penalty;
						optionsVo.Overtime = _oneOnOne.Overtime;
					}
					_optionsVo = optionsVo;
					SetViewToRunningMatch();
					return;
				}
			}
			if (_oneOnOne.LastMatchId > 0 && _oneOnOne.LastStatus == OneOnOneStatus.Played || _oneOnOne.LastCupMatchId > 0 && _oneOnOne.LastCupStatus == OneOnOneStatus.Played)
			{
				TickControl.Dispatch(60);
				if (IsLastMatchACupMatch())
				{
					optionsVo.Handicap = _oneOnOne.HandicapCup;
					optionsVo.Penalty = _oneOnOne.PenaltyCup;
					optionsVo.Overtime = _oneOnOne.OvertimeCup;
				}
				else
				{
					optionsVo.Handicap = _oneOnOne.Handicap;
					optionsVo.Penalty = _oneOnOne.Penalty;
					optionsVo.Overtime = _oneOnOne.Overtime;
				}
				_optionsVo = optionsVo;
				// A pending withdraw redirect wins over a pending cup selection, and both win over
				// showing the last match.
				if (_withdrawControl.WithdrawWasCalled())
				{
					RedirectViewDueToWithdraw();
				}
				else if (_cupSelectionDispatched)
				{
					_cupSelectionDispatched = false;
					RedirectToRunningCup();
				}
				else
				{
					SetViewToLastMatch();
				}
			}
		}

		/// <summary>
		/// Decides cup versus normal matchmaking and stores the result in _isCupMatch. When both
		/// are running, the cup is chosen only if StampMatchmaking is greater than
		/// StampMatchmakingCup.
		/// </summary>
		private bool IsMatchmakingMatchACupMatch()
		{
			if (_oneOnOne.HasRunningMatchmaking && _oneOnOne.HasRunningMatchmakingCup)
			{
				_isCupMatch = _oneOnOne.StampMatchmaking > _oneOnOne.StampMatchmakingCup;
			}
			else
			{
				_isCupMatch = _oneOnOne.HasRunningMatchmakingCup;
			}
			return _isCupMatch;
		}

		/// <summary>
		/// When both matches run, the cup match is chosen if the normal match's GMT time is
		/// earlier. The result is also stored in _isCupMatch.
		/// </summary>
		private bool IsRunningMatchACupMatch()
		{
			if (_oneOnOne.RunningMatchId > 0 && _oneOnOne.RunningCupMatchId > 0)
			{
				_isCupMatch = _oneOnOne.MatchGmtTime < _oneOnOne.CupMatchGmtTime;
			}
			else
			{
				_isCupMatch = _oneOnOne.RunningCupMatchId > 0;
			}
			return _isCupMatch;
		}

		/// <summary>
		/// Same rule for the last played matches. Equal times pick the normal match, matching the
		/// tie rule in SetViewToLastMatch.
		/// </summary>
		private bool IsLastMatchACupMatch()
		{
			if (_oneOnOne.LastMatchId > 0 && _oneOnOne.LastCupMatchId > 0)
			{
				_isCupMatch = _oneOnOne.LastMatchGmtTime < _oneOnOne.LastCupMatchGmtTime;
			}
			else
			{
				_isCupMatch = _oneOnOne.LastCupMatchId > 0;
			}
			return _isCupMatch;
		}
	}
}
