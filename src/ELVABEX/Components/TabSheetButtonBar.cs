/*
 * Keeps a row of tab buttons and a SlideShow in step in both directions. Start wires each button's
 * click to SelectButtonAt and subscribes to the slide show's index changes, and OnDestroy undoes
 * both. Both paths record the highlighted index in _selectedIndex, which stops the echo of a click
 * from dispatching ButtonSelected a second time.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.Components
{
    /// <summary>
    /// The row of tab buttons over a slide show of sheets. A button click selects its sheet and
    /// dispatches ButtonSelected with its index; a swipe to another sheet highlights its button.
    /// </summary>
    public class TabSheetButtonBar : MonoBehaviour
    {
        public Signal<int> ButtonSelected = new Signal<int>();

        [SerializeField]
        private Button[] _buttons;

        [SerializeField]
        private SlideShow _slideShow;

        [SerializeField]
        private Color _colorSelected = Color.white;

        [SerializeField]
        private Color _colorUnselected = Color.grey;

        private int _selectedIndex = -1;

        protected void Start()
        {
            if (_buttons != null)
            {
                for (int i = 0; i < _buttons.Length; i++)
                {
                    // Each listener captures this per-iteration copy, so it selects its own button
                    // rather than the loop's final value of i.
                    int index = i;
                    _buttons[i].onClick.AddListener(() => SelectButtonAt(index));
                }
            }

            _slideShow.OnSlideIndexChanged.AddListener(OnSlideIndexChanged);
        }

        protected void OnDestroy()
        {
            if (_buttons != null)
            {
                foreach (Button button in _buttons)
                {
                    button.onClick.RemoveAllListeners();
                }
            }

            _slideShow.OnSlideIndexChanged.RemoveListener(OnSlideIndexChanged);
        }

        /// <summary>
        /// Highlights the button, shows its sheet and dispatches ButtonSelected.
        /// </summary>
        public void SelectButtonAt(int index)
        {
            Highlight(index);
            // Highlight has already set _selectedIndex to index, so when the slide show reports
            // this change, OnSlideIndexChanged skips it.
            _slideShow.SelectSlideAt(index, true, true);
            ButtonSelected.Dispatch(index);
        }

        private void OnSlideIndexChanged(int index, int previousIndex)
        {
            // Only a change the bar did not start, such as a swipe, gets past this check.
            if (index != _selectedIndex)
            {
                Highlight(index);
                ButtonSelected.Dispatch(index);
            }
        }

        private void Highlight(int index)
        {
            _selectedIndex = index;
            if (_buttons == null)
            {
                return;
            }

            for (int i = 0; i < _buttons.Length; i++)
            {
                _buttons[i].image.color = i == index ? _colorSelected : _colorUnselected;
            }
        }
    }
}
