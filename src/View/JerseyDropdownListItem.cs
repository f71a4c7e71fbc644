/*
 * A dropdown row that also tints a jersey image to the colour of a position given as a string.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;
using strange.extensions.signal.impl;
using ArabicSupport;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.View
{
    public class JerseyDropdownListItem: DropdownListItem
    {
        [SerializeField]
        private PlayerJersey _playerJersey;

        public void SetJerseytype(string type)
        {
            // The string is converted to a position before the colour is set.
            _playerJersey.SetTypeColor(BasePlayerEntity.GetPositionFromString(type));
        }
    }
}
