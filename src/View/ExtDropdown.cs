/*
 * A dropdown that shows a default text while nothing real is chosen and can map each item to an
 * id. Ids is kept parallel to the items, so GetSelectedId returns the id at SelectedIndex. Picking
 * index 0 shows the default text and sets the button to its default look. Any other pick shows the
 * item and switches the button to delete, and the mini button then clears the choice through
 * Reset.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using ArabicSupport;

namespace ELVABEX.MVCS.View
{
    public class ExtDropdown : Dropdown
    {
        private string _defaultText;

        private List<string> _ids;

        public List<string> Ids
        {
            // The getter creates an empty list on first read, so callers can add ids without
            // setting a list.
            get { return GetIds(); }
            set { SetIds(value); }
        }

        protected List<string> GetIds()
        {
            return _ids ?? (_ids = new List<string>());
        }

        protected void SetIds(List<string> ids)
        {
            _ids = ids;
        }

        public bool IsDefaultSelected()
        {
            // This compares the shown text, so an item whose text equals the default also counts
            // as default.
            return TextSelected.text == _defaultText;
        }

        public string GetSelectedId()
        {
            // Returns empty when no ids were set or nothing is selected; a list shorter than the items
            // throws here.
            return _ids == null || SelectedIndex < 0 ? string.Empty : _ids[SelectedIndex];
        }

        public void SetDefaultText(string value)
        {
            _defaultText = value;
        }

        public void Reset()
        {
            SetBtnToDefault();
            SetSelectedText(_defaultText, false);
        }

        /// <summary>
        /// With asDefault set, the text also becomes the default that Reset and index 0 show.
        /// </summary>
        public void SetSelectedText(string value, bool asDefault = false)
        {
            base.SetSelectedText(value);
            if (asDefault)
            {
                SetDefaultText(value);
            }
        }

        protected override void OnDropListSelected(int index, string selected)
        {
            // Empty labels are ignored and leave the current pick unchanged.
            if (string.IsNullOrEmpty(selected))
            {
                return;
            }
            SelectedIndex = index;
            // Index 0 stands for the default entry and shows _defaultText instead of its item
            // text.
            TextSelected.text = index == 0 ? _defaultText : Items[SelectedIndex];
            if (index == 0)
            {
                SetBtnToDefault();
            }
            else
            {
                SetBtnToDelete();
            }
            OnChanged.Dispatch(SelectedIndex, selected);
        }

        public override void OnButtonClick()
        {
            OpenDropList();
        }

        /// <summary>
        /// Opens the list while the default is shown; otherwise it clears the current choice.
        /// </summary>
        public void OnMiniButtonClick()
        {
            if (IsDefaultSelected())
            {
                OpenDropList();
            }
            else
            {
                Reset();
            }
        }
    }
}
