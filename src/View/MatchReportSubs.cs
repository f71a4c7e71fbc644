/*
 * Shows up to five substitute jerseys in slot order, each with a divider image of the same index
 * where one exists, and counts the slots in use. EnableNextJersey fills the next slot,
 * DisableLastJersey empties the most recent one, and DisableAll clears every slot and sets the
 * count back to zero.
 */
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class MatchReportSubs : ViewWidget
    {
        [SerializeField]
        private PlayerJersey[] _jerseys;
        [SerializeField]
        private Image[] _imgDividers;
        private int _jerseysused = 0;

        private const int MaxItems = 5;

        public void EnableNextJersey(IPlayerCardEntity player, MatchType matchType)
        {
            // Capacity is the smaller of the array length and MaxItems. Once the count reaches it,
            // further calls do nothing.
            var jerseys = (_jerseys.Length < MaxItems) ? _jerseys.Length : MaxItems;
            if (_jerseysused < jerseys)
            {
                PlayerJersey jersey = _jerseys[_jerseysused];
                // A null slot is still counted, so the next player goes into the slot after it.
                if (jersey != null)
                {
                    jersey.EnableJersey();
                    jersey.SetPlayer(player, matchType);

                    // A divider is enabled only when one exists at the same index, so there can be
                    // fewer dividers than jerseys.
                    if (_jerseysused < _imgDividers.Length)
                    {
                        _imgDividers[_jerseysused].enabled = true;
                    }
                }
                _jerseysused++;
            }
        }

        public void DisableLastJersey()
        {
            // The count is clamped at zero, so calling this with no jerseys in use disables slot 0
            // again.
            _jerseysused--;
            if (_jerseysused<0)
            {
                _jerseysused = 0;
            }

            _jerseys[_jerseysused].DisableJersey();

            if (_jerseysused < _imgDividers.Length)
            {
                _imgDividers[_jerseysused].enabled = false;
            }
        }

        public void DisableAll()
        {
            for(var i=0; i< _jerseys.Length;i++)
            {
                _jerseys[i].DisableJersey();

                if (i < _imgDividers.Length)
                {
                    _imgDividers[i].enabled = false;
                }
            }
            _jerseysused = 0;
        }

        public void ShowStrengthOnJersey(bool show = false)
        {
            for (var i = 0; i < _jerseys.Length; i++)
            {
                _jerseys[i].ShowStrengthOnJersey(show, FormationTypeEntity.PositionType.Off, true);
            }
        }
    }
}
