using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
    /// <summary>
    /// The header of a user event: the employee's portrait, the event text, an optional action
    /// button and a "don't show again" toggle. It sizes itself to fit them.
    /// </summary>
    public class UserEventEmployeeInfo : ViewWidget
    {
        public Signal<string, uint> OnActionClick = new Signal<string, uint>();

        public Signal<bool> OnToggleClick = new Signal<bool>();

        [Inject]
        public IAssetManager AssetManager { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        [SerializeField]
        private Button _btnAction;

        [SerializeField]
        private Image _imgEmployee;

        [SerializeField]
        private Toggle _toggleDontShow;

        [SerializeField]
        private Text _txtInfo;

        private ClubUserEventEntity _currentUserEvent;

        protected override void Start()
        {
            base.Start();

            _btnAction.onClick.AddListener(OnActionClicked);
            _toggleDontShow.onValueChanged.AddListener(OnToggleClicked);
        }

        protected override void OnDestroy()
        {
            _btnAction.onClick.RemoveListener(OnActionClicked);
            _toggleDontShow.onValueChanged.RemoveListener(OnToggleClicked);

            base.OnDestroy();
        }

        /// <summary>
        /// Shows the header without the action button; the event's own panel carries the action.
        /// </summary>
        public void SetData(ClubUserEventEntity userEvent)
        {
            SetData(userEvent, false);
        }

        public void SetData(ClubUserEventEntity userEvent, bool showAction)
        {
            _currentUserEvent = userEvent;

            // Each new event starts with the toggle off, matching UserEventWidget's reset flag.
            _toggleDontShow.isOn = false;

            if (userEvent.EmployeePortrait != null)
            {
                _imgEmployee.sprite = AssetManager.GetSprite(userEvent.EmployeePortrait.PicName);
            }

            _txtInfo.text = userEvent.Text;
            float yPos = Mathf.Max(_imgEmployee.rectTransform.rect.height + 40, -_txtInfo.rectTransform.anchoredPosition.y + _txtInfo.preferredHeight);

            // The button appears only when it is asked for and the event has a GoTo target; it
            // sits 40 below the content, which then grows to the button's bottom edge.
            if (showAction && !string.IsNullOrEmpty(userEvent.Data.GoTo))
            {
                _btnAction.gameObject.SetActive(true);
                _btnAction.GetComponentInChildren<Text>().text = Loca.GetText("label_" + userEvent.Data.GoToLabel);
                RectTransform rectActionButton = (RectTransform) _btnAction.transform;
                rectActionButton.anchoredPosition = new Vector2(rectActionButton.anchoredPosition.x, -yPos - 40);
                yPos = -rectActionButton.anchoredPosition.y + rectActionButton.rect.height;
            }
            else
            {
                _btnAction.gameObject.SetActive(false);
            }

            RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, yPos + 40);
        }

        private void OnActionClicked()
        {
            OnActionClick.Dispatch(_currentUserEvent.Data.GoTo, _currentUserEvent.Param);
        }

        private void OnToggleClicked(bool dontShow)
        {
            OnToggleClick.Dispatch(dontShow);
        }
    }
}
