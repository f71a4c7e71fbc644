/*
 * Drives the lineup position markers on the playing field. Each element of _positions is expected
 * to be named "Pos" plus its 1-based number, to hold a PlayerJersey and at least three Images in
 * child order (overlay, hover, border), and may carry drop and click handlers. Public methods find
 * a marker by that name and change its jersey, special roles, rating, colour or place. DyePosition
 * also records the position type at the same index in _positionTypes, and both the click handling
 * and the strength display read it back. Input arrives through the handler listeners wired in
 * Start and leaves through three signals.
 */
using ELVABEX.Components;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class PlayingFieldPositionOverlay : ViewWidget
    {
        #region PUBLIC PROPERTIES

        /// <summary>
        /// Raised by OnPointerClick with the 1-based position number, the position type recorded
        /// for it and the player currently on its jersey.
        /// </summary>
        public Signal<int, FormationTypeEntity.PositionType, IPlayerCardEntity> ChangePosition = new Signal<int, FormationTypeEntity.PositionType, IPlayerCardEntity>();

        /// <summary>
        /// Unlike the other signals, this one carries the 0-based array index of the position.
        /// </summary>
        public Signal<FormationEntity.SpecialRoles, int> ChangeRole = new Signal<FormationEntity.SpecialRoles, int>();
        /// <summary>
        /// Carries the 1-based position number and the player whose jersey was dropped there.
        /// </summary>
        public Signal<int, IPlayerCardEntity> ChangePositionDirectly = new Signal<int, IPlayerCardEntity>();
        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Handlers are looked up on the position objects themselves. Positions without a drop or
        /// click handler simply get no listener.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            for (var i = 0; i < _positions.Length; i++)
            {
                var jerseyDropHandler = _positions[i].GetComponent<LineupJerseyDropHandler>();
                if (jerseyDropHandler != null)
                {
                    jerseyDropHandler.OnRoleDroppedOnPosition.AddListener(OnDroppedRoleOnPosition);
                    jerseyDropHandler.OnJerseyDraggedOnPlayfield.AddListener(OnJerseyDroppedOnPlayfield);
                }

                var clickHandler = _positions[i].GetComponent<LineupClickHandler>();
                if (clickHandler != null)
                {
                    clickHandler.OnPositionClicked.AddListener(OnPointerClick);
                }
            }
        }

        /// <summary>
        /// Every position must contain a PlayerJersey and at least three Images. Images 0, 1 and 2,
        /// in hierarchy order, are treated as the overlay, the hover image and the border.
        /// </summary>
        public void DisablePositions()
        {
            for (var i = 0; i < _positions.Length; i++)
            {
                var j = _positions[i].GetComponentInChildren<PlayerJersey>();
                j.DisableJersey();

                var images = _positions[i].GetComponentsInChildren<Image>();
                Image overlay = images[0];
                overlay.enabled = false;

                Image hoving = images[1];
                hoving.enabled = false;

                Image border = images[2];
                border.enabled = false;
            }
        }

        /// <summary>
        /// This is the counterpart of DisablePositions, with the same requirements on each
        /// position's children.
        /// </summary>
        public void EnablePositions()
        {
            for (var i = 0; i < _positions.Length; i++)
            {
                Image[] images = _positions[i].GetComponentsInChildren<Image>();
                Image overlay = images[0];
                overlay.enabled = true;

                Image hoving = images[1];
                hoving.enabled = true;

                Image border = images[2];
                border.enabled = true;

                var j = _positions[i].GetComponentInChildren<PlayerJersey>();
                j.EnableJersey();
            }
        }

        /// <summary>
        /// The uint is formatted into the name, so position 3 looks for "Pos3". Unlike the jersey
        /// methods, there is no 1..11 range check; an unmatched number does nothing.
        /// </summary>
        public void EnableSpecialRoleOnPosition(uint position, FormationEntity.SpecialRoles role)
        {
            for (var i = 0; i < _positions.Length; i++)
            {
                if (_positions[i].name == ("Pos" + position))
                {
                    var jersey = _positions[i].GetComponentInChildren<PlayerJersey>();
                    if (jersey != null)
                    {
                        jersey.EnableSpecialRole(role);
                    }
                    break;
                }
            }
        }

        public void SetRatingOnPosition(uint position, string rating)
        {
            for (var i = 0; i < _positions.Length; i++)
            {
                if (_positions[i].name == ("Pos" + position))
                {
                    var jersey = _positions[i].GetComponentInChildren<PlayerJersey>();
                    if (jersey != null)
                    {
                        // A rating of "0" is skipped, so any rating already shown on the jersey
                        // stays as it was.
                        if (rating != "0")
                        {
                            jersey.EnableRating(rating);
                        }
                    }
                    break;
                }
            }
        }

        public void DisableSpecialRoleOnPosition(uint position, FormationEntity.SpecialRoles role)
        {
            for (var i = 0; i < _positions.Length; i++)
            {
                if (_positions[i].name == ("Pos" + position))
                {
                    var jersey = _positions[i].GetComponentInChildren<PlayerJersey>();
                    if (jersey != null)
                    {
                        jersey.DisableSpecialRole(role);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Clears the four roles one by one. Each call repeats the name lookup.
        /// </summary>
        public void DisableAllSpecialRolesOnPosition(uint position)
        {
            DisableSpecialRoleOnPosition(position, FormationEntity.SpecialRoles.Captain);
            DisableSpecialRoleOnPosition(position, FormationEntity.SpecialRoles.Freekick);
            DisableSpecialRoleOnPosition(position, FormationEntity.SpecialRoles.Corner);
            DisableSpecialRoleOnPosition(position, FormationEntity.SpecialRoles.Penalty);
        }

        public void EnableJerseyOnPosition(uint position, IPlayerCardEntity player, MatchType matchType)
        {
            // Only numbers 1 to 11 are accepted. Anything else returns without a change.
            if (position < 1 || position > 11)
            {
                return;
            }

            for (var i = 0; i < _positions.Length; i++)
            {
                if (_positions[i].name == ("Pos" + position))
                {
                    var jersey = _positions[i].GetComponentInChildren<PlayerJersey>();
                    if (jersey != null)
                    {
                        jersey.EnableJersey();
                        jersey.SetPlayer(player, matchType);
                    }
                    break;
                }
            }
        }

        public void DisableJerseyOnPosition(uint position)
        {
            if (position < 1 || position > 11)
            {
                return;
            }

            for (var i = 0; i < _positions.Length; i++)
            {
                if (_positions[i].name == ("Pos" + position))
                {
                    var jersey = _positions[i].GetComponentInChildren<PlayerJersey>();
                    if (jersey != null)
                    {
                        jersey.DisableJersey();
                    }
                    break;
                }
            }
        }

        public void MovePositionToCoordinates(uint position, Vector2 coordinates)
        {
            if (position < 1 || position > 11)
            {
                return;
            }

            for (var i = 0; i < _positions.Length; i++)
            {
                if (_positions[i].name == ("Pos" + position))
                {
                    var rectTransform = (RectTransform) _positions[i].transform;
                    // The given coordinates are treated as the marker's centre, so half the
                    // marker's size is subtracted. A marker of 80x100 placed at (300, 200) gets
                    // the anchored position (260, 150).
                    var offsetCoordinates = new Vector2(coordinates[0] - rectTransform.sizeDelta.x * 0.5f, coordinates[1] - rectTransform.sizeDelta.y * 0.5f);
                    rectTransform.anchoredPosition = offsetCoordinates;
                    return;
                }
            }
        }

        /// <summary>
        /// Each jersey gets the type recorded by DyePosition and its current x position. A position
        /// that has never been dyed still holds the enum's default value.
        /// </summary>
        public void ShowStrengthOnJersey(bool show)
        {
            for (var i = 0; i < _positions.Length; i++)
            {
                var jersey = _positions[i].GetComponentInChildren<PlayerJersey>();
                var rectTransform = (RectTransform) _positions[i].transform;
                float PosX = rectTransform.anchoredPosition.x;
                if (jersey != null)
                {
                    jersey.ShowStrengthOnJersey(show, _positionTypes[i], false, PosX);
                }
            }
        }

        public void DyePosition(uint position, FormationTypeEntity.PositionType positionType)
        {
            if (position < 1 || position > 11)
            {
                return;
            }

            for (var i = 0; i < _positions.Length; i++)
            {
                if (_positions[i].name == ("Pos" + position))
                {
                    // The type is recorded at the array index, not the position number, so the
                    // index and the name must refer to the same marker.
                    _positionTypes[i] = positionType;

                    Image[] images = _positions[i].GetComponentsInChildren<Image>();
                    Image overlay = images[0];
                    Color overlayColor = overlay.color;

                    // The hover image is made transparent first, so single types hide it. Dual
                    // types show their first part on the hover image at full alpha and their
                    // second part on the overlay; DefWng, for example, gives a defender-coloured
                    // hover and a winger-coloured overlay.
                    Image hoving = images[1];
                    Color hovingColor = hoving.color;
                    hovingColor.a = 0;

                    // Types not listed here keep the overlay's current colour.
                    switch (positionType)
                    {
                        case FormationTypeEntity.PositionType.Kep:
                            overlayColor = ViewGlobals.ColorPlayerKeeper;
                            break;
                        case FormationTypeEntity.PositionType.Def:
                            overlayColor = ViewGlobals.ColorPlayerDefender;
                            break;
                        case FormationTypeEntity.PositionType.Mid:
                            overlayColor = ViewGlobals.ColorPlayerMidfielder;
                            break;
                        case FormationTypeEntity.PositionType.Wng:
                            overlayColor = ViewGlobals.ColorPlayerWinger;
                            break;
                        case FormationTypeEntity.PositionType.Off:
                            overlayColor = ViewGlobals.ColorPlayerStriker;
                            break;

                        case FormationTypeEntity.PositionType.DefWng:
                            hovingColor = ViewGlobals.ColorPlayerDefender;
                            hovingColor.a = 1f;
                            overlayColor = ViewGlobals.ColorPlayerWinger;
                            break;
                        case FormationTypeEntity.PositionType.DefMid:
                            hovingColor = ViewGlobals.ColorPlayerDefender;
                            hovingColor.a = 1f;
                            overlayColor = ViewGlobals.ColorPlayerMidfielder;
                            break;
                        case FormationTypeEntity.PositionType.MidWng:
                            hovingColor = ViewGlobals.ColorPlayerMidfielder;
                            hovingColor.a = 1f;
                            overlayColor = ViewGlobals.ColorPlayerWinger;
                            break;
                        case FormationTypeEntity.PositionType.MidOff:
                            hovingColor = ViewGlobals.ColorPlayerMidfielder;
                            hovingColor.a = 1f;
                            overlayColor = ViewGlobals.ColorPlayerStriker;
                            break;
                        case FormationTypeEntity.PositionType.WngOff:
                            hovingColor = ViewGlobals.ColorPlayerWinger;
                            hovingColor.a = 1f;
                            overlayColor = ViewGlobals.ColorPlayerStriker;
                            break;
                    }

                    overlay.color = overlayColor;
                    hoving.color = hovingColor;
                    break;
                }
            }
        }

        /// <summary>
        /// Finds the drop handler on the marker or any of its children, and toggles drop acceptance
        /// on every marker.
        /// </summary>
        public void SetPositionsAsDroptarget(bool isDropTarget)
        {
            for (var i = 0; i < _positions.Length; i++)
            {
                var jerseyDropHandler = _positions[i].GetComponentInChildren<LineupJerseyDropHandler>();
                if (jerseyDropHandler != null)
                {
                    jerseyDropHandler.SetDropTarget(isDropTarget);
                }
            }
        }

        /// <summary>
        /// The loop does not break, so every marker sharing the dropped object's name causes a
        /// dispatch. The 0-based index is sent.
        /// </summary>
        public void OnDroppedRoleOnPosition(FormationEntity.SpecialRoles role, GameObject positionObject)
        {
            for (var i = 0; i < _positions.Length; i++)
            {
                if (_positions[i].name == positionObject.name)
                {
                    ChangeRole.Dispatch(role, i);
                }
            }
        }

        public void OnJerseyDroppedOnPlayfield(GameObject dropObject, IPlayerCardEntity player)
        {
            for (var i = 0; i < _positions.Length; i++)
            {
                if (_positions[i].name == dropObject.name)
                {
                    // The position is sent as the 1-based number i + 1.
                    ChangePositionDirectly.Dispatch(i+1, player);
                }
            }
        }

        public void OnPointerClick(GameObject positionObject)
        {
            for (var i = 0; i < _positions.Length; i++)
            {
                if (_positions[i].name == positionObject.name)
                {
                    var jersey = _positions[i].GetComponentInChildren<PlayerJersey>();
                    if (jersey != null)
                    {
                        // The dispatch is skipped when the marker has no jersey, but the search
                        // still ends at the first name match.
                        ChangePosition.Dispatch(i+1, _positionTypes[i], jersey.GetPlayer());
                    }

                    return;
                }
            }
        }
            

        /// <summary>
        /// Converts the array index to a position number and then looks it up again by "Pos" plus
        /// that number. The change therefore lands on the right marker only if element i is named
        /// "Pos" followed by i + 1. A null player clears the jersey.
        /// </summary>
        public void ChangePlayerOnPosition(string gameObjectName, MatchType matchType, IPlayerCardEntity player = null)
        {
            for (uint i = 0; i < _positions.Length; i++)
            {
                if (_positions[i].name == gameObjectName)
                {
                    uint position = i + 1;

                    if (player == null)
                    {
                        DisableJerseyOnPosition(position);
                    }
                    else
                    {
                        EnableJerseyOnPosition(position, player, matchType);
                    }
                }
            }
        }
        #endregion

        #region INSPECTOR PROPERTIES

        /// <summary> 
        /// Overlays used for showing a lineup position on the field. Position 1 is the
        /// first overlay in the inspector; grouped by defense, midfield, attack.
        /// </summary>
        [SerializeField]
        private GameObject[] _positions = null;

        #endregion

        #region MEMBERS

        /// <summary> 
        /// Enums for position types, indexes correspond to _positions.
        /// </summary>
        private readonly FormationTypeEntity.PositionType[] _positionTypes = new FormationTypeEntity.PositionType[11];

        #endregion
    }
}
