/*
 * A single dropdown row that turns pointer presses and clicks into signals carrying its Index, and
 * switches its background between a normal and a highlight colour. The owning list sets Index and
 * the text and listens to both signals. On a press the list resets the other rows, and a click
 * reports the selection.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using ArabicSupport;

namespace ELVABEX.MVCS.View
{
    public class DropdownListItem: ViewWidget, IPointerClickHandler, IPointerDownHandler
    {
        public readonly Signal<int, string> OnSelected = new Signal<int, string>();
        public readonly Signal<int> OnMouseDown = new Signal<int>();

        public int Index { get; set; }
        public string Label { get; protected set; }
        public Color InitialColor = ViewGlobals.ColorWhite;

        public Color SelectColor = ViewGlobals.ColorGreen;

        [SerializeField]
        [FormerlySerializedAs("ImgBg")]
        private Image _imgBg;

        [FormerlySerializedAs("TxtItem")]
        [SerializeField]
        private Text _txtItem;

        public void OnPointerClick(PointerEventData eventData)
        {
            // Label is whatever SetText last stored, and null before any SetText.
            OnSelected.Dispatch(Index, Label);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // The signal goes out first so the list clears the other rows, then this row
            // highlights itself.
            OnMouseDown.Dispatch(Index);
            Select();
        }

        public void SetText(string itemText)
        {
            // One assignment sets both the visible text and the label sent on click.
            _txtItem.text = Label = itemText;
        }

        public void Select()
        {
            _imgBg.color = SelectColor;
        }

        public void Reset()
        {
            _imgBg.color = InitialColor;
        }

        protected override void OnDestroy()
        {
            // Drops all listeners, including the list's, so a destroyed row cannot call back.
            OnSelected.RemoveAllListeners();
            OnMouseDown.RemoveAllListeners();
            base.OnDestroy();
        }
    }
}
