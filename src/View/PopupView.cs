using ELVABEX.MVCS.Controller;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// The one modal message box, made once at startup under the context root: header, message,
    /// an optional image, a close button and, for a card to pick, a select button. Its mediator
    /// decides what it shows and when.
    /// </summary>
    public class PopupView : ViewWidget
    {
        public Signal OnClose = new Signal();

        public Signal OnSelect = new Signal();

        [Inject]
        public IAssetManager AssetManager { get; set; }

        [SerializeField]
        private Button _btnClose;

        [SerializeField]
        private Button _btnSelect;

        [SerializeField]
        private Image _imgIcon;

        [SerializeField]
        private Text _txtHeader;

        [SerializeField]
        private Text _txtMessage;

        protected override void Start()
        {
            base.Start();

            _btnClose.onClick.AddListener(OnCloseClicked);
            _btnSelect.onClick.AddListener(OnSelectClicked);
        }

        protected override void OnDestroy()
        {
            _btnClose.onClick.RemoveListener(OnCloseClicked);
            _btnSelect.onClick.RemoveListener(OnSelectClicked);

            base.OnDestroy();
        }

        /// <summary>
        /// Fills the box; warnings get a red header, and the image is an asset sprite name (none
        /// hides it).
        /// </summary>
        public void SetData(ShowPopupVo vo)
        {
            _txtHeader.text = vo.Header;
            _txtHeader.color = vo.IsWarning ? ViewGlobals.ColorRed : ViewGlobals.ColorBlack;
            _txtMessage.text = vo.Message;

            bool hasImage = !string.IsNullOrEmpty(vo.ImageUrl);
            _imgIcon.enabled = hasImage;
            if (hasImage)
            {
                _imgIcon.sprite = AssetManager.GetSprite(vo.ImageUrl);
            }
        }

        /// <summary>
        /// Shows or hides the button that picks what the popup shows (a card from the deck).
        /// </summary>
        public void SetSelectable(bool selectable)
        {
            _btnSelect.gameObject.SetActive(selectable);
        }

        private void OnCloseClicked()
        {
            OnClose.Dispatch();
        }

        private void OnSelectClicked()
        {
            OnSelect.Dispatch();
        }
    }
}
