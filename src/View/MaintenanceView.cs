/*
 * Shows maintenance details. The info panel starts hidden on Awake, and SetData reveals it with
 * the message and the expiry, a Unix timestamp, formatted by the injected conversion.
 */
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class MaintenanceView : ScreenView
    {
        [SerializeField] private GameObject _pnlInfo;
        [SerializeField] private Text _txtInfo;
        [SerializeField] private Text _txtTimer;

        [Inject]
        public GameConversion Conversion { get; set; }

        [Inject]
        public GameTime GameTime { get; set; }

        protected override void Awake()
        {
            base.Awake();

            _pnlInfo.SetActive(false);
        }

        public void SetData(string info, uint expires)
        {
            _pnlInfo.SetActive(true);
            _txtInfo.text = info;
            // The timestamp becomes a DateTime first, then that is formatted as text.
            _txtTimer.text = Conversion.StampToDateTime(GameConversion.UnixTimestampToDateTime(expires));
        }
    }
}
