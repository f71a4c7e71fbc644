using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// A dropdown that picks a from–to range: the first list picks From out of Min to the upper
    /// bound, a second list then picks To from From upwards. The button shows the label until a
    /// range is chosen, then the range, e.g. "18 - 25".
    /// </summary>
    public class RangeDropdown : Dropdown
    {
        private string _label;

        private float _min;

        private float _max;

        private float? _maxAllowed;

        private bool _selectingTo;

        /// <summary>
        /// Decimal places of the values offered; the step between two values is one unit of the
        /// last place (0 gives whole numbers, 1 gives tenths).
        /// </summary>
        public int DecimalDigits { get; set; }

        public float From { get; set; }

        public float To { get; set; }

        public float Min
        {
            set { _min = value; }
        }

        public float Max
        {
            set { _max = value; }
        }

        /// <summary>
        /// Caps the values offered below Max.
        /// </summary>
        public float MaxAllowed
        {
            set { _maxAllowed = value; }
        }

        private float Upper
        {
            get { return _maxAllowed.HasValue ? Mathf.Min(_max, _maxAllowed.Value) : _max; }
        }

        /// <summary>
        /// Sets the label shown while no range is chosen.
        /// </summary>
        public new void SetSelectedText(string txt)
        {
            _label = txt;
            base.SetSelectedText(txt);
        }

        /// <summary>
        /// Back to the whole range from Min to Max and the label.
        /// </summary>
        public void Reset()
        {
            From = _min;
            To = _max;
            _selectingTo = false;
            SetBtnToDefault();
            TxtSelected.text = _label;
        }

        protected override void OpenDropList()
        {
            Items = BuildValues(_selectingTo ? From : _min, Upper);
            base.OpenDropList();
        }

        protected override void OnDropListSelected(int index, string selected)
        {
            if (string.IsNullOrEmpty(selected))
            {
                _selectingTo = false;
                return;
            }

            float value = float.Parse(selected, CultureInfo.InvariantCulture);
            if (!_selectingTo)
            {
                // The first pick is the lower bound; the list opens again for the upper one.
                From = value;
                if (To < From)
                {
                    To = From;
                }
                _selectingTo = true;
                OpenDropList();
                return;
            }

            To = value;
            _selectingTo = false;
            SelectedIndex = index;
            TxtSelected.text = Format(From) + " - " + Format(To);
            SetBtnToDelete();
            OnChanged.Dispatch(index, TxtSelected.text);
        }

        private List<string> BuildValues(float from, float to)
        {
            var values = new List<string>();
            float step = Mathf.Pow(10f, -DecimalDigits);
            int count = Mathf.RoundToInt((to - from) / step);
            for (int i = 0; i <= count; i++)
            {
                values.Add(Format(from + i * step));
            }
            return values;
        }

        private string Format(float value)
        {
            return value.ToString("F" + DecimalDigits, CultureInfo.InvariantCulture);
        }
    }
}
