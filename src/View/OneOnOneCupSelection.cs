/*
 * Lets the player pick one of four cups, either by moving the slide show or by pressing one button
 * per cup, and reports the pick as a CupType. The cup buttons only move the slide show. Its
 * index-changed event is the one place that records the current index and rewrites the rounds and
 * handicap labels. The choose button turns that recorded index into a signal dispatch. Both places
 * use the same mapping: 0 Bronze, 1 Silver, 2 Gold, 3 Platin.
 */
namespace ELVABEX.MVCS.View
{
	using Components;
	using Model;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;

	public class OneOnOneCupSelection : ViewWidget
	{
		[SerializeField] private SlideShow _slideShowCups;
		[SerializeField] private Button    _btnBronze;
		[SerializeField] private Button    _btnSilver;
		[SerializeField] private Button    _btnGold;
		[SerializeField] private Button    _btnPlatin;
		[SerializeField] private Button    _btnChoose;
		[SerializeField] private Text      _txtRounds;
		[SerializeField] private Text      _txtHandicap;
		
		/// <summary>
		/// Dispatched once per choose click with the cup for the current slide; nothing is
		/// dispatched when the stored index lies outside 0 to 3.
		/// </summary>
		public strange.extensions.signal.impl.Signal<CupType> CupChoosenSignal = new strange.extensions.signal.impl.Signal<CupType>();
		
		/// <summary>
		/// Written only by OnSlideShowIndexChanged. Its default 0 means choosing before any slide
		/// change yields Bronze, which matches the labels Start sets.
		/// </summary>
		private int _actIndex;
		
		[Inject]
		public GameLoca Loca { get; set; }

		//---------------------------------------------------
		// LOAD LIFECYCLE
		//---------------------------------------------------

		protected override void Start()
		{
			base.Start();
			
			_slideShowCups.OnSlideIndexChanged.AddListener(OnSlideShowIndexChanged);
			
			_btnBronze.onClick.AddListener(OnBronzeButtonClicked);
			_btnSilver.onClick.AddListener(OnSilverButtonClicked);
			_btnGold.onClick.AddListener(OnGoldButtonClicked);
			_btnPlatin.onClick.AddListener(OnPlatinButtonClicked);
			_btnChoose.onClick.AddListener(OnChooseButtonClicked);

			// Mirrors the index 0 branch of OnSlideShowIndexChanged, so the labels fit the bronze
			// cup before the slide show first reports a change. Loca must already be injected
			// here.
			_txtRounds.text = "3 " + Loca.GetText("label_rounds_caps");
			_txtHandicap.text = Loca.GetText("label_round") + " 6:" + " " + Loca.GetText("text_handicap_needed");
			// The handicap note stays hidden for bronze and is shown for every other cup.
			_txtHandicap.enabled = false;
		}

		protected override void OnDestroy()
		{
			_slideShowCups.OnSlideIndexChanged.RemoveListener(OnSlideShowIndexChanged);
			
			// Listeners added in Start are removed here before base.OnDestroy, matching each
			// AddListener.
			_btnChoose.onClick.RemoveListener(OnChooseButtonClicked);
			
			_btnBronze.onClick.RemoveListener(OnBronzeButtonClicked);
			_btnSilver.onClick.RemoveListener(OnSilverButtonClicked);
			_btnGold.onClick.RemoveListener(OnGoldButtonClicked);
			_btnPlatin.onClick.RemoveListener(OnPlatinButtonClicked);

			base.OnDestroy();
		}

		//---------------------------------------------------
		// PRIVATE
		//---------------------------------------------------

		private void OnBronzeButtonClicked()
		{
			// Only moves the slide show; the selection itself is recorded when the slide show
			// raises its index-changed event.
			_slideShowCups.SelectSlideAt(0, true, true);
		}
		
		private void OnSilverButtonClicked()
		{
			_slideShowCups.SelectSlideAt(1, true, true);
		}
		
		private void OnGoldButtonClicked()
		{
			_slideShowCups.SelectSlideAt(2, true, true);
		}
		
		private void OnPlatinButtonClicked()
		{
			_slideShowCups.SelectSlideAt(3, true, true);
		}
		
		private void OnChooseButtonClicked()
		{
			// Mirrors the index mapping in OnSlideShowIndexChanged, so a cup added to the slide
			// show needs a branch in both methods.
			if (_actIndex == 0)
			{
				CupChoosenSignal.Dispatch(CupType.Bronze);
			}
			else if (_actIndex == 1)
			{
				CupChoosenSignal.Dispatch(CupType.Silver);
			}
			else if (_actIndex == 2)
			{
				CupChoosenSignal.Dispatch(CupType.Gold);
			}
			else if (_actIndex == 3)
			{
				CupChoosenSignal.Dispatch(CupType.Platin);
			}
		}
		
		/// <summary>
		/// Per cup the rounds grow by three (3, 6, 9, 12), and the handicap note names the rounds
		/// it covers. For example, index 2 gives "9 " plus the rounds label, and the round label
		/// plus " 6-9:" plus the handicap text. An index outside 0 to 3 is stored but leaves the
		/// labels unchanged.
		/// </summary>
		private void OnSlideShowIndexChanged(int actIndex, int prevIndex)
		{
			_actIndex = actIndex;

			if (_actIndex == 0)
			{
				_txtRounds.text = "3 " + Loca.GetText("label_rounds_caps");
				_txtHandicap.text = Loca.GetText("label_round") + " 6:" + " " + Loca.GetText("text_handicap_needed");
				_txtHandicap.enabled = false;
			}
			else if (_actIndex == 1)
			{
				_txtRounds.text = "6 " + Loca.GetText("label_rounds_caps");
				_txtHandicap.text = Loca.GetText("label_round") + " 6:" + " " + Loca.GetText("text_handicap_needed");
				_txtHandicap.enabled = true;
			}
			else if (_actIndex == 2)
			{
				_txtRounds.text = "9 " + Loca.GetText("label_rounds_caps");
				_txtHandicap.text = Loca.GetText("label_round") + " 6-9:" + " " + Loca.GetText("text_handicap_needed");
				_txtHandicap.enabled = true;
			}
			else if (_actIndex == 3)
			{
				_txtRounds.text = "12 " + Loca.GetText("label_rounds_caps");
				_txtHandicap.text = Loca.GetText("label_round") + " 6-12:" + " " + Loca.GetText("text_handicap_needed");
				_txtHandicap.enabled = true;
			}
		}
	}
}
