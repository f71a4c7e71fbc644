/*
 * Shows the five bench slots of a lineup, formation positions 12 to 16 (keeper 12, defender 13,
 * midfielder 14, winger 15, striker 16), each a bench GameObject paired with a PlayerJersey. Start
 * wires click and drop handlers on the bench objects according to the serialized flags. A click
 * raises ChangePosition with the slot's position index, its position type and the jersey's player.
 * A dropped jersey raises ChangePositionDirectly with the index and the dropped player. Either
 * SetupPlayers overload fills the jerseys from a formation and team, hides slots without a known
 * player, and then reapplies the last strength setting.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.View
{
    public class LineupBench : ViewWidget
    {
        /// <summary>
        /// Bench slot objects; their names decide which slot a click or drop hit, so they need
        /// distinct names.
        /// </summary>
        [SerializeField] GameObject _benchKeeper;
        [SerializeField] GameObject _benchDefender;
        [SerializeField] GameObject _benchWinger;
        [SerializeField] GameObject _benchMidfielder;
        [SerializeField] GameObject _benchStriker;

        /// <summary>
        /// Jerseys drawn on each slot, picked by Bench value in EnableJerseyOnPosition and
        /// DisableJerseyOnPosition.
        /// </summary>
        [SerializeField] PlayerJersey _jerseyKeeper;
        [SerializeField] PlayerJersey _jerseyDefender;
        [SerializeField] PlayerJersey _jerseyWinger;
        [SerializeField] PlayerJersey _jerseyMidfielder;
        [SerializeField] PlayerJersey _jerseyStriker;

        /// <summary>
        /// Set in the inspector; Start subscribes to clicks and drops only when these are true, so
        /// a bench with both false never raises its signals.
        /// </summary>
        [SerializeField] bool _isClickable;
        [SerializeField] bool _isDropTarget;
        /// <summary>
        /// Last value passed to ShowStrengthOnJersey, kept so SetupPlayers can reapply it after
        /// refilling the jerseys; false until first set.
        /// </summary>
        private bool _blnShowStrength;

        /// <summary>
        /// Raised on a click with the slot's position index (12 to 16), its position type and the
        /// player on that slot's jersey.
        /// </summary>
        public Signal<int, FormationTypeEntity.PositionType, IPlayerCardEntity> ChangePosition = new Signal<int, FormationTypeEntity.PositionType, IPlayerCardEntity>();

        /// <summary>
        /// Raised when a jersey is dropped on a slot, with that slot's position index and the
        /// dropped player.
        /// </summary>
        public Signal<int, IPlayerCardEntity> ChangePositionDirectly = new Signal<int, IPlayerCardEntity>();

        /// <summary>
        /// The order here has no link to position indices; SetupPlayers maps indices 12 to 16 to
        /// these values with a switch, and None selects no jersey.
        /// </summary>
        public enum Bench { Striker, Midfielder, Winger, Defender, Keeper, None };

        protected override void Start()
        {
            base.Start();

            // When clickable, every bench object must carry a LineupClickHandler, because the
            // GetComponent result is used directly.
            if (_isClickable == true)
            {
                LineupClickHandler handler;

                handler = _benchKeeper.GetComponent<LineupClickHandler>();
                handler.OnPositionClicked.AddListener(OnPointerClick);

                handler = _benchDefender.GetComponent<LineupClickHandler>();
                handler.OnPositionClicked.AddListener(OnPointerClick);

                handler = _benchMidfielder.GetComponent<LineupClickHandler>();
                handler.OnPositionClicked.AddListener(OnPointerClick);

                handler = _benchWinger.GetComponent<LineupClickHandler>();
                handler.OnPositionClicked.AddListener(OnPointerClick);

                handler = _benchStriker.GetComponent<LineupClickHandler>();
                handler.OnPositionClicked.AddListener(OnPointerClick);
            }
            // When a drop target, every bench object must likewise carry a
            // LineupJerseyDropHandler, which is marked as a target before its signal is
            // subscribed.
            if (_isDropTarget)
            {
                LineupJerseyDropHandler handler;

                handler = _benchKeeper.GetComponent<LineupJerseyDropHandler>();
                handler.SetDropTarget(_isDropTarget);
                handler.OnJerseyDraggedOnBench.AddListener(OnJerseyDroppedOnBench);

                handler = _benchDefender.GetComponent<LineupJerseyDropHandler>();
                handler.SetDropTarget(_isDropTarget);
                handler.OnJerseyDraggedOnBench.AddListener(OnJerseyDroppedOnBench);

                handler = _benchMidfielder.GetComponent<LineupJerseyDropHandler>();
                handler.SetDropTarget(_isDropTarget);
                handler.OnJerseyDraggedOnBench.AddListener(OnJerseyDroppedOnBench);

                handler = _benchWinger.GetComponent<LineupJerseyDropHandler>();
                handler.SetDropTarget(_isDropTarget);
                handler.OnJerseyDraggedOnBench.AddListener(OnJerseyDroppedOnBench);

                handler = _benchStriker.GetComponent<LineupJerseyDropHandler>();
                handler.SetDropTarget(_isDropTarget);
                handler.OnJerseyDraggedOnBench.AddListener(OnJerseyDroppedOnBench);
            }
        }

        /// <summary>
        /// Bench.None matches no case, so the jersey stays null and nothing is shown.
        /// </summary>
        private void EnableJerseyOnPosition(Bench benchPos, IPlayerCardEntity player, MatchType matchType)
        {
            PlayerJersey jersey = null;
            switch (benchPos)
            {
                case Bench.Striker:
                    jersey = _jerseyStriker;
                    break;
                case Bench.Midfielder:
                    jersey = _jerseyMidfielder;
                    break;
                case Bench.Winger:
                    jersey = _jerseyWinger;
                    break;
                case Bench.Defender:
                    jersey = _jerseyDefender;
                    break;
                case Bench.Keeper:
                    jersey = _jerseyKeeper;
                    break;
            }
            if (jersey != null)
            {
                jersey.EnableJersey();
                jersey.SetPlayer(player, matchType);
            }
        }

        /// <summary>
        /// Bench.None matches no case and disables nothing.
        /// </summary>
        private void DisableJerseyOnPosition(Bench benchPos)
        {
            switch (benchPos)
            {
                case Bench.Striker:
                    _jerseyStriker.DisableJersey();
                    break;
                case Bench.Midfielder:
                    _jerseyMidfielder.DisableJersey();
                    break;
                case Bench.Winger:
                    _jerseyWinger.DisableJersey();
                    break;
                case Bench.Defender:
                    _jerseyDefender.DisableJersey();
                    break;
                case Bench.Keeper:
                    _jerseyKeeper.DisableJersey();
                    break;
            }
        }

        public void DisableAllPlayers()
        {
            DisableJerseyOnPosition(Bench.Keeper);
            DisableJerseyOnPosition(Bench.Defender);
            DisableJerseyOnPosition(Bench.Midfielder);
            DisableJerseyOnPosition(Bench.Winger);
            DisableJerseyOnPosition(Bench.Striker);
        }

        /// <summary>
        /// Each jersey receives the flag together with the position type of its own slot; calling
        /// with no argument hides the strengths.
        /// </summary>
        public void ShowStrengthOnJersey( bool show = false )
        {
            _blnShowStrength = show;
            _jerseyStriker.ShowStrengthOnJersey( show, FormationTypeEntity.PositionType.Off, true, 0 );
            _jerseyMidfielder.ShowStrengthOnJersey( show, FormationTypeEntity.PositionType.Mid, true, 0 );
            _jerseyWinger.ShowStrengthOnJersey( show, FormationTypeEntity.PositionType.Wng, true, 0 );
            _jerseyDefender.ShowStrengthOnJersey( show, FormationTypeEntity.PositionType.Def, true, 0 );
            _jerseyKeeper.ShowStrengthOnJersey( show, FormationTypeEntity.PositionType.Kep, true, 0 );
        }

        /************************* User interface handling *************************/

        // Bench position clicked
        public void OnPointerClick(GameObject positionObject)
        {
            // Each slot is tested by object name in a separate if, and a name that matches no
            // bench slot dispatches nothing. The indices follow the same mapping as SetupPlayers:
            // striker 16, midfielder 14, winger 15, defender 13, keeper 12.
            if (positionObject.name == _benchStriker.name)
            {
                PlayerJersey currentPlayer = _jerseyStriker;
                // This only checks that the jersey field is assigned; the dispatched player is
                // whatever GetPlayer returns for that jersey.
                if (currentPlayer != null)
                {
                    ChangePosition.Dispatch(16, FormationTypeEntity.PositionType.Off, currentPlayer.GetPlayer());
                }
            }
            if (positionObject.name == _benchMidfielder.name)
            {
                PlayerJersey currentPlayer = _jerseyMidfielder;
                if (currentPlayer != null)
                {
                    ChangePosition.Dispatch(14, FormationTypeEntity.PositionType.Mid, currentPlayer.GetPlayer());
                }
            }
            if (positionObject.name == _benchWinger.name)
            {
                PlayerJersey currentPlayer = _jerseyWinger;
                if (currentPlayer != null)
                {
                    ChangePosition.Dispatch(15, FormationTypeEntity.PositionType.Wng, currentPlayer.GetPlayer());
                }
            }
            if (positionObject.name == _benchDefender.name)
            {
                PlayerJersey currentPlayer = _jerseyDefender;
                if (currentPlayer != null)
                {
                    ChangePosition.Dispatch(13, FormationTypeEntity.PositionType.Def, currentPlayer.GetPlayer());
                }
            }
            if (positionObject.name == _benchKeeper.name)
            {
                PlayerJersey currentPlayer = _jerseyKeeper;
                if (currentPlayer != null)
                {
                    ChangePosition.Dispatch(12, FormationTypeEntity.PositionType.Kep, currentPlayer.GetPlayer());
                }
            }
        }

        // Set the player icons on the bench
        public void SetupPlayers(FormationEntity formation, TeamAggregate players, MatchType matchType)
        {
            // Walks positions 12 to 16; for example, 14 maps to Bench.Midfielder and reads the
            // formation's player at position 14.
            for (int index = 12; index <= 16; index++)
            {
                Bench benchPos = Bench.None;
                switch (index)
                {
                    case 12:
                        benchPos = Bench.Keeper;
                        break;
                    case 13:
                        benchPos = Bench.Defender;
                        break;
                    case 14:
                        benchPos = Bench.Midfielder;
                        break;
                    case 15:
                        benchPos = Bench.Winger;
                        break;
                    case 16:
                        benchPos = Bench.Striker;
                        break;
                }
                string playerId = formation.GetPlayerIdByPosition(index);
                // A slot with no assigned player id is hidden.
                if (playerId == null)
                {
                    DisableJerseyOnPosition(benchPos);
                }
                else
                {
                    // If the id is not found in the team, or the result is not an
                    // IPlayerCardEntity, the slot is hidden as well.
                    IPlayerCardEntity player = players.GetPlayerByPlayerId(playerId) as IPlayerCardEntity;
                    if (player != null)
                    {
                        EnableJerseyOnPosition(benchPos, player, matchType);
                    }
                    else
                    {
                        DisableJerseyOnPosition(benchPos);
                    }
                }
            }
            // Refilled jerseys get the strength display that was last chosen.
            ShowStrengthOnJersey( _blnShowStrength );
        }

        public void OnDroppedRoleOnPosition( FormationEntity.SpecialRoles role, GameObject positionObject )
        {
        }

        /// <summary>
        /// Uses the same name matching and index mapping as OnPointerClick, but forwards the
        /// dropped player instead of the one on the jersey.
        /// </summary>
        public void OnJerseyDroppedOnBench(GameObject dropobject, IPlayerCardEntity player)
        {
            if (dropobject.name == _benchStriker.name)
            {
                ChangePositionDirectly.Dispatch(16, player);
            }
            if (dropobject.name == _benchMidfielder.name)
            {
                ChangePositionDirectly.Dispatch(14, player);
            }
            if (dropobject.name == _benchWinger.name)
            {
                ChangePositionDirectly.Dispatch(15, player);
            }
            if (dropobject.name == _benchDefender.name)
            {
                ChangePositionDirectly.Dispatch(13, player);
            }
            if (dropobject.name == _benchKeeper.name)
            {
                ChangePositionDirectly.Dispatch(12, player);
            }
        }
        /// <summary>
        /// Same flow as the FormationEntity overload, but the ids come from the value object's
        /// PlayerIds array.
        /// </summary>
        public void SetupPlayers(SetFormationVo formation, TeamAggregate players, MatchType matchType)
        {
            for (int index = 12; index <= 16; index++)
            {
                Bench benchPos = Bench.None;

                switch (index)
                {
                    case 12:
                        benchPos = Bench.Keeper;
                        break;
                    case 13:
                        benchPos = Bench.Defender;
                        break;
                    case 14:
                        benchPos = Bench.Midfielder;
                        break;
                    case 15:
                        benchPos = Bench.Winger;
                        break;
                    case 16:
                        benchPos = Bench.Striker;
                        break;
                }

                // PlayerIds is zero-based, so position 12 reads PlayerIds[11] and 16 reads
                // PlayerIds[15]; the array must hold at least 16 entries.
                string playerId = formation.PlayerIds[index-1];
                if ( playerId == null )
                {
                    DisableJerseyOnPosition(benchPos);
                }
                else
                {
                    IPlayerCardEntity player = players.GetPlayerByPlayerId(playerId) as IPlayerCardEntity;
                    if (player != null)
                    {
                        EnableJerseyOnPosition(benchPos, player, matchType);
                    }
                    else
                    {
                        DisableJerseyOnPosition(benchPos);
                    }
                }
            }

            // As in the other overload, the last chosen strength display is reapplied to the
            // refilled jerseys.
            ShowStrengthOnJersey(_blnShowStrength);
        }

    }
}
