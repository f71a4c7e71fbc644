/*
 * A dropdown row that shows two separate texts and reports them as one label.
 */
using ArabicSupport;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using strange.extensions.signal.impl;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class DropdownListDoubleItem: DropdownListItem
    {
        [FormerlySerializedAs("TxtItem1")]
        [SerializeField]
        private Text _txtItem1;

        [SerializeField]
        [FormerlySerializedAs("TxtItem2")]
        private Text _txtItem2;

        public void SetText(string itemText1, string itemText2)
        {
            _txtItem1.text = itemText1;
            _txtItem2.text = itemText2;
            // The label sent with OnSelected joins both texts with one space, so "A" and "B" give
            // "A B".
            Label = string.Format("{0} {1}", itemText1, itemText2);
        }
    }
}
