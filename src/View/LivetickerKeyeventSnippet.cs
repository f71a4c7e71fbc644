/*
 * Renders one liveticker entry from an array of match events: SetData resets pooled icons, styles
 * the row from the first event, then starts ConstructTickerMessage to build the message text.
 * Info-style events (kickoffs, halftime, ends, penalty phases, Info) get a grey background, one
 * icon, a localized caption and optionally an info panel instantiated from a prefab. Other events
 * get a white background and a playtime label. The coroutine then appends every snippet of every
 * event, pausing between snippets for live events, and places key-event icons left to right after
 * the playtime label. Icons are pooled in _eventIcons and reused by index across calls rather than
 * destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using ArabicSupport;

using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;

using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class LivetickerKeyeventSnippet : ViewWidget
    {
        /// <summary>
        /// Pool of icon images reused across SetData calls; entries are only ever added, and
        /// SetData hides them all before reuse.
        /// </summary>
        [NonSerialized]
        private List<Image> _eventIcons;

        /// <summary>
        /// Matches an opening color tag whose quoted value is "#", optionally followed by another
        /// "#" or "0x", then 3 or 4 pairs of uppercase hex digits (6 or 8 digits), and also matches
        /// a bare opening or closing color tag; used to strip color markup from right-to-left
        /// snippets.
        /// </summary>
        private const string ColorTagPattern = @"<(?:/)?color(?:=""#(?:#|0x)?(?:[0-9A-F]{2}){3,4}"")?>";

        private Image _imgBg;

        [SerializeField]
        private LayoutElement _infoContainer;

        /// <summary>
        /// The NonSerialized prefab fields are filled at runtime by Awake from Resources, not from
        /// the inspector.
        /// </summary>
        [NonSerialized]
        private GameObject _prefabArenaCapacity;

        [NonSerialized]
        private GameObject _prefabHalftime;

        [NonSerialized]
        private GameObject _prefabHalftimeAction;

        [NonSerialized]
        private GameObject _prefabTacticInfo;

        [NonSerialized]
        private GameObject _prefabTeamEnduranceInfo;

        [NonSerialized]
        private GameObject _prefabTeamInfo;

        //==============================================================================
        // View Elements
        //==============================================================================
        //------------------------------------------------------------------------------
        // Misc. Elements
        //------------------------------------------------------------------------------
        [SerializeField]
        private Text _txtCaption;

        [SerializeField]
        private Text _txtMessage;

        [SerializeField]
        private Text _txtPlaytime;

        //==============================================================================
        // Signals
        //==============================================================================
        public strange.extensions.signal.impl.Signal OnHeightChange = new strange.extensions.signal.impl.Signal();

        //==============================================================================
        // Injects
        //==============================================================================
        [Inject]
        public IAssetManager AssetManager { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public LivetickerController LivetickerController { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        [Inject]
        public IPlayerPreferences PlayerPreferences { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        //==============================================================================
        // Unity Event Handling
        //==============================================================================
        protected override void Awake()
        {
            // The null and Unity-bool checks below let already assigned values stand, so each
            // resource is loaded only when its field is still empty.
            base.Awake();

            if (_eventIcons == null)
            {
                _eventIcons = new List<Image>();
            }

            if (_imgBg == null)
            {
                _imgBg = GetComponent<Image>();
            }
            
            if (!_prefabArenaCapacity)
            {
                _prefabArenaCapacity = Resources.Load<GameObject>("Prefabs/LivetickerInfoArenaCapacity");
            }

            if (!_prefabTacticInfo)
            {
                _prefabTacticInfo = Resources.Load<GameObject>("Prefabs/LivetickerInfoTactic");
            }

            if (!_prefabTeamEnduranceInfo)
            {
                _prefabTeamEnduranceInfo = Resources.Load<GameObject>("Prefabs/LivetickerInfoTeamEndurance");
            }

            if (!_prefabTeamInfo)
            {
                _prefabTeamInfo = Resources.Load<GameObject>("Prefabs/LivetickerInfoTeam");
            }

            if (!_prefabHalftime)
            {
                _prefabHalftime = Resources.Load<GameObject>("Prefabs/LivetickerInfoHalftime");
            }

            if (!_prefabHalftimeAction)
            {
                _prefabHalftimeAction = Resources.Load<GameObject>("Prefabs/LivetickerInfoHalftimeAction");
            }

        }

        protected override void OnDestroy()
        {
            // Stops a running ConstructTickerMessage so it does not wait or write to texts of a
            // destroyed view.
            StopAllCoroutines();
            base.OnDestroy();
        }

        //==============================================================================
        // Methods
        //==============================================================================
        public void SetData(MatcheventEntity[] matchEvents)
        {
            // A new call cancels any message still being revealed from the previous data before
            // the row is reset.
            StopAllCoroutines();

            // always reset
            foreach (Image icon in _eventIcons)
            {
                // Hiding all icons lets the code below re-enable only as many as this data needs.
                icon.enabled = false;
            }

            // The array must hold at least one event; only element zero decides the row style,
            // caption and info panel, and an empty array throws here.
            MatcheventEntity matchEvent = matchEvents[0];
            
            if (matchEvent.EventType == MatchEventType.Info ||
                matchEvent.EventType == MatchEventType.Kickoff1 ||
                matchEvent.EventType == MatchEventType.Halftime ||
                matchEvent.EventType == MatchEventType.Kickoff2 ||
                matchEvent.EventType == MatchEventType.Kickoff3 ||
                matchEvent.EventType == MatchEventType.Kickoff4 ||
                matchEvent.EventType == MatchEventType.EndRegular ||
                matchEvent.EventType == MatchEventType.EndRegularOvertime ||
                matchEvent.EventType == MatchEventType.OvertimeSideChange ||
                matchEvent.EventType == MatchEventType.EndOvertime ||
                matchEvent.EventType == MatchEventType.PenaltyShootingStart ||
                matchEvent.EventType == MatchEventType.PenaltyShootingEnd ||
                matchEvent.EventType == MatchEventType.End)
            {
                // Info-style rows show no playtime, so the key-event icon row in the coroutine
                // starts at the left edge plus the 20 px gap.
                _txtPlaytime.text = string.Empty;
                _imgBg.color = ViewGlobals.ColorGreyLight;

                Image icon;

                // The first pooled icon is reused for the info icon; a new one is created only
                // when the pool is empty.
                if (_eventIcons.Count > 0)
                {
                    icon = _eventIcons[0];
                    icon.enabled = true;
                }
                else
                {
                    icon = CreateAndAddEventIcon();
                }

                if (matchEvent.EventType == MatchEventType.Info || matchEvent.EventType == MatchEventType.End)
                {
                    // Info and End events show the info sprite unless their caption key contains
                    // "label_kickoff"; every other info-style type always shows the whistle.
                    if (!matchEvent.Caption.Contains("label_kickoff"))
                    {
                        icon.sprite = AssetManager.GetSprite("info");
                    }
                    else
                    {
                        icon.sprite = AssetManager.GetSprite("whistle");
                    }
                }
                else
                {
                    icon.sprite = AssetManager.GetSprite("whistle");
                }

                icon.color = ViewGlobals.ColorTextDefault;
                icon.SetNativeSize();
                icon.rectTransform.anchoredPosition = Vector2.zero;

                _txtCaption.enabled = true;
                _txtCaption.text = Loca.GetText(matchEvent.Caption);
                _txtCaption.color = ViewGlobals.ColorTextDefault;
                // Places the caption 20 px to the right of the icon's native width, measured from
                // the icon at position zero.
                _txtCaption.rectTransform.anchoredPosition = new Vector2(icon.rectTransform.anchoredPosition.x + icon.preferredWidth + 20f, 0f);

                // When neither InfoTable nor Infos is set, the info container is left exactly as
                // the previous call or Reset left it.
                if (matchEvent.InfoTable != null || matchEvent.Infos != null)
                {
                    _infoContainer.gameObject.SetActive(true);

                    // Only the first child is removed; Unity's Destroy takes effect at the end of
                    // the frame, so the old child still exists while the new one is added below.
                    if (_infoContainer.transform.childCount > 0)
                    {
                        Destroy(_infoContainer.transform.GetChild(0).gameObject);
                    }

                    GameObject infoContainerChild = null;

                    // Caption checks run from most to least specific: "halftimeaction" must be
                    // tested before "halftime", and "info" last, because captions like
                    // "tacticinfo" and "teaminfo" also contain "info". Each branch instantiates
                    // its prefab through ViewController, parents it without keeping world
                    // position, and passes the data to that panel's SetData.
                    if (matchEvent.Caption.Contains("tacticinfo"))
                    {
                        infoContainerChild = ViewController.AddToContext(_prefabTacticInfo); 
                        infoContainerChild.transform.SetParent(_infoContainer.transform, false);
                        infoContainerChild.GetComponent<LivetickerInfoTactic>().SetData(matchEvent.InfoTable);
                    }
                    else if (matchEvent.Caption.Contains("teamendurance"))
                    {
                        infoContainerChild = ViewController.AddToContext(_prefabTeamEnduranceInfo);
                        infoContainerChild.transform.SetParent(_infoContainer.transform, false);
                        infoContainerChild.GetComponent<LivetickerInfoTeamEndurance>().SetData(matchEvent.InfoTable);
                    } 
                    else if (matchEvent.Caption.Contains("teaminfo"))
                    {
                        infoContainerChild = ViewController.AddToContext(_prefabTeamInfo);
                        infoContainerChild.transform.SetParent(_infoContainer.transform, false);
                        infoContainerChild.GetComponent<LivetickerInfoTeam>().SetData(matchEvent.InfoTable);
                    }
                    else if (matchEvent.Caption.Contains("halftimeaction"))
                    {
                        infoContainerChild = ViewController.AddToContext(_prefabHalftimeAction);
                        infoContainerChild.transform.SetParent(_infoContainer.transform, false);
                        infoContainerChild.GetComponent<LivetickerInfoHalftimeAction>().SetData(matchEvent.InfoTable);
                    }
                    else if (matchEvent.Caption.Contains("halftime"))
                    {
                        infoContainerChild = ViewController.AddToContext(_prefabHalftime);
                        infoContainerChild.transform.SetParent(_infoContainer.transform, false);
                        infoContainerChild.GetComponent<LivetickerInfoHalftime>().SetData(matchEvent.InfoTable);
                    }
                    else if (matchEvent.Caption.Contains("info"))
                    {
                        // Only this fallback panel reads Infos; all other panels read InfoTable.
                        infoContainerChild = ViewController.AddToContext(_prefabArenaCapacity);
                        infoContainerChild.transform.SetParent(_infoContainer.transform, false);
                        infoContainerChild.GetComponent<LivetickerInfoArenaCapacity>().SetData(matchEvent.Infos);
                    }
                    else
                    {
                        // A caption matching no panel hides the container even though info data is
                        // present.
                        _infoContainer.gameObject.SetActive(false);
                    }
                    
                    if (infoContainerChild)
                    {
                        // The container's layout height follows the new panel's rect height so the
                        // row grows to fit it.
                        _infoContainer.preferredHeight = ((RectTransform)infoContainerChild.transform).rect.height;
                    }
                }
            }
            else
            {
                _imgBg.color = ViewGlobals.ColorWhite;
                _txtCaption.text = string.Empty;
                _txtCaption.enabled = false;

                // Tenths of the playtime after its whole part, e.g. 45.3 gives RoundToInt(0.3 *
                // 10) = 3.
                int playtimeFractures = Mathf.RoundToInt((matchEvent.Playtime - Mathf.Floor(matchEvent.Playtime)) * 10);

                // Up to 120 the label is minutes plus optional added time, e.g. 45.3 gives "45'+3"
                // and 45.0 gives "45'"; above 120 the fraction is passed as the value of a
                // localized round label, e.g. 121.2 yields round 2.
                if (matchEvent.Playtime <= 120f)
                {
                    _txtPlaytime.text = (int)matchEvent.Playtime + "'" + (playtimeFractures > 0 ? "+" + playtimeFractures : string.Empty);
                }
                else
                {
                    _txtPlaytime.text = Loca.GetText("label_round_value", playtimeFractures);
                }
            }

            StartCoroutine(ConstructTickerMessage(matchEvents));
        }

        /// <summary>
        /// Builds the message incrementally so live events can reveal snippets one by one;
        /// talentIsVisible and cardIsVisible limit talent and card icons to one of each per call,
        /// and numOfkeyEvents is the next pool index to use.
        /// </summary>
        private IEnumerator ConstructTickerMessage(MatcheventEntity[] matchEvents)
        {
            // Liveness is judged from the first event only and controls both delays and the
            // per-snippet height updates for the whole array.
            bool isLive = LivetickerController.IsLiveEvent(matchEvents[0]);

            _txtMessage.enabled = true;
            string message = string.Empty;
            int numOfkeyEvents = 0;
            bool cardIsVisible = false;
            bool talentIsVisible = false;
            // X position for the next icon, starting 20 px after the playtime text.
            float iconPosY = _txtPlaytime.preferredWidth + 20f;

            for (int matchIndex = 0; matchIndex < matchEvents.Length; matchIndex++)
            {
                MatcheventEntity matchEvent = matchEvents[matchIndex];

                bool addedNewParagraph = false;

                // The loop runs only when SnipObjs is set; the count and the snippets themselves
                // are read from SnipObjects.
                if (matchEvent.SnipObjs != null)
                {
                    int len = matchEvent.SnipObjects.Count;
                    for (int snipObjIndex = 0; snipObjIndex < len; snipObjIndex++)
                    {
                        MatchSnipObjectEntity snipObject = matchEvent.SnipObjects[snipObjIndex];

                        // Empty snippets add no text and no icon and cause no delay.
                        if (string.IsNullOrEmpty(snipObject.Snip))
                        {
                            continue;
                        }

                        // Delays apply only to live events; replayed events are shown all at once.
                        if (isLive && snipObject.DelayInSeconds > 0f)
                        {
                            yield return new WaitForSeconds(snipObject.DelayInSeconds);
                        }

                        string snippetText;

                        // For the two right-to-left language codes the text is right-aligned and
                        // passed through ArabicFixer; color tags are removed first, so these
                        // snippets lose their original colors, and the strong-to-b replacement is
                        // not applied to them.
                        if (PlayerPreferences.LanguageCode.Equals("ar_AE", StringComparison.Ordinal)
                            || PlayerPreferences.LanguageCode.Equals("fa_IR", StringComparison.Ordinal))
                        {
                            _txtMessage.alignment = TextAnchor.UpperRight;

                            string fixedText;

                            if (snipObject.Snip.IndexOf("<color", StringComparison.Ordinal) != -1)
                            {
                                var regex = new Regex(ColorTagPattern);
                                fixedText = ArabicFixer.Fix(regex.Replace(snipObject.Snip, string.Empty), true, false);
                            }
                            else
                            {
                                fixedText = ArabicFixer.Fix(snipObject.Snip, true, false);
                            }

                            snippetText = fixedText;
                        }
                        else
                        {
                            // Turns "<strong>" and "</strong>" into Unity's rich-text "<b>" and
                            // "</b>".
                            snippetText = snipObject.Snip.Replace("strong>", "b>");
                        }

                        // Talent snippets are tinted green and card snippets yellow; the tag is
                        // added after the right-to-left stripping, so it survives in every
                        // language.
                        if (snipObject.GetKeyeventType() == KeyeventType.Talent)
                        {
                            snippetText = "<color=\"#" + UnityUtils.ColorToHex(ViewGlobals.ColorButtonGreen) + "\">" + snippetText + "</color>";
                        }
                        else if (snipObject.Card > 0)
                        {
                            snippetText = "<color=\"#" + UnityUtils.ColorToHex(ViewGlobals.ColorPremiumYellow) + "\">" + snippetText + "</color>";
                        }

                        // Snippets of one event are separated by single line breaks; a skipped
                        // empty snippet at index 0 means the next one starts with a line break.
                        message += (snipObjIndex != 0 ? "\n" : string.Empty) + snippetText;
                        _txtMessage.text = message;
                        addedNewParagraph = true;

                        // Live text changes height while the coroutine runs, so the canvas layout
                        // is refreshed and listeners are told to relayout after each append.
                        if (isLive)
                        {
                            Canvas.ForceUpdateCanvases();
                            OnHeightChange.Dispatch();
                        }

                        Image eventIcon = null;

                        // The event icon goes with the last snippet of an event and takes
                        // precedence over talent and card icons; at most one icon is placed per
                        // snippet.
                        if (snipObjIndex == matchEvent.SnipObjects.Count - 1 && matchEvent.EventIconName != null)
                        {
                            if (_eventIcons.Count > numOfkeyEvents)
                            {
                                eventIcon = _eventIcons[numOfkeyEvents];
                                eventIcon.enabled = true;
                            }
                            else
                            {
                                eventIcon = CreateAndAddEventIcon();
                            }

                            eventIcon.sprite = AssetManager.GetSprite(matchEvent.EventIconName);
                            eventIcon.color = ViewGlobals.ColorWhite;
                        }
                        else if (!talentIsVisible && !string.IsNullOrEmpty(snipObject.Talent))
                        {
                            if (_eventIcons.Count > numOfkeyEvents)
                            {
                                eventIcon = _eventIcons[numOfkeyEvents];
                                eventIcon.enabled = true;
                            }
                            else
                            {
                                eventIcon = CreateAndAddEventIcon();
                            }

                            // Sprite name is built from the talent value, e.g. talent "speed"
                            // gives "tal_speed_white", tinted green.
                            eventIcon.sprite = AssetManager.GetSprite("tal_" + snipObject.Talent + "_white");
                            eventIcon.color = ViewGlobals.ColorButtonGreen;

                            talentIsVisible = true;
                        }
                        else if (!cardIsVisible && snipObject.CardId > 0)
                        {
                            if (_eventIcons.Count > numOfkeyEvents)
                            {
                                eventIcon = _eventIcons[numOfkeyEvents];
                                eventIcon.enabled = true;
                            }
                            else
                            {
                                eventIcon = CreateAndAddEventIcon();
                            }

                            // The card is looked up by row id in the cards aggregate and its
                            // rarity selects the sprite.
                            eventIcon.sprite = AssetManager.GetSprite("liveticker_rarity_" + DataStorage.Get<CardsAggregate>().GetCardByRowId(snipObject.CardId).Rarity);
                            eventIcon.color = ViewGlobals.ColorWhite;

                            cardIsVisible = true;
                        }

                        if (eventIcon != null)
                        {
                            eventIcon.SetNativeSize();
                            // Icons are laid out left to right with 20 px gaps, e.g. playtime
                            // width 40 puts the first icon at 60 and, if it is 32 wide, the next
                            // at 112.
                            eventIcon.rectTransform.anchoredPosition = new Vector2(iconPosY, 0f);
                            iconPosY += eventIcon.rectTransform.rect.width + 20f;
                            
                            numOfkeyEvents++;
                        }
                    }
                }

                // Events that added text are separated by a blank line, except after the last
                // event.
                message += (addedNewParagraph && matchIndex < matchEvents.Length - 1 ? "\n\n" : string.Empty);
            }

            // Hides the message text when no event produced any snippet text.
            if (string.IsNullOrEmpty(message))
            {
                _txtMessage.text = string.Empty;
                _txtMessage.enabled = false;
            }

            // Final layout refresh so heights are correct for replayed events, which skip the
            // per-snippet refresh.
            Canvas.ForceUpdateCanvases();

            yield return null;
        }


        /// <summary>
        /// Creates a pooled icon under the playtime label's parent, with anchors and pivot at the
        /// left middle so anchoredPosition.x is the distance from that parent's left edge; its name
        /// carries its pool index.
        /// </summary>
        private Image CreateAndAddEventIcon()
        {
            Image eventIcon = new GameObject("eventIcon" + _eventIcons.Count, typeof (Image)).
                GetComponent<Image>();
            eventIcon.transform.SetParent(_txtPlaytime.transform.parent, false);
            eventIcon.rectTransform.anchorMax = new Vector2(0f, 0.5f);
            eventIcon.rectTransform.anchorMin = new Vector2(0f, 0.5f);
            eventIcon.rectTransform.pivot = new Vector2(0f, 0.5f);
            _eventIcons.Add(eventIcon);

            return eventIcon;
        }

        /// <summary>
        /// Removes the info panel and hides the container, but only when a panel is present; icons
        /// and texts are left for the next SetData to reset.
        /// </summary>
        public void Reset()
        {
            if (_infoContainer != null && _infoContainer.transform && _infoContainer.transform.childCount > 0)
            {
                Destroy(_infoContainer.transform.GetChild(0).gameObject);

                _infoContainer.gameObject.SetActive(false);
            }
        }
    }
}
