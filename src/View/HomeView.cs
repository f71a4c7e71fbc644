/*
 * Builds the home screen by adding three widgets to the context under this view's game object and
 * stacking them from the top: upcoming matches, club info, then player list. Each widget is shown
 * with the screen's own ViewParams, so the club info widget gets the ClubId the home screen was
 * opened with.
 */
using ELVABEX.MVCS.Controller;
using UnityEngine;

namespace ELVABEX.MVCS.View
{
    public class HomeView : ScreenView
    {
        public ClubInfoWidget ClubInfoWidget
        {
            get { return _clubInfoWidget; }
        }

        public MatchesUpcomingWidget MatchesUpcomingWidget
        {
            get { return _matchesUpcomingWidget; }
        }

        public PlayerListWidget PlayerListWidget
        {
            get { return _playerListWidget; }
        }

        [Inject]
        public ViewController ViewController { get; set; }

        protected override void Start()
        {
            base.Start();

            // Running y offset that moves down by each placed widget's height. With a matches
            // widget 200 high and a club info widget 300 high, club info sits at y = -200 and the
            // player list at y = -500.
            float currentAnchoredPositionY = 0.0f;

            // MatchesUpcomingWidget

            _matchesUpcomingWidget =
                (MatchesUpcomingWidget) ViewController.AddToContext(typeof(MatchesUpcomingWidget), gameObject);

            // A widget that comes back null is skipped and adds no height, so the widgets below it
            // move up.
            if (MatchesUpcomingWidget != null)
            {
                MatchesUpcomingWidget.Show(ViewParams);
                RectTransform rectTransform = (RectTransform) MatchesUpcomingWidget.transform;
                MatchesUpcomingWidget.RectTransform.anchoredPosition = Vector2.zero;
                currentAnchoredPositionY -= rectTransform.rect.height;
            }

            // ClubInfoWidget

            _clubInfoWidget = (ClubInfoWidget) ViewController.AddToContext(typeof(ClubInfoWidget), gameObject);

            if (ClubInfoWidget != null)
            {
                ClubInfoWidget.Show(ViewParams);
                ClubInfoWidget.RectTransform.anchoredPosition = new Vector2(0.0f, currentAnchoredPositionY);
                currentAnchoredPositionY -= ClubInfoWidget.RectTransform.rect.height;
            }

            // PlayerListWidget

            _playerListWidget = (PlayerListWidget) ViewController.AddToContext(typeof(PlayerListWidget), gameObject);

            if (PlayerListWidget != null)
            {
                PlayerListWidget.Show(ViewParams);
                PlayerListWidget.RectTransform.anchoredPosition = new Vector2(0.0f, currentAnchoredPositionY);
            }
        }

        private ClubInfoWidget _clubInfoWidget;
        private MatchesUpcomingWidget _matchesUpcomingWidget;
        private PlayerListWidget _playerListWidget;
    }
}
