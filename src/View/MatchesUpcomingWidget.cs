using System.Collections.Generic;
using ELVABEX.Components;
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// The club's next matches at the top of the home page: one MatchUpcomingSlide per match in a
    /// slide show, opened on the first match not yet played.
    /// </summary>
    public class MatchesUpcomingWidget : ViewWidget
    {
        [SerializeField]
        private SlideShow _slideShow;

        [SerializeField]
        private GameObject _prefabSlide;

        [SerializeField]
        private Text _txtNoMatches;

        private readonly List<MatchUpcomingSlide> _slides = new List<MatchUpcomingSlide>();

        /// <summary>
        /// Rebuilds the slides for the matches; byes are left out.
        /// </summary>
        public void UpdateMatches(IEnumerable<MatchEntity> matches)
        {
            foreach (var slide in _slides)
            {
                _slideShow.RemoveSlide(slide.RectTransform);
                Destroy(slide.gameObject);
            }
            _slides.Clear();

            int firstOpen = -1;
            var protoSlide = _prefabSlide.GetComponent<MatchUpcomingSlide>();
            foreach (var match in matches)
            {
                if (match.IsBye)
                {
                    continue;
                }

                MatchUpcomingSlide slide = Instantiate(protoSlide);
                slide.name = "MatchUpcomingSlide" + _slides.Count;
                slide.Reset();
                slide.SetData(match, true);
                _slideShow.AddSlide(slide.RectTransform, true);
                if (firstOpen < 0 && !match.IsPlayed)
                {
                    firstOpen = _slides.Count;
                }
                _slides.Add(slide);
            }

            _txtNoMatches.enabled = _slides.Count == 0;
            if (_slides.Count > 0)
            {
                _slideShow.SelectSlideAt(firstOpen < 0 ? _slides.Count - 1 : firstOpen, false, true);
            }
        }
    }
}
