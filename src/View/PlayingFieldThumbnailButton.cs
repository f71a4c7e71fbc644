using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// A selectable tile with a miniature pitch and a label, used to pick a formation, tactic or
    /// marking. A click dispatches OnClick and OnClickExtended (with the tile itself).
    /// </summary>
    public class PlayingFieldThumbnailButton : ViewWidget
    {
        public Signal OnClick = new Signal();

        public Signal<PlayingFieldThumbnailButton> OnClickExtended = new Signal<PlayingFieldThumbnailButton>();

        [SerializeField]
        private Button _button;

        [SerializeField]
        private PlayingFieldThumbnail _fieldThumbnail;

        [SerializeField]
        private Image _imgSelected;

        [SerializeField]
        private Image _imgLock;

        [SerializeField]
        private Image _imgSpecial;

        [SerializeField]
        private Text _txtLabel;

        public PlayingFieldThumbnail FieldThumbnail
        {
            get { return _fieldThumbnail; }
        }

        public bool Interactable
        {
            set { _button.interactable = value; }
        }

        protected override void Awake()
        {
            base.Awake();

            // Plain tiles until SetSpecialFormation or SetLock says otherwise.
            _imgLock.enabled = false;
            _imgSpecial.enabled = false;
        }

        protected override void Start()
        {
            base.Start();

            _button.onClick.AddListener(OnButtonClicked);
        }

        protected override void OnDestroy()
        {
            _button.onClick.RemoveListener(OnButtonClicked);

            base.OnDestroy();
        }

        public void SetLabel(string label)
        {
            _txtLabel.text = label;
        }

        public void SetSelected(bool selected)
        {
            _imgSelected.enabled = selected;
        }

        /// <summary>
        /// Marks the tile as a special formation.
        /// </summary>
        public void SetSpecialFormation()
        {
            _imgSpecial.enabled = true;
        }

        /// <summary>
        /// Locks the tile: it shows a lock and takes no clicks.
        /// </summary>
        public void SetLock()
        {
            _imgLock.enabled = true;
            _button.interactable = false;
        }

        private void OnButtonClicked()
        {
            OnClick.Dispatch();
            OnClickExtended.Dispatch(this);
        }
    }
}
