/*
 * Shows one club user event as a card that the player can swipe sideways to dismiss. It fills a
 * scroll area below the title and date with content chosen by the event's name. SetData stores the
 * event, slides the card in and writes the title and date. FillContent then hides every content
 * block, loads or reuses the one prefab the event needs, and sizes the scroll content to it.
 * Clicks and collects from child blocks come back through private handlers and are re-dispatched
 * on the widget's own signals; a finished slide-out is reported through OnViewed, and a hint nudge
 * tween plays until the card is dragged or dismissed.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
    /// <summary>
    /// Implements the three drag handler interfaces so the EventSystem routes pointer drags on this
    /// card here; each handler ignores the drag unless the widget's CanvasGroup exists and is
    /// interactable.
    /// </summary>
    public class UserEventWidget : ViewWidget, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Minimum horizontal pointer movement in the last drag frame that OnEndDrag treats as a
        /// swipe; e.g. a final delta.x of -20 slides the card out to the left, while -10 snaps it
        /// back to 0.
        /// </summary>
        private const int SwipeThreshold = 15;

        /// <summary>
        /// The event on display; SetData sets it, and the drag and click callbacks read its
        /// Data.Name to decide whether the event counts as dismissed.
        /// </summary>
        private ClubUserEventEntity _currentUserEvent;
        /// <summary>
        /// State of the employee-info toggle for the current event; each SetData resets it to
        /// false, and it is sent as the second OnViewed argument.
        /// </summary>
        private bool _dontShowAgain;

        /// <summary>
        /// Serialized top block used by level-up, match, league, challenge and default events; its
        /// action and toggle signals are wired once in Start rather than per event.
        /// </summary>
        [SerializeField] private UserEventEmployeeInfo _employeeInfo;
        [SerializeField] private Image _imgTitle;
        /// <summary>
        /// Hint overlay driven only through its alpha: hidden while a new card slides in, shown
        /// again when that slide ends or a drag begins.
        /// </summary>
        [SerializeField] private CanvasGroup _pnlHints;
        /// <summary>
        /// Scroll view whose content receives the per-event blocks; FillContent sets the content
        /// height and turns vertical scrolling on only when the content overflows.
        /// </summary>
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private Text _txtDate;
        /// <summary>
        /// Shared free-text block at the top of the content for offer and system events; blocks for
        /// those events are placed just beneath its preferred height.
        /// </summary>
        [SerializeField] private Text _txtSimpleText;
        [SerializeField] private Text _txtTitle;
        /// <summary>
        /// Hint tween built in Start with auto-kill off, so it can be paused on drag, restarted
        /// after a snap-back and completed on dismissal or destroy; null when no hint is running.
        /// </summary>
        private DG.Tweening.Sequence _tutSeq;
        /// <summary>
        /// This field and the content-block fields below are created from Resources prefabs on
        /// first use and reused by later SetData calls; each stays null until its event kind is
        /// first shown.
        /// </summary>
        private UserEventAvatarInfo _userEventAvatarInfo;
        private UserEventBoosterPackOffer _userEventBoosterPackOffer;
        private UserEventBoosterPackPlusOffer _userEventBoosterPackPlusOffer;
        private UserEventCardOffer _userEventCardOffer;
        private UserEventGlobalOffer _userEventGlobalOffer;

        private UserEventIncentive _userEventIncentive;
        private UserEventLeagueChampion _userEventLeagueChampion;
        private UserEventLevelUp _userEventLevelUp;
        private UserEventMatchResult _userEventMatchResult;
        private UserEventOneOnOneChallenged _userEventOneOnOneChallenged;
        private UserEventPremiumOffer _userEventPremiumOffer;
        private UserEventStarsOffer _userEventStarsOffer;
        private UserEventTopPlayer _userEventTopPlayer;

        /// <summary>
        /// Re-dispatches a child block's action click as destination and parameter, always after
        /// OnViewed has been sent.
        /// </summary>
        public Signal<string, uint> OnAction = new Signal<string, uint>();
        /// <summary>
        /// Raised with the current event when a child block reports a collect, before the card
        /// slides out.
        /// </summary>
        public Signal<ClubUserEventEntity> OnCollect = new Signal<ClubUserEventEntity>();
        /// <summary>
        /// Arguments are whether the event counts as dismissed, the DontShowAgain state, and true
        /// when sent after a slide-out or false when sent from an action click.
        /// </summary>
        public Signal<bool, bool, bool> OnViewed = new Signal<bool, bool, bool>();

        [Inject]
        public IAssetManager AssetManager { get; set; }

        [Inject]
        public GameConversion Conversion { get; set; }

        /// <summary>
        /// Read-only view of the toggle state; only OnToggleClicked sets it, and SetData clears it.
        /// </summary>
        public bool DontShowAgain
        {
            get { return _dontShowAgain; }
        }

        [Inject]
        public GameLoca Loca { get; set; }

        [Inject]
        public IPlayerPreferences PlayerPreferences { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        /// <summary>
        /// On drag start, shows the hints and pauses the hint nudge so it does not move the card
        /// while the pointer does.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (CanvasGroup == null || !CanvasGroup.interactable)
                return;

            _pnlHints.alpha = 1;

            if (_tutSeq != null)
                _tutSeq.Pause();
        }

        /// <summary>
        /// Moves the card horizontally by the pointer's movement since the last frame and keeps its
        /// vertical position; e.g. x = 0 with delta.x = -12 puts it at -12.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            if (CanvasGroup == null || !CanvasGroup.interactable)
                return;

            var x = RectTransform.anchoredPosition.x + eventData.delta.x;
            RectTransform.anchoredPosition = new Vector2(x, RectTransform.anchoredPosition.y);
        }

        /// <summary>
        /// Decides on release from the last frame's delta only, not the total distance dragged, so
        /// a slow long drag snaps back while a quick flick dismisses.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (CanvasGroup == null || !CanvasGroup.interactable)
                return;

            // Swiping a challenge off the screen reports it as not dismissed, because the
            // comparison yields false only for the name 1on1_challenged; every other event is
            // reported as dismissed.
            if (eventData.delta.x < -SwipeThreshold)
            {
                RectTransform.DOAnchorPos(new Vector2(-ViewGlobals.ScreenSize.x, RectTransform.anchoredPosition.y),
                    0.35f).OnComplete(
                        () =>
                            OnSwipeAnimationComplete(_currentUserEvent.Data.Name != "1on1_challenged"));
            }
            else if (eventData.delta.x > SwipeThreshold)
            {
                // A right swipe ends the same way as a left one, only sliding to the opposite
                // screen edge.
                RectTransform.DOAnchorPos(new Vector2(ViewGlobals.ScreenSize.x, RectTransform.anchoredPosition.y),
                    0.35f).OnComplete(
                        () =>
                            OnSwipeAnimationComplete(_currentUserEvent.Data.Name != "1on1_challenged"));
            }
            else
            {
                // Below the threshold in both directions, the card returns to x = 0 and the hint
                // nudge replays from its start, including its leading wait.
                RectTransform.DOAnchorPos(new Vector2(0, RectTransform.anchoredPosition.y), 0.35f).OnComplete(() =>
                {
                    if (_tutSeq != null)
                        _tutSeq.Restart(true);
                });
            }
        }

        /// <summary>
        /// Subscribes to the employee info block, which comes with the prefab and is therefore
        /// wired here instead of in FillContent.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            _employeeInfo.OnActionClick.AddListener(OnActionClicked);
            _employeeInfo.OnToggleClick.AddListener(OnToggleClicked);

            // The hint nudge is built only for interactable cards while the stored hint count is
            // below 3; the count itself is not changed here.
            if (CanvasGroup.interactable && PlayerPreferences.HintedUserEventDeletion < 3)
            {
                // Hints start visible so they are seen together with the nudge.
                _pnlHints.alpha = 1;

                _tutSeq = DG.Tweening.DOTween.Sequence();
                // Waits 4 seconds, then punches the card 160 units to the right and back over 1.5
                // seconds, with no vibrato and no elasticity.
                _tutSeq.Append(RectTransform.DOPunchAnchorPos(new Vector2(160, 0), 1.5f, 0, 0f).SetEase(DG.Tweening.Ease.InOutSine)).PrependInterval(4f);
                _tutSeq.SetAutoKill(false);
            }
        }

        /// <summary>
        /// Completes the hint tween so the card ends at its final state, then unsubscribes from
        /// each content block that was created, matching the listeners added when it was
        /// instantiated.
        /// </summary>
        protected override void OnDestroy()
        {
            if (_tutSeq != null)
            {
                _tutSeq.Complete();
                _tutSeq = null;
            }

            _employeeInfo.OnActionClick.RemoveListener(OnActionClicked);
            _employeeInfo.OnToggleClick.RemoveListener(OnToggleClicked);

            if (_userEventAvatarInfo != null)
                _userEventAvatarInfo.OnActionClick.RemoveListener(OnActionClicked);

            if (_userEventMatchResult != null)
            {
                _userEventMatchResult.OnAction.RemoveListener(OnActionClicked);
                _userEventMatchResult.OnCollect.RemoveListener(OnCollected);
            }

            if (_userEventLevelUp != null)
                _userEventLevelUp.OnHeightChange.RemoveListener(OnLevelUpContainerHeightChanged);

            if (_userEventLeagueChampion != null)
                _userEventLeagueChampion.OnCollect.RemoveListener(OnCollected);

            if (_userEventOneOnOneChallenged != null)
                _userEventOneOnOneChallenged.OnView.RemoveListener(OnChallengeViewed);

            if (_userEventGlobalOffer != null)
                _userEventGlobalOffer.OnAction.RemoveListener(OnActionClicked);

            if (_userEventIncentive != null)
                _userEventIncentive.OnCollect.RemoveListener(OnCollected);

            if (_userEventCardOffer != null)
                _userEventCardOffer.OnAction.RemoveListener(OnActionClicked);

            if (_userEventPremiumOffer != null)
                _userEventPremiumOffer.OnAction.RemoveListener(OnActionClicked);

            if (_userEventTopPlayer != null)
                _userEventTopPlayer.OnAction.RemoveListener(OnActionClicked);

            if (_userEventBoosterPackOffer != null)
                _userEventBoosterPackOffer.OnAction.RemoveListener(OnActionClicked);

            if (_userEventBoosterPackPlusOffer != null)
                _userEventBoosterPackPlusOffer.OnAction.RemoveListener(OnActionClicked);

            if (_userEventStarsOffer != null)
                _userEventStarsOffer.OnAction.RemoveListener(OnActionClicked);

            base.OnDestroy();
        }

        /// <summary>
        /// Entry point for showing an event; it must run after injection, because it uses
        /// AssetManager, Loca, Conversion and ViewController.
        /// </summary>
        public void SetData(ClubUserEventEntity userEvent)
        {
            _currentUserEvent = userEvent;
            _dontShowAgain = false;

            if (CanvasGroup.interactable)
            {
                _pnlHints.alpha = 0;
                // Mirrors the current x before sliding to 0, so a card that left at -ScreenSize.x
                // enters from +ScreenSize.x; e.g. x = -1080 becomes 1080 and tweens back to 0 over
                // 0.35 seconds, while a card already at 0 stays in place.
                RectTransform.anchoredPosition = new Vector2(-RectTransform.anchoredPosition.x,
                    RectTransform.anchoredPosition.y);
                RectTransform.DOAnchorPos(new Vector2(0, RectTransform.anchoredPosition.y), 0.35f).OnComplete(() =>
                {
                    _pnlHints.alpha = 1;
                });
            }

            _imgTitle.sprite = AssetManager.GetSprite(_currentUserEvent.Data.EventListIcon);
            // System events show their own Title; all other events use the localized label_ key
            // built from the event name, with the event's Loca values as parameters.
            _txtTitle.text = _currentUserEvent.Data.Category == "system"
                ? _currentUserEvent.Title
                : Loca.GetText("label_" + _currentUserEvent.Data.Name, _currentUserEvent.Loca);

            // Shifts the active time by the game's UTC offset, added as seconds, then formats it
            // as day-month and hour-minute separated by a bar.
            var date = _currentUserEvent.ActiveDateTime.AddSeconds(GameTime.GetUtcOffset());
            _txtDate.text = string.Format("{0} | {1}", Conversion.StampToDayMonth(date), Conversion.StampToHourMinutes(date));

            // Content is filled before the scroll position is reset, so the reset applies to the
            // new content size; a normalizedPosition of one puts the vertical scroll at the top.
            FillContent(_currentUserEvent);
            _scrollRect.normalizedPosition = Vector2.one;
        }

        /// <summary>
        /// Shows exactly one content layout per event name and works out the content height it
        /// needs; every branch must assign height, which is applied to the content after the
        /// switch.
        /// </summary>
        private void FillContent(ClubUserEventEntity userEvent)
        {
            // Hides all blocks first, so a block left over from an earlier event of another kind
            // does not stay visible.
            DisableContentRenderers();

            float height;

            switch (userEvent.Data.Name)
            {
                case "level_up":
                case "level_up10":
                case "level_up20":
                case "level_up30":
                case "level_up40":
                case "level_up50":
                case "level_up60":
                case "level_up70":
                case "level_up80":
                    // Level-up events put the level-up block right under the employee info, at the
                    // employee info's y minus its height.
                    _employeeInfo.gameObject.SetActive(true);
                    _employeeInfo.SetData(userEvent);

                    // Listeners are added only when a block is created, so repeated SetData calls
                    // never subscribe twice.
                    if (_userEventLevelUp == null)
                    {
                        var prefab = Resources.Load<GameObject>("Prefabs/UserEventLevelUp");
                        _userEventLevelUp =
                            Instantiate(prefab).GetComponent<UserEventLevelUp>();
                        // Each new instance is handed to ViewController.AddToContext before its
                        // first use.
                        ViewController.AddToContext(_userEventLevelUp);
                        _userEventLevelUp.OnHeightChange.AddListener(OnLevelUpContainerHeightChanged);
                    }

                    // Passing false keeps the prefab's local layout values instead of preserving
                    // its world position when it is reparented into the content.
                    _userEventLevelUp.RectTransform.SetParent(_scrollRect.content, false);
                    _userEventLevelUp.RectTransform.anchoredPosition =
                        new Vector2(0, _employeeInfo.RectTransform.anchoredPosition.y -
                            _employeeInfo.RectTransform.rect.height);
                    _userEventLevelUp.gameObject.SetActive(true);
                    // The level-up block receives the event through ViewParams under the key
                    // userEvent rather than through SetData.
                    _userEventLevelUp.Show(new ViewParams(GetType())
                    {
                        { "userEvent", userEvent }
                    });

                    // Height assumes the employee info starts at the top of the content; e.g. 200
                    // + 350 gives 550. This block can change height later, which
                    // OnLevelUpContainerHeightChanged handles.
                    height = _employeeInfo.RectTransform.rect.height + _userEventLevelUp.RectTransform.rect.height;
                    break;

                case "match_won":
                case "match_lost":
                case "match_draw":
                case "united1on1_won":
                case "united1on1_lost":
                case "united1on1_draw":
                    height = ShowMatchResultContent(userEvent);
                    break;

                // Passed != 0 is passed as the second SetData argument, as it is for match
                // results, challenges and presents.
                case "league_champion":
                    _employeeInfo.gameObject.SetActive(true);
                    _employeeInfo.SetData(userEvent);

                    if (_userEventLeagueChampion == null)
                    {
                        var prefab = Resources.Load<GameObject>("Prefabs/UserEventLeagueChampion");
                        _userEventLeagueChampion = Instantiate(prefab).GetComponent<UserEventLeagueChampion>();
                        ViewController.AddToContext(_userEventLeagueChampion);
                        _userEventLeagueChampion.OnCollect.AddListener(OnCollected);
                    }

                    _userEventLeagueChampion.RectTransform.SetParent(_scrollRect.content, false);
                    _userEventLeagueChampion.RectTransform.anchoredPosition =
                        new Vector2(0, _employeeInfo.RectTransform.anchoredPosition.y -
                            _employeeInfo.RectTransform.rect.height);
                    _userEventLeagueChampion.gameObject.SetActive(true);
                    _userEventLeagueChampion.SetData(userEvent, userEvent.Passed != 0);

                    height = _employeeInfo.RectTransform.rect.height + _userEventLeagueChampion.RectTransform.rect.height;
                    break;

                // Challenges report completion through OnView rather than OnAction, and that path
                // ends in OnChallengeViewed.
                case "1on1_challenged":
                    _employeeInfo.gameObject.SetActive(true);
                    _employeeInfo.SetData(userEvent);

                    if (_userEventOneOnOneChallenged == null)
                    {
                        var prefab = Resources.Load<GameObject>("Prefabs/UserEventOneOnOneChallenged");
                        _userEventOneOnOneChallenged =
                            Instantiate(prefab).GetComponent<UserEventOneOnOneChallenged>();
                        ViewController.AddToContext(_userEventOneOnOneChallenged);
                        _userEventOneOnOneChallenged.OnView.AddListener(OnChallengeViewed);
                    }

                    _userEventOneOnOneChallenged.RectTransform.SetParent(_scrollRect.content, false);
                    _userEventOneOnOneChallenged.RectTransform.anchoredPosition =
                        new Vector2(0, _employeeInfo.RectTransform.anchoredPosition.y -
                            _employeeInfo.RectTransform.rect.height);
                    _userEventOneOnOneChallenged.gameObject.SetActive(true);
                    _userEventOneOnOneChallenged.SetData(userEvent, userEvent.Passed != 0);

                    height = _employeeInfo.RectTransform.rect.height +
                             _userEventOneOnOneChallenged.RectTransform.rect.height;
                    break;

                // Accepted and rejected challenges show only the avatar block at the content
                // origin, with the flag inverted to Passed == 0.
                case "1on1_accepted":
                case "1on1_rejected":
                    if (_userEventAvatarInfo == null)
                    {
                        var prefab = Resources.Load<GameObject>("Prefabs/UserEventAvatarInfo");
                        _userEventAvatarInfo =
                            Instantiate(prefab).GetComponent<UserEventAvatarInfo>();
                        ViewController.AddToContext(_userEventAvatarInfo);
                        _userEventAvatarInfo.OnActionClick.AddListener(OnActionClicked);
                    }

                    _userEventAvatarInfo.RectTransform.SetParent(_scrollRect.content, false);
                    _userEventAvatarInfo.gameObject.SetActive(true);
                    _userEventAvatarInfo.SetData(userEvent, userEvent.Passed == 0);

                    height = _userEventAvatarInfo.RectTransform.rect.height;
                    break;

                // Height is the text's distance from the top plus its preferred height plus 40;
                // e.g. text at y = -20 with a preferred height of 100 gives 160.
                case "event_system":
                    _txtSimpleText.enabled = true;
                    _txtSimpleText.text = userEvent.Text;
                    height = -_txtSimpleText.rectTransform.anchoredPosition.y + _txtSimpleText.preferredHeight + 40;
                    break;

                // Localizes the text with the event's name entry inserted as a string;
                // userEvent.Loca must contain the key name.
                case "tutorial_topplayer_offer":
                case "tutorial_topplayer_offer_reminder":
                    _txtSimpleText.enabled = true;
                    _txtSimpleText.text = Loca.GetText("text_" + userEvent.Data.Name, new Dictionary<string, object>
                    {
                        { "name", Convert.ToString(userEvent.Loca["name"]) }
                    });

                    if (_userEventTopPlayer == null)
                    {
                        var prefab = Resources.Load<GameObject>("Prefabs/UserEventTopPlayer");
                        _userEventTopPlayer =
                            Instantiate(prefab).GetComponent<UserEventTopPlayer>();
                        ViewController.AddToContext(_userEventTopPlayer);
                        _userEventTopPlayer.OnAction.AddListener(OnActionClicked);
                    }

                    _userEventTopPlayer.RectTransform.SetParent(_scrollRect.content, false);
                    // Each offer block sits just under the text; e.g. text at y = -20 with a
                    // preferred height of 100 places the block at y = -120.
                    _userEventTopPlayer.RectTransform.anchoredPosition =
                        new Vector2(0, _txtSimpleText.rectTransform.anchoredPosition.y -
                            _txtSimpleText.preferredHeight);
                    _userEventTopPlayer.gameObject.SetActive(true);
                    _userEventTopPlayer.SetData(userEvent);

                    // Content height is the block's depth below the top plus its own height; e.g.
                    // y = -120 and a height of 300 give 420.
                    height = -_userEventTopPlayer.RectTransform.anchoredPosition.y +
                             _userEventTopPlayer.RectTransform.rect.height;
                    break;

                // The 5+1 offer has no text and is not repositioned, so its height uses whatever
                // anchored position the instance already has.
                case "offer_5plus1":
                    if (_userEventBoosterPackPlusOffer == null)
                    {
                        var prefab = Resources.Load<GameObject>("Prefabs/UserEventBoosterPackPlusOffer");
                        _userEventBoosterPackPlusOffer =
                            Instantiate(prefab).GetComponent<UserEventBoosterPackPlusOffer>();
                        ViewController.AddToContext(_userEventBoosterPackPlusOffer);
                        _userEventBoosterPackPlusOffer.OnAction.AddListener(OnActionClicked);
                    }

                    _userEventBoosterPackPlusOffer.RectTransform.SetParent(_scrollRect.content, false);
                    _userEventBoosterPackPlusOffer.gameObject.SetActive(true);
                    _userEventBoosterPackPlusOffer.SetData(userEvent);

                    height = -_userEventBoosterPackPlusOffer.RectTransform.anchoredPosition.y +
                             _userEventBoosterPackPlusOffer.RectTransform.rect.height;
                    break;

                case "event_offer_instant_heal":
                case "event_offer_team_spirit":
                case "event_offer_bruised":
                    _txtSimpleText.enabled = true;
                    _txtSimpleText.text = Loca.GetText("text_" + userEvent.Data.Name);

                    if (_userEventCardOffer == null)
                    {
                        var prefab = Resources.Load<GameObject>("Prefabs/UserEventCardOffer");
                        _userEventCardOffer =
                            Instantiate(prefab).GetComponent<UserEventCardOffer>();
                        ViewController.AddToContext(_userEventCardOffer);
                        _userEventCardOffer.OnAction.AddListener(OnActionClicked);
                    }

                    _userEventCardOffer.RectTransform.SetParent(_scrollRect.content, false);
                    _userEventCardOffer.RectTransform.anchoredPosition =
                        new Vector2(0, _txtSimpleText.rectTransform.anchoredPosition.y -
                            _txtSimpleText.preferredHeight);
                    _userEventCardOffer.gameObject.SetActive(true);
                    _userEventCardOffer.SetData(userEvent);

                    height = -_userEventCardOffer.RectTransform.anchoredPosition.y +
                             _userEventCardOffer.RectTransform.rect.height;
                    break;

                case "event_offer_premium_free":
                case "offer_premium_365_plus":
                    _txtSimpleText.enabled = true;
                    _txtSimpleText.text = Loca.GetText("text_" + userEvent.Data.Name);

                    if (_userEventPremiumOffer == null)
                    {
                        var prefab = Resources.Load<GameObject>("Prefabs/UserEventPremiumOffer");
                        _userEventPremiumOffer =
                            Instantiate(prefab).GetComponent<UserEventPremiumOffer>();
                        ViewController.AddToContext(_userEventPremiumOffer);
                        _userEventPremiumOffer.OnAction.AddListener(OnActionClicked);
                    }

                    _userEventPremiumOffer.RectTransform.SetParent(_scrollRect.content, false);
                    _userEventPremiumOffer.RectTransform.anchoredPosition =
                        new Vector2(0, _txtSimpleText.rectTransform.anchoredPosition.y -
                            _txtSimpleText.preferredHeight);
                    _userEventPremiumOffer.gameObject.SetActive(true);
                    _userEventPremiumOffer.SetData(userEvent);

                    height = -_userEventPremiumOffer.RectTransform.anchoredPosition.y +
                             _userEventPremiumOffer.RectTransform.rect.height;
                    break;

                case "event_offer_talentpack":
                case "event_offer_relegation_pack":
                case "event_offer_action_pack":
                    _txtSimpleText.enabled = true;
                    _txtSimpleText.text = Loca.GetText("text_" + userEvent.Data.Name);

                    if (_userEventBoosterPackOffer == null)
                    {
                        var prefab = Resources.Load<GameObject>("Prefabs/UserEventBoosterPackOffer");
                        _userEventBoosterPackOffer =
                            Instantiate(prefab).GetComponent<UserEventBoosterPackOffer>();
                        ViewController.AddToContext(_userEventBoosterPackOffer);
                        _userEventBoosterPackOffer.OnAction.AddListener(OnActionClicked);
                    }

                    _userEventBoosterPackOffer.RectTransform.SetParent(_scrollRect.content, false);
                    _userEventBoosterPackOffer.RectTransform.anchoredPosition =
                        new Vector2(0, _txtSimpleText.rectTransform.anchoredPosition.y -
                            _txtSimpleText.preferredHeight);
                    _userEventBoosterPackOffer.gameObject.SetActive(true);
                    _userEventBoosterPackOffer.SetData(userEvent);

                    height = -_userEventBoosterPackOffer.RectTransform.anchoredPosition.y +
                             _userEventBoosterPackOffer.RectTransform.rect.height;
                    break;

                case "stars_discount":
                case "event_offer_stars_s1":
                case "event_offer_stars_s2":
                case "event_offer_stars_repeating":
                case "event_offer_stars_big":
                    _txtSimpleText.enabled = true;
                    _txtSimpleText.text = Loca.GetText("text_" + userEvent.Data.Name);

                    if (_userEventStarsOffer == null)
                    {
                        var prefab = Resources.Load<GameObject>("Prefabs/UserEventStarsOffer");
                        _userEventStarsOffer =
                            Instantiate(prefab).GetComponent<UserEventStarsOffer>();
                        ViewController.AddToContext(_userEventStarsOffer);
                        _userEventStarsOffer.OnAction.AddListener(OnActionClicked);
                    }

                    _userEventStarsOffer.RectTransform.SetParent(_scrollRect.content, false);
                    _userEventStarsOffer.RectTransform.anchoredPosition =
                        new Vector2(0, _txtSimpleText.rectTransform.anchoredPosition.y -
                            _txtSimpleText.preferredHeight);
                    _userEventStarsOffer.gameObject.SetActive(true);
                    _userEventStarsOffer.SetData(userEvent);

                    height = -_userEventStarsOffer.RectTransform.anchoredPosition.y +
                             _userEventStarsOffer.RectTransform.rect.height;
                    break;

                // Builds a GlobalOfferEntity from the raw entity only to pick the text key from
                // its lowercased package name.
                case "offer_general":
                    var offer = new GlobalOfferEntity(userEvent.Entity);
                    _txtSimpleText.enabled = true;
                    _txtSimpleText.text = Loca.GetText("text_offer_general_" + offer.PackageName.ToLower());

                    if (_userEventGlobalOffer == null)
                    {
                        var prefab = Resources.Load<GameObject>("Prefabs/UserEventGlobalOffer");
                        _userEventGlobalOffer = Instantiate(prefab).GetComponent<UserEventGlobalOffer>();
                        ViewController.AddToContext(_userEventGlobalOffer);
                        _userEventGlobalOffer.OnAction.AddListener(OnActionClicked);
                    }

                    _userEventGlobalOffer.RectTransform.SetParent(_scrollRect.content, false);
                    _userEventGlobalOffer.RectTransform.anchoredPosition =
                        new Vector2(0, _txtSimpleText.rectTransform.anchoredPosition.y -
                            _txtSimpleText.preferredHeight);
                    _userEventGlobalOffer.gameObject.SetActive(true);
                    // This block is shown through mediator-built ViewParams rather than SetData,
                    // and the content height adds 40 below it.
                    _userEventGlobalOffer.Show(UserEventGlobalOfferMediator.CreateViewParams(GetType(),
                        userEvent));

                    height = -_userEventGlobalOffer.RectTransform.anchoredPosition.y +
                             _userEventGlobalOffer.RectTransform.rect.height + 40;
                    break;

                case "offer_present":
                    // Reads the first reward, so Rewards must have at least one entry that holds
                    // an entity object; any other type fails the casts.
                    var revardData = (FluorineFx.ASObject) userEvent.Rewards[0];
                    var incentive = new IncentiveEntity((FluorineFx.ASObject) revardData["entity"]);
                    _txtSimpleText.enabled = true;
                    // Turns literal backslash-n pairs in the localized text into real line breaks.
                    _txtSimpleText.text = Loca.GetText("text_offer_present_" + incentive.PackageName.ToLower()).Replace("\\n", "\n");

                    if (_userEventIncentive == null)
                    {
                        var prefab = Resources.Load<GameObject>("Prefabs/UserEventIncentive");
                        _userEventIncentive = Instantiate(prefab).GetComponent<UserEventIncentive>();
                        ViewController.AddToContext(_userEventIncentive);
                        _userEventIncentive.OnCollect.AddListener(OnCollected);
                    }

                    _userEventIncentive.RectTransform.SetParent(_scrollRect.content, false);
                    _userEventIncentive.RectTransform.anchoredPosition =
                        new Vector2(0, _txtSimpleText.rectTransform.anchoredPosition.y -
                            _txtSimpleText.preferredHeight);
                    _userEventIncentive.gameObject.SetActive(true);
                    _userEventIncentive.SetData(userEvent, userEvent.Passed != 0);

                    // As with the global offer, the present adds 40 below its block.
                    height = -_userEventIncentive.RectTransform.anchoredPosition.y +
                             _userEventIncentive.RectTransform.rect.height + 40;
                    break;

                // Any name not listed above shows only the employee info, with Passed == 0 as its
                // flag.
                default:
                    _employeeInfo.gameObject.SetActive(true);
                    _employeeInfo.SetData(userEvent, userEvent.Passed == 0);

                    height = _employeeInfo.RectTransform.rect.height;
                    break;
            }

            // Applies the height from the chosen branch; scrolling is turned on only if the
            // content is taller than the scroll view's own rect.
            _scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
            _scrollRect.vertical = _scrollRect.content.rect.height > ((RectTransform) _scrollRect.transform).rect.height;
        }

        /// <summary>
        /// Called by the level-up block when its size changes; recomputes the height as FillContent
        /// does plus 40 and re-checks whether scrolling is needed. It relies on _userEventLevelUp
        /// existing, which holds because only that block's signal is wired here.
        /// </summary>
        private void OnLevelUpContainerHeightChanged()
        {
            _scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,
                _employeeInfo.RectTransform.rect.height + _userEventLevelUp.RectTransform.rect.height + 40);
            _scrollRect.vertical = _scrollRect.content.rect.height > ((RectTransform) _scrollRect.transform).rect.height;
        }

        /// <summary>
        /// Shared by all six match-result names. It uses the same layout as level-up, with the
        /// match block below the employee info, and returns the summed height to FillContent.
        /// </summary>
        private float ShowMatchResultContent(ClubUserEventEntity userEvent)
        {
            _employeeInfo.gameObject.SetActive(true);
            _employeeInfo.SetData(userEvent);

            if (_userEventMatchResult == null)
            {
                var prefab = Resources.Load<GameObject>("Prefabs/UserEventMatchResult");
                _userEventMatchResult =
                    Instantiate(prefab).GetComponent<UserEventMatchResult>();
                ViewController.AddToContext(_userEventMatchResult);
                _userEventMatchResult.OnAction.AddListener(OnActionClicked);
                _userEventMatchResult.OnCollect.AddListener(OnCollected);
            }

            _userEventMatchResult.RectTransform.SetParent(_scrollRect.content, false);
            _userEventMatchResult.RectTransform.anchoredPosition = new Vector2(0,
                _employeeInfo.RectTransform.anchoredPosition.y -
                _employeeInfo.RectTransform.rect.height);
            _userEventMatchResult.gameObject.SetActive(true);
            _userEventMatchResult.SetData(userEvent, userEvent.Passed != 0);

            return _employeeInfo.RectTransform.rect.height + _userEventMatchResult.RectTransform.rect.height;
        }

        /// <summary>
        /// OnViewed goes out before OnAction; challenges are again reported as not dismissed, and
        /// the third argument is false because no slide-out took place.
        /// </summary>
        private void OnActionClicked(string destination, uint param)
        {
            OnViewed.Dispatch((_currentUserEvent.Data.Name != "1on1_challenged"), DontShowAgain, false);
            OnAction.Dispatch(destination, param);
        }

        /// <summary>
        /// Only records the toggle; the value takes effect the next time OnViewed is dispatched.
        /// </summary>
        private void OnToggleClicked(bool dontShow)
        {
            _dontShowAgain = dontShow;
        }

        /// <summary>
        /// Finishes any running tween on the card first, so the slide-out starts from a settled
        /// position, then slides left and reports the challenge as dismissed.
        /// </summary>
        private void OnChallengeViewed()
        {
            RectTransform.DOComplete();
            RectTransform.DOAnchorPos(new Vector2(-ViewGlobals.ScreenSize.x, RectTransform.anchoredPosition.y),
                0.35f).OnComplete(
                    () =>
                        OnSwipeAnimationComplete(true));
        }

        /// <summary>
        /// Dispatches the collect at once, then waits 0.5 seconds before sliding the card out to
        /// the left and reporting it as dismissed.
        /// </summary>
        private void OnCollected()
        {
            OnCollect.Dispatch(_currentUserEvent);
            RectTransform.DOComplete();
            RectTransform.DOAnchorPos(new Vector2(-ViewGlobals.ScreenSize.x, RectTransform.anchoredPosition.y),
                0.35f).SetDelay(0.5f).OnComplete(
                    () => OnSwipeAnimationComplete(true));
        }

        /// <summary>
        /// Common end of every slide-out: reports the view with the third argument true and stops
        /// the hint nudge for good by completing it and dropping the reference.
        /// </summary>
        private void OnSwipeAnimationComplete(bool dismiss)
        {
            OnViewed.Dispatch(dismiss, DontShowAgain, true);

            if (_tutSeq != null)
            {
                _tutSeq.Complete();
                _tutSeq = null;
            }
        }

        /// <summary>
        /// Hides every block that exists plus the shared text; blocks that were never created are
        /// skipped, while the serialized employee info is hidden without a check.
        /// </summary>
        private void DisableContentRenderers()
        {
            _employeeInfo.gameObject.SetActive(false);

            if (_userEventLeagueChampion != null)
                _userEventLeagueChampion.gameObject.SetActive(false);

            if (_userEventMatchResult != null)
                _userEventMatchResult.gameObject.SetActive(false);

            if (_userEventOneOnOneChallenged != null)
                _userEventOneOnOneChallenged.gameObject.SetActive(false);

            if (_userEventAvatarInfo != null)
                _userEventAvatarInfo.gameObject.SetActive(false);

            if (_userEventLevelUp != null)
                _userEventLevelUp.gameObject.SetActive(false);

            if (_userEventGlobalOffer != null)
                _userEventGlobalOffer.gameObject.SetActive(false);

            if (_userEventCardOffer != null)
                _userEventCardOffer.gameObject.SetActive(false);

            if (_userEventIncentive != null)
                _userEventIncentive.gameObject.SetActive(false);

            if (_userEventPremiumOffer != null)
                _userEventPremiumOffer.gameObject.SetActive(false);

            if (_userEventTopPlayer != null)
                _userEventTopPlayer.gameObject.SetActive(false);

            if (_userEventBoosterPackOffer != null)
                _userEventBoosterPackOffer.gameObject.SetActive(false);

            if (_userEventBoosterPackPlusOffer != null)
                _userEventBoosterPackPlusOffer.gameObject.SetActive(false);

            if (_userEventStarsOffer != null)
                _userEventStarsOffer.gameObject.SetActive(false);

            _txtSimpleText.enabled = false;
        }
    }
}
