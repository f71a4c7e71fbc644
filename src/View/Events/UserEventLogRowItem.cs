/*
 * Shows one entry in the event log: its date, localized name, icon and a background for sticky
 * events. The row also reports clicks on itself. It keeps the event it was last given, so the
 * owning list can find out which row was clicked and what it holds. SetSelected toggles only the
 * highlight image.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
    public class UserEventLogRowItem : ViewWidget, IPointerClickHandler
    {
        [Inject] public IAssetManager AssetManager { get; set; }
        [Inject] public GameConversion Conversion { get; set; }
        [Inject] public GameLoca Loca { get; set; }

        /// <summary>
        /// Passes the row itself, so the list can look up its index rather than each row storing
        /// one.
        /// </summary>
        public Signal<UserEventLogRowItem> OnClick = new Signal<UserEventLogRowItem>();

        [SerializeField] private Image _imgEventIcon;
        [SerializeField] private Image _imgSelected;
        [SerializeField] private Image _imgStickyBg;
        [SerializeField] private Text _txtDate;
        [SerializeField] private Text _txtName;

        private ClubUserEventEntity _userEvent;
        public ClubUserEventEntity UserEvent { get { return _userEvent; } }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnClick.Dispatch(this);
        }

        public void SetData(ClubUserEventEntity userEvent)
        {
            _userEvent = userEvent;
            // Adds GameTime's UTC offset in seconds to the event's active time before formatting
            // it as day and month.
            _txtDate.text = Conversion.StampToDayMonth(userEvent.ActiveDateTime.AddSeconds(GameTime.GetUtcOffset()));
            // The event's Loca values are passed along to fill placeholders in the localized name.
            _txtName.text = Loca.GetText("label_" + userEvent.Data.Name, userEvent.Loca);
            _imgEventIcon.sprite = AssetManager.GetSprite(userEvent.Data.EventListIcon);
            // The sticky background shows only when the event data exists and Sticky is above
            // zero.
            _imgStickyBg.enabled = _userEvent.Data != null && userEvent.Data.Sticky > 0;
        }

        public void SetSelected(bool selected)
        {
            _imgSelected.enabled = selected;
        }
    }
}
