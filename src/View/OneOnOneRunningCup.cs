/*
 * Builds a horizontal cup-progress view from a UnitedOneOnOneEntity: one marker per cup round
 * along an indicator strip, plus slides in a SlideShow for each played round and for the current
 * round. UpdateData rebuilds everything after ClearRows has removed the previous build.
 * Dictionaries keyed by round index hold the markers, played-match slides and the current-match
 * buttons so they can be unhooked and destroyed later. Clicks on slides and buttons are either
 * handled locally or re-dispatched through the two public signals. Slide index changes toggle the
 * matching marker's active state.
 */
using System.Collections.Generic;
using DG.Tweening;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using DG.Tweening.Core;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
	public class OneOnOneRunningCup : ViewWidget
	{
		/// <summary>
		/// Played-round slides keyed 0..OneOnOneCupCurrent-1, in the same order they were added to
		/// the slide show.
		/// </summary>
		private Dictionary<int, GameObject> _matchSlides = new Dictionary<int, GameObject>();
		/// <summary>
		/// One marker per round, keyed 0..OneOnOneCupRounds-1; OnSlideShowIndexChanged looks
		/// markers up by slide index.
		/// </summary>
		private Dictionary<int, GameObject> _markers = new Dictionary<int, GameObject>();
		/// <summary>
		/// ButtonClick components found under the current-match slide, keyed by their order in
		/// GetComponentsInChildren.
		/// </summary>
		private Dictionary<int, ButtonClick> _buttonClicks = new Dictionary<int, ButtonClick>();
        [Inject]
        public GameLoca Loca { get; set; }
        [Inject]
        public ViewController ViewController { get; set; }
		[SerializeField]
		private SlideShow _slideShowRunningCup;
		[SerializeField]
		private RectTransform _cupPositionIndicator;
		[SerializeField]
		private GameObject _cupMarker;
		private GameObject _playedCupMatch;
		private GameObject _contActMatch;
		/// <summary>
		/// Slide index selected after a rebuild and by the "newRound" click.
		/// </summary>
		private int _actMatchIndex;
		/// <summary>
		/// Current-match instance, kept apart from _matchSlides because it is created and removed
		/// separately.
		/// </summary>
		private GameObject _actMatch;
		public Signal<string, MatchEntity> OnButtonClickedSignal = new Signal<string, MatchEntity>();
		public Signal<ContainerType> SwitchToContainerSignal = new Signal<ContainerType>();

		protected override void Start()
		{
			base.Start();
			_slideShowRunningCup.OnSlideIndexChanged.AddListener(OnSlideShowIndexChanged);
		}

		protected override void OnDestroy()
		{
			_slideShowRunningCup.OnSlideIndexChanged.RemoveListener(OnSlideShowIndexChanged);
			// Only listeners are detached here; the GameObjects are left to Unity's own teardown.
			for (int index = 0; index < _matchSlides.Count; index++)
			{
				var oneOnOneCupPastMatch = _matchSlides[index].GetComponent<OneOnOneCupPastMatch>();
				oneOnOneCupPastMatch.OnButtonClicked.RemoveListener(OnButtonClicked);
			}

			for (int index = 0; index < _buttonClicks.Count; index++)
			{
				_buttonClicks[index].SwitchContainer.RemoveListener(SwitchToContainer);
			}

			base.OnDestroy();
		}

		/// <summary>
		/// Unhooks listeners, removes slides from the slide show and destroys every object the last
		/// UpdateData created, so a rebuild starts from empty collections and index 0.
		/// </summary>
		private void ClearRows()
		{
			for (int index = 0; index < _matchSlides.Count; index++)
			{
				var oneOnOneCupPastMatch = _matchSlides[index].GetComponent<OneOnOneCupPastMatch>();
				oneOnOneCupPastMatch.OnButtonClicked.RemoveListener(OnButtonClicked);
				_slideShowRunningCup.RemoveSlide((RectTransform) _matchSlides[index].transform);
				Destroy(_matchSlides[index]);
			}
			for (int index = 0; index < _markers.Count; index++)
			{
				Destroy(_markers[index]);
			}
			for (int index = 0; index < _buttonClicks.Count; index++)
			{
				_buttonClicks[index].SwitchContainer.RemoveListener(SwitchToContainer);
			}
			if(_actMatch!=null)
			{
				_slideShowRunningCup.RemoveSlide((RectTransform)_actMatch.transform,true);
				Destroy(_actMatch);
				_actMatch = null;
			}
			
			_buttonClicks.Clear();
			_markers.Clear();
			_matchSlides.Clear();
		    _actMatchIndex = 0;
		}

		/// <summary>
		/// Nothing changes unless there is at least one round and a non-negative current round, so
		/// the previous build stays on screen otherwise.
		/// </summary>
		public void UpdateData(UnitedOneOnOneEntity oneOnOneEntity)
		{
			//Only 1on1 Cup
		    if (oneOnOneEntity.OneOnOneCupRounds > 0 && oneOnOneEntity.OneOnOneCupCurrent >= 0)
		    {
		        ClearRows();
		        // Prefabs are loaded once and cached; Unity's null check on GameObject makes the
		        // test cheap on later calls.
		        if (!_playedCupMatch)
		        {
		            _playedCupMatch = Resources.Load<GameObject>("Prefabs/OneOnOneCupPlayedMatch");
		        }
		        if (!_contActMatch)
		        {
		            _contActMatch = Resources.Load<GameObject>("Prefabs/OneOnOneCupActMatch");
		        }

		        var foundActMatch = false;
                //Anzahl der Spiele in der Cuprunde
		        for (int i = 0; i < oneOnOneEntity.OneOnOneCupRounds; i++)
		        {
		            GameObject newMarker = ViewController.AddToContext(_cupMarker);
                    newMarker.transform.SetParent(_cupPositionIndicator,false);
		            newMarker.name += i;
		            RectTransform rt = (RectTransform)newMarker.transform;
		            // Markers sit side by side with a 15-unit gap and the strip grows to fit; with
		            // a 50-unit marker, round 2 sits at x=130 and the strip becomes 195 wide and
		            // 80 high.
		            rt.anchoredPosition = new Vector2(i*(rt.rect.width + 15),0);
                    _cupPositionIndicator.sizeDelta = new Vector2((i+1)*(rt.rect.width + 15), 80);
                    //Vergangene Spiele in der Cuprunde
                    if (i < oneOnOneEntity.OneOnOneCupCurrent)
		            {
		                OneOnOneCupMarker oneOnOneCupMarker = newMarker.GetComponent<OneOnOneCupMarker>();
		                // A lost cup ends on the last played round: with Current=2 and status
		                // "lost", marker 1 shows as lost and stays selected, and round 2 gets no
		                // current-match slide.
		                if(oneOnOneEntity.OneOnOneCupStatus == "lost" && i == oneOnOneEntity.OneOnOneCupCurrent - 1)
                        {
                            oneOnOneCupMarker.SetStatus(MarkerStatus.OldMatchLost, string.Empty);
		                    oneOnOneCupMarker.SetActive(true);
                            foundActMatch = true;
		                    _actMatchIndex = i;
                        }
                        else
                        {
		                    oneOnOneCupMarker.SetStatus(MarkerStatus.OldMatchWon, string.Empty);
                            oneOnOneCupMarker.SetActive(false);
                        }
		                GameObject playedCupMatch = ViewController.AddToContext(_playedCupMatch);
		                newMarker.name += i;
                        _markers[i] = newMarker;
                        OneOnOneCupPastMatch pastMatch = playedCupMatch.GetComponent<OneOnOneCupPastMatch>();
		                pastMatch.SetData(oneOnOneEntity, i);
		                _slideShowRunningCup.AddSlide((RectTransform) playedCupMatch.transform, true);
                        pastMatch.OnButtonClicked.AddListener(OnButtonClicked);
		                _matchSlides[i] = playedCupMatch;
                    }
		            //Nächstes Spiel
		            else if (i == oneOnOneEntity.OneOnOneCupCurrent)
		            {
                        OneOnOneCupMarker oneOnOneCupMarker = newMarker.GetComponent<OneOnOneCupMarker>();
		                if (!foundActMatch)
		                {
                            oneOnOneCupMarker.SetStatus(MarkerStatus.ActMatch,(i+1).ToString());
		                    oneOnOneCupMarker.SetActive(true);
                            // Example: Rounds=5, Current=2, not lost gives won markers 0 and 1,
                            // slides 0 and 1, then this slide at index 2 with its marker labelled
                            // "3".
                            GameObject contActMatch = GameObject.Instantiate(_contActMatch);
                            ButtonClick[] clicks = contActMatch.GetComponentsInChildren<ButtonClick>();
                            for (int cnt = 0; cnt < clicks.Length; cnt++)
                            {
                                _buttonClicks[cnt] = clicks[cnt];
                                _buttonClicks[cnt].SwitchContainer.AddListener(SwitchToContainer);
                            }


                            newMarker.name += i;
                            _markers[i] = newMarker;
                            _slideShowRunningCup.AddSlide((RectTransform) contActMatch.transform, true);
                            _actMatchIndex = i;
                            _actMatch = contActMatch;
                        }
		                else
		                {
		                    oneOnOneCupMarker.SetStatus(MarkerStatus.FutureMatch,(i+1).ToString());
                            oneOnOneCupMarker.SetActive(false);
                            _markers[i] = newMarker;
		                }
		            }
                    //kommmende Spiele in der Cuprunde
		            else if (i > oneOnOneEntity.OneOnOneCupCurrent)
		            {
		                OneOnOneCupMarker oneOnOneCupMarker = newMarker.GetComponent<OneOnOneCupMarker>();
                        oneOnOneCupMarker.SetStatus(MarkerStatus.FutureMatch,(i+1).ToString());
                        oneOnOneCupMarker.SetActive(false);
                        _markers[i] = newMarker;
                    }
		        }

		        // When every round has been played, no branch above adds a current-match slide, so
		        // the last played slide is selected; Rounds=4 and Current=4 selects index 3.
		        if (oneOnOneEntity.OneOnOneCupCurrent == oneOnOneEntity.OneOnOneCupRounds)
		        {
		            _actMatchIndex = oneOnOneEntity.OneOnOneCupRounds-1;
		        }

                _slideShowRunningCup.SelectSlideAt(_actMatchIndex,false,false);
		    }
		}

		private void SwitchToContainer(ContainerType type)
		{
			SwitchToContainerSignal.Dispatch(type);
		}

		/// <summary>
		/// "newRound" only scrolls back to the current-match slide; every other type is passed on
		/// to listeners of OnButtonClickedSignal.
		/// </summary>
		private void OnButtonClicked(string type, MatchEntity match)
		{
            if (type == "newRound")
            {
                _slideShowRunningCup.SelectSlideAt(_actMatchIndex,true,true);
                return;
            }
			OnButtonClickedSignal.Dispatch(type, match);
		}

		/// <summary>
		/// Slide indexes equal marker keys because slides were added in round order, so the marker
		/// under the shown slide is activated and the previous one deactivated.
		/// </summary>
		private void OnSlideShowIndexChanged(int actIndex, int prevIndex)
		{
            OneOnOneCupMarker actOneOnOneCupMarker = _markers[actIndex].GetComponent<OneOnOneCupMarker>();
            actOneOnOneCupMarker.SetActive(true);
            OneOnOneCupMarker prevOneOnOneCupMarker = _markers[prevIndex].GetComponent<OneOnOneCupMarker>();
            prevOneOnOneCupMarker.SetActive(false);
        }
	}
}
