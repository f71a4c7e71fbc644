/*
 * Forwards store button clicks as OnOpenStorePage, hooking the button in Start and unhooking it in
 * OnDestroy.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class VersionUpdateView : ScreenView
    {
        /// <summary>
        /// The mediator listens here and opens the store page.
        /// </summary>
        public Signal OnOpenStorePage = new Signal();
        [SerializeField] private Button _btnStorePage;

        protected override void Start()
        {
            base.Start();

            _btnStorePage.onClick.AddListener(OnClicked);
        }

        protected override void OnDestroy()
        {
            _btnStorePage.onClick.RemoveListener(OnClicked);

            base.OnDestroy();
        }

        private void OnClicked()
        {
            OnOpenStorePage.Dispatch();
        }
    }
}
