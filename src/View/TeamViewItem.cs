using System;
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// One squad row: number, name, position and two stat columns chosen by property index.
    /// Clicking reports the row's player.
    /// </summary>
    public class TeamViewItem : ViewWidget, IPointerClickHandler
    {
        /// <summary>
        /// The selectable stat columns. Each entry holds the loca key of its label ("label"), the
        /// player entity key ("prop") and the value type TeamAggregate.SortByKey sorts by ("type").
        /// </summary>
        public static readonly List<Dictionary<string, object>> Properties = new List<Dictionary<string, object>>
        {
            new Dictionary<string, object> {{"label", "label_strength"}, {"prop", "strength"}, {"type", typeof(float)}},
            new Dictionary<string, object> {{"label", "label_age"}, {"prop", "age"}, {"type", typeof(int)}},
            new Dictionary<string, object> {{"label", "label_form"}, {"prop", "prop_form"}, {"type", typeof(float)}},
            new Dictionary<string, object> {{"label", "label_freshness"}, {"prop", "prop_freshness"}, {"type", typeof(float)}},
            new Dictionary<string, object> {{"label", "label_stamina"}, {"prop", "prop_stamina"}, {"type", typeof(float)}},
            new Dictionary<string, object> {{"label", "label_experience"}, {"prop", "prop_experience"}, {"type", typeof(float)}},
            new Dictionary<string, object> {{"label", "label_goals"}, {"prop", "goals_season"}, {"type", typeof(int)}},
            new Dictionary<string, object> {{"label", "label_matches"}, {"prop", "matches_played_season"}, {"type", typeof(int)}}
        };

        public Signal<IPlayerMarketValuesEntity> OnPlayerClicked = new Signal<IPlayerMarketValuesEntity>();

        [SerializeField]
        private Image _imgBg;

        [SerializeField]
        private Text _txtNumber;

        [SerializeField]
        private Text _txtName;

        [SerializeField]
        private Text _txtPosition;

        [SerializeField]
        private Text _txtColumn1;

        [SerializeField]
        private Text _txtColumn2;

        private IPlayerMarketValuesEntity _player;

        public IPlayerMarketValuesEntity Player
        {
            get { return _player; }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnPlayerClicked.Dispatch(_player);
        }

        /// <summary>
        /// Shows the player; the index alternates the row background.
        /// </summary>
        public void SetPlayer(IPlayerMarketValuesEntity player, int index)
        {
            _imgBg.color = index % 2 == 0 ? ViewGlobals.ColorWhite : ViewGlobals.ColorDataGridRowOdd;
            UpdatePlayer(player);
        }

        public void UpdatePlayer(IPlayerMarketValuesEntity player)
        {
            _player = player;
            _txtNumber.text = player.TrikotNumber.ToString();
            _txtName.text = player.Firstname + " " + player.Surname;
            _txtPosition.text = player.TypeCurrent.ToString();
        }

        /// <summary>
        /// Fills the two stat columns with the properties at the given indices of Properties; an
        /// index out of range leaves its column empty.
        /// </summary>
        public void UpdateColumns(int column1PropIndex, int column2PropIndex)
        {
            _txtColumn1.text = GetColumnText(column1PropIndex);
            _txtColumn2.text = GetColumnText(column2PropIndex);
        }

        public IDictionary<string, object> GetPropertyData(int propIndex)
        {
            return Properties[propIndex];
        }

        private string GetColumnText(int propIndex)
        {
            var entity = _player as BasePlayerEntity;
            if (entity == null || propIndex < 0 || propIndex >= Properties.Count)
            {
                return string.Empty;
            }

            var prop = (string) Properties[propIndex]["prop"];
            if (!entity.ContainsKey(prop))
            {
                return string.Empty;
            }

            return (Type) Properties[propIndex]["type"] == typeof(float)
                       ? Mathf.RoundToInt(Convert.ToSingle(entity[prop])).ToString()
                       : Convert.ToString(entity[prop]);
        }
    }
}
