/*
 * Shows a localized clarification notice and reports acceptance. Start fills the text from two
 * localization keys and wires the button, and a click raises AcceptSignal for the mediator;
 * OnDestroy unhooks the button.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class ClarificationView : ScreenView
    {
        public Signal AcceptSignal = new Signal();
        [SerializeField] private Button _btnAccept;
        [SerializeField] private Text _txtInfo;

        [Inject]
        public GameLoca Loca { get; set; }

        protected override void Start() 
        {
            base.Start();

            _btnAccept.onClick.AddListener(OnClicked);

            _txtInfo.text = Loca.GetText("text_clarification");
            // The second key's text goes below the first, after a blank line.
            _txtInfo.text += "\n\n" + Loca.GetText("text_clarification_url");
        }

        protected override void OnDestroy() 
        {
            _btnAccept.onClick.RemoveListener(OnClicked);

            base.OnDestroy();
        }

        private void OnClicked()
        {
            AcceptSignal.Dispatch();
        }
    }
}
