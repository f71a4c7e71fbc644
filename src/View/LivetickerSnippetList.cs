/*
 * Builds the scrolling list of live ticker rows, with one pooled row for each distinct playtime
 * key. AddSnippet turns an event's playtime into a string key and either appends the event to that
 * key's existing row or takes a new row from the pool. Each change re-runs the layout, which
 * stacks rows downward from the newest and sizes the scroll content to fit. The dictionary of
 * event lists and the dictionary of row views share the same keys and are kept in step. Reset and
 * OnDestroy hand every row back to the pool and empty both maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.pool.api;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// ReSharper disable ArrangeObjectCreationWhenTypeNotEvident

namespace ELVABEX.MVCS.View
{
	public class LivetickerSnippetList : ViewWidget
	{
		/// <summary>
		/// Any playtime below -1 is clamped to -1, so every pre-kickoff event ends up under the
		/// same key.
		/// </summary>
		private const int ClampedPreKickoffPlaytime = -1;

		/// <summary>
		/// Ordinary events get keys with two decimals, and the event types listed in AddSnippet use
		/// the shorter special format. Example: playtime 45 gives "45.00" for an ordinary event and
		/// "45" for a kickoff.
		/// </summary>
		private const string PlaytimeKeyFormatDefault = "{0:0.00}";
		private const string PlaytimeKeyFormatSpecial = "{0:0.#}";

		private Dictionary<string, List<MatcheventEntity>> _dictMatchEvents;
		private Dictionary<string, LivetickerKeyeventSnippet> _dictSnippets;
		private GameObject _snippetPrefab;
		private ScrollRect _snippetsScrollRect;

		[Inject(ViewElementType.LivetickerSnippet)]
		public IPool<GameObject> LivetickerSnippetPool { get; set; }

		[Inject] public ViewController ViewController { get; set; }

		protected override void Awake()
		{
			base.Awake();

			if (_snippetPrefab == null)
			{
				_snippetPrefab =
					Resources.Load<GameObject>("Prefabs/LiveTickerSnippet");
			}

			if (_dictMatchEvents == null)
			{
				_dictMatchEvents = new Dictionary<string, List<MatcheventEntity>>();
			}

			if (_dictSnippets == null)
			{
				_dictSnippets = new Dictionary<string, LivetickerKeyeventSnippet>();
			}

			if (_snippetsScrollRect == null)
			{
				_snippetsScrollRect = GetComponent<ScrollRect>();
			}
		}

		/// <summary>
		/// Events that compare equal to one already stored under their key are ignored. An End
		/// event with no SnipObjects gets no row at all.
		/// </summary>
		public void AddSnippet(MatcheventEntity matchEvent)
		{
			if (matchEvent.EventType == MatchEventType.End && matchEvent.SnipObjects == null)
			{
				return;
			}

			if (Debug.isDebugBuild)
			{
				Debug.Log(matchEvent.Playtime + " " + matchEvent.Type);
			}

			string mapKey;

			switch (matchEvent.EventType)
			{
				case MatchEventType.Info:
				case MatchEventType.InjuryTimeFirstHalf:
				case MatchEventType.InjuryTimeSecondHalf:
				case MatchEventType.OvertimeSideChange:
					// Info and injury or side-change events with a positive playtime are shifted
					// by 0.1 minute. Example: an Info event at 30 becomes "30.1", while an
					// ordinary event at 30 becomes "30.00", so each lands in a separate row.
					mapKey = string.Format(PlaytimeKeyFormatSpecial,
					                       Math.Max(ClampedPreKickoffPlaytime,
					                                matchEvent.Playtime > 0f ? matchEvent.Playtime + 0.1f : matchEvent.Playtime));
					break;
				case MatchEventType.Kickoff1:
				case MatchEventType.Kickoff2:
				case MatchEventType.Halftime:
				case MatchEventType.EndRegular:
				case MatchEventType.Kickoff3:
				case MatchEventType.Kickoff4:
				case MatchEventType.EndOvertime:
				case MatchEventType.PenaltyShootingStart:
				case MatchEventType.PenaltyShootingEnd:
					mapKey = string.Format(PlaytimeKeyFormatSpecial, Math.Max(ClampedPreKickoffPlaytime, matchEvent.Playtime));
					break;
				default:
					mapKey = string.Format(PlaytimeKeyFormatDefault, Math.Max(ClampedPreKickoffPlaytime, matchEvent.Playtime));
					break;
			}

			// For a known key, the row is refilled with the whole event list, so it always shows
			// every event under that key.
			if (_dictMatchEvents.ContainsKey(mapKey))
			{
				if (_dictMatchEvents[mapKey].Contains(matchEvent))
				{
					return;
				}

				_dictMatchEvents[mapKey].Add(matchEvent);
				_dictSnippets[mapKey].SetData(_dictMatchEvents[mapKey].ToArray());
			}
			else
			{
				_dictMatchEvents.Add(mapKey, new List<MatcheventEntity>());
				_dictMatchEvents[mapKey].Add(matchEvent);

				// A new row is named by its insertion count and added to the context. It is then
				// registered for height changes so it can trigger a re-layout.
				var instance = LivetickerSnippetPool.GetInstance();
				instance.name = "SnippetRow" + _dictSnippets.Count;
				instance.transform.SetParent(_snippetsScrollRect.content, false);
				var snippet = instance.GetComponent<LivetickerKeyeventSnippet>();
				ViewController.AddToContext(snippet);
				snippet.SetData(_dictMatchEvents[mapKey].ToArray());
				snippet.OnHeightChange.AddListener(OnSnippetHeightChanged);
				_dictSnippets.Add(mapKey, snippet);
			}

			// A layout pass runs for both branches, because added data can change a row's height.
			OnSnippetHeightChanged();
		}

		private void OnSnippetHeightChanged()
		{
			AlignSnippetsVertically();

			// The content height is taken from the first inserted row, which sits lowest in the
			// list.
			var lowest = _dictSnippets.Values.First();
			_snippetsScrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,
			                                                      -lowest.RectTransform.anchoredPosition.y +
			                                                      lowest.RectTransform.rect.height);
		}

		/// <summary>
		/// Walks the rows from the last to the first, placing each one below the next. Example:
		/// rows A, B and C with heights 100, 50 and 80 end up with C at 0, B at -80 and A at -130,
		/// giving a content height of 130 + 100 = 230.
		/// </summary>
		private void AlignSnippetsVertically()
		{
			var offset = 0f;
			var snippets = _dictSnippets.Values.ToArray();
			for (var i = snippets.Length - 1; i >= 0; i--)
			{
				var current = snippets[i];

				current.RectTransform.anchoredPosition = new Vector2(0f, offset);

				offset -= current.RectTransform.rect.height;
			}
		}

		/// <summary>
		/// Only keys built with the default format can match here, so rows keyed in the special
		/// format cannot be scrolled to. Velocity is zeroed so inertial scrolling does not fight
		/// the tween, which moves the content up by the row's depth.
		/// </summary>
		public void ScrollToPlaytime(double playtime)
		{
			var mapKey = string.Format(PlaytimeKeyFormatDefault, Math.Max(ClampedPreKickoffPlaytime, playtime));

			if (_dictSnippets.ContainsKey(mapKey))
			{
				_snippetsScrollRect.velocity = Vector2.zero;

				_snippetsScrollRect.content.DOComplete();
				_snippetsScrollRect.content.DOAnchorPos(new Vector2(0f, -_dictSnippets[mapKey].RectTransform.anchoredPosition.y), 0.35f).SetEase(Ease.OutQuad);
			}
		}

		/// <summary>
		/// Hands back every row, empties both maps, and shrinks the content to this widget's own
		/// height.
		/// </summary>
		public void Reset()
		{
			ClearSnippetList();

			_dictSnippets.Clear();
			_dictMatchEvents.Clear();
			_snippetsScrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, RectTransform.rect.height);
		}

		/// <summary>
		/// Only detaches and returns the rows; the callers clear the dictionaries afterwards.
		/// </summary>
		private void ClearSnippetList()
		{
			foreach (var snippet in _dictSnippets.Values)
			{
				ViewController.RemoveFromContext(snippet);
				snippet.OnHeightChange.RemoveListener(OnSnippetHeightChanged);
				snippet.Reset();
				snippet.transform.SetParent(null, false);
				LivetickerSnippetPool.ReturnInstance(snippet.gameObject);
			}
		}

		protected override void OnDestroy()
		{
			ClearSnippetList();
			_dictMatchEvents.Clear();
			_dictSnippets.Clear();
			base.OnDestroy();
		}
	}
}
