/*
 * Holds the editor-assigned widgets of a live match screen and hands them out through read-only
 * properties, so other code fills the clock, score board, timeline, formations, league table and
 * snippet list directly. The view itself writes only the match type label and the two club names,
 * and it sends both slide shows back to their first slide.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;
using ELVABEX.Components;
using ELVABEX.Tools;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS
{
namespace View
{
	public class LivetickerView : ScreenView
	{
		#region define
		/// <summary>
		/// Injected rather than serialized, so SetMatchTypeAndClubNames can run only after
		/// injection has filled it; before that the call throws on the null reference.
		/// </summary>
		[Inject]
		public ELVABEX.MVCS.Model.GameLoca Loca { get; set; }
		#endregion

		#region editor
		[SerializeField]
		protected CardSlot _cardSlotAway;
		[SerializeField]
		protected CardSlot _cardSlotHome;
		[SerializeField]
		protected LivetickerClockWidget _clockWidget;
		[SerializeField]
		protected LivetickerFormationSlide _formationAwaySlide;
		[SerializeField]
		protected LivetickerFormationSlide _formationHomeSlide;
		[SerializeField]
		protected LivetickerLeagueTableList _livetable;
		[SerializeField]
		protected LivetickerScoreBoardWidget _scoreBoard;
		[SerializeField]
		protected LivetickerSnippetList _snipperList;
		[SerializeField]
		protected LivetickerTimelineWidget _timeLine;
		[SerializeField]
		protected Text _txtClubNameAway = default(Text);
		[SerializeField]
		protected Text _txtClubNameHome = default(Text);
		[SerializeField]
		protected Text _txtGameDelayed = default(Text);
		[SerializeField]
		protected Text _txtMatchType = default(Text);
		[SerializeField]
		protected SlideShow _slideShowInfo = default(SlideShow);
		[SerializeField]
		protected SlideShow _slideShowDetails = default(SlideShow);
		#endregion


		#region properties
		/// <summary>
		/// Getters only: callers can drive each widget but cannot replace the references assigned
		/// in the editor.
		/// </summary>
		public CardSlot CardSlotAway { get { return _cardSlotAway; } }
		public CardSlot CardSlotHome { get { return _cardSlotHome; } }
		public LivetickerClockWidget ClockWidget { get { return _clockWidget; } }
		public LivetickerFormationSlide FormationAwaySlide { get { return _formationAwaySlide; } }
		public LivetickerFormationSlide FormationHomeSlide { get { return _formationHomeSlide; } }
		public LivetickerLeagueTableList Livetable { get { return _livetable; } }
		public LivetickerScoreBoardWidget ScoreBoard { get { return _scoreBoard; } }
		public LivetickerSnippetList SnipperList { get { return _snipperList; } }
		public LivetickerTimelineWidget TimeLine { get { return _timeLine; } }
		public Text TxtGameDelayed { get { return _txtGameDelayed; } }
		#endregion


		#region public methods
		/// <summary>
		/// The first club goes to the home label and the second to the away label, both
		/// upper-cased, so "Fc Town" shows as "FC TOWN"; a null name throws at ToUpper. The match
		/// type is first looked up through Loca.
		/// </summary>
		public void SetMatchTypeAndClubNames(string matchType, string club1Name, string club2Name)
		{
			_txtMatchType.text = Loca.GetMatchTypeLocaString(matchType, false, false);

			_txtClubNameHome.text = club1Name.ToUpper();
			_txtClubNameAway.text = club2Name.ToUpper();
		}
		/// <summary>
		/// Puts both slide shows on index 0, first the info one and then the details one; what the
		/// two true flags do is decided inside SlideShow.
		/// </summary>
		public void Reset()
		{
			_slideShowInfo.SelectSlideAt(0, true, true);
			_slideShowDetails.SelectSlideAt(0, true, true);
		}
		#endregion
	}

} // namespace View
} // namespace ELVABEX.MVCS
