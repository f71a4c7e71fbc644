/*
 * An input field that exposes its placeholder as a Text and lets code swap in another Text as the
 * placeholder.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class InputFieldWithTextPlaceholder : InputField
    {
        public Text TextPlaceholder
        {
            get { return placeholder.GetComponent<Text>(); }
        }

        public void SetTextPlaceholder(Text placeholderText)
        {
            // SetParent without a second argument keeps the Text's world position while moving it
            // under the field.
            placeholderText.transform.SetParent(transform);
            placeholder = placeholderText;
        }
    }
}
