using ELVABEX.MVCS.Controller;
using UnityEngine;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// The profile page of a club given by the "ClubId" view param: club info on top, the squad
    /// below. The widgets load their data through their own mediators and reload when the page is
    /// shown for another club.
    /// </summary>
    public class ProfileView : ScreenView
    {
        private ClubInfoWidget _clubInfoWidget;
        private PlayerListWidget _playerListWidget;

        [Inject]
        public ViewController ViewController { get; set; }

        protected override void Start()
        {
            base.Start();

            _clubInfoWidget = (ClubInfoWidget) ViewController.AddToContext(typeof(ClubInfoWidget), gameObject);
            _playerListWidget = (PlayerListWidget) ViewController.AddToContext(typeof(PlayerListWidget), gameObject);

            ShowWidgets();
        }

        public override void Show(ViewParams viewParams = null)
        {
            base.Show(viewParams);

            ShowWidgets();
        }

        /// <summary>
        /// Passes the page's params on and stacks the squad list below the club info. Does nothing
        /// before Start has made the widgets.
        /// </summary>
        private void ShowWidgets()
        {
            if (_clubInfoWidget != null)
            {
                _clubInfoWidget.Show(ViewParams);
                _clubInfoWidget.RectTransform.anchoredPosition = Vector2.zero;
            }

            if (_playerListWidget != null)
            {
                _playerListWidget.Show(ViewParams);
                float y = _clubInfoWidget != null ? -_clubInfoWidget.RectTransform.rect.height : 0f;
                _playerListWidget.RectTransform.anchoredPosition = new Vector2(0f, y);
            }
        }
    }
}
