/*
 * Shows a player's birthday with age, preferred foot, height, nature, position and strength, with
 * labels localized through GameLoca and formats taken from GameConversion and the stored config.
 */
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class PlayerDetailInfoSheet : ViewWidget
    {
        [Inject]
        public GameConversion Conversion { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        private IPlayerCardEntity _player;

        [SerializeField]
        private Text _txtBirthday;

        [SerializeField]
        private Text _txtFoot;

        [SerializeField]
        private Text _txtHeight;

        [SerializeField]
        private Text _txtNature;

        [SerializeField]
        private Text _txtPosition;

        [SerializeField]
        private Text _txtStrength;

        /// <summary>
        /// With a null player nothing is written, and the previous texts remain.
        /// </summary>
        public void SetData(IPlayerCardEntity player)
        {
            _player = player;

            if (player != null)
                SetProps();
        }

        private void SetProps()
        {
            // The date pattern is chosen from Constants.DateFormatShortPatterns by the language
            // config's DateFormatIndex, and the age follows in parentheses.
            _txtBirthday.text = _player.BirthdayDateTime.ToString(Constants.DateFormatShortPatterns[DataStorage.Get<ConfigLangEntity>().DateFormatIndex]) + " (" + _player.Age + ")";
            _txtFoot.text = Loca.GetText(_player.GetLabelForFoot());
            _txtHeight.text = Conversion.NumToHeight(_player.Height);
            // The player config maps the nature string to a text id before it is localized.
            _txtNature.text = Loca.GetText(DataStorage.Get<ConfigPlayerEntity>().GetNatureTmxId(_player.NatureAsString));
            _txtPosition.text = Loca.GetText(_player.GetLabelForCurrentType());
            // Strength is shown with one decimal place after an average sign.
            _txtStrength.text = string.Format("Ø {0}", Conversion.NumToString(_player.Strength, 1));
        }
    }
}
