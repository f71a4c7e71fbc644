/*
 * Shows one team's lineup as it stood at the end of a match. SetData stores the formation, team,
 * match, events and side. It then mirrors the quadrant strengths when the team is the second club.
 * SetCardsAndInjuries marks players with injury and card statuses, and it edits the passed
 * formation in place: sent-off and substituted players are taken off, and incoming substitutes are
 * moved on. The pitch widget, bench and labels are filled from that edited formation. A toggle
 * registered in Start and removed in OnDestroy switches the jerseys between strength and number.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class MatchReportFormationSheet : ScreenView
    {
        [SerializeField]
        private LineupBench _bench;

        [SerializeField]
        private PlayingFieldWidget _playingFieldWidget;

        [SerializeField]
        private Text _txtLineup;

        [SerializeField]
        private Text _txtStrength;

        [SerializeField]
        private Text _txtJerseyStrength;

        [SerializeField]
        private Text _txtJerseyNumber;

        [SerializeField]
        private MatchReportSubs _matchReportSubs;

        [SerializeField]
        private UnityEngine.UI.ToggleSwitch _toggleJerseyTxt;
     
        private FormationEntity _formation;
        private TeamAggregate _team;
        private MatchEntity _match;
        private KeyEventEntity[] _keyEvents;
        /// <summary>
        /// Compared with each KeyEventEntity.Side to pick only this team's events.
        /// </summary>
        private int _side;
        /// <summary>
        /// Looked up once on the first SetData call and reused afterwards.
        /// </summary>
        private FormationTypesAggregate _formationTypes;

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        protected override void Start()
        {
            base.Start();
            _toggleJerseyTxt.onValueChanged.AddListener(OnToggleJerseyText);
        }

        protected override void OnDestroy()
        {
            _toggleJerseyTxt.onValueChanged.RemoveListener(OnToggleJerseyText);
            base.OnDestroy();
        }

        public void SetData(FormationEntity formation, TeamAggregate team, MatchEntity match, KeyEventEntity[] keyEvents, int side)
        {
            _formation = formation;
            _team = team;
            _match = match;
            _keyEvents = keyEvents;
            _side = side;

            // Clears the substitute jerseys first, because SetCardsAndInjuries enables one for
            // each player it takes off the formation.
            _matchReportSubs.DisableAll();

            var matchType = match.MatchType;

            if (_formationTypes == null)
            {
                _formationTypes = DataStorage.Get<FormationTypesAggregate>();
            }
            // Index 0 is never written in the away branch, so for the second club it stays 0.
            // Quadrants use indexes 1 to 9.
            float[] influenceFactors = new float[10];
            // turn quadrand strengths around when away team
            if (team.ClubId == match.Club2Id)
            {
                // Mirrors the field for the second club: quadrant i moves to 10 - i, and its value
                // becomes 100 minus the stored value. For example Q[1] = 70 becomes
                // influenceFactors[9] = 30, and Q[5] stays at index 5.
                for (int i = 1; i <= 9; i++)
                {
                    var index = 10 - i;
                    influenceFactors[index] = 100 - match.QuadrandStrengths.Q[i];

                }
            }
            else
            {
                // Uses the match's own array directly instead of a copy.
                influenceFactors = match.QuadrandStrengths.Q;
            }
            _playingFieldWidget.SetInfluencefactors(influenceFactors);
            _playingFieldWidget.SetInfluenceColors(influenceFactors);
            // Runs before SetupPlayers and the bench setup because it changes the same formation
            // object that they read.
            SetCardsAndInjuries();
            _playingFieldWidget.SetupPlayers(formation, team, matchType);
            var formationType = _formationTypes.GetFormationTypeByRowId(formation.FormationTypeId);
            _playingFieldWidget.ChangeFormationType(formationType);
            _playingFieldWidget.SetRatings(formation.GetPlayerRatings());
            _bench.SetupPlayers(formation, team, matchType);

            var teamMatchStrength = FormationUtils.CalcTeamMatchStrength(formation, team, formationType);
            // Rounds to one decimal place: 73.46 becomes 734.6, which rounds to 735 and gives
            // 73.5.
            teamMatchStrength = Mathf.Round(teamMatchStrength * 10f)/10f;
            _txtStrength.text = Loca.GetText("label_strength_colon") + " " + teamMatchStrength;
            _txtLineup.text = Loca.GetText("label_formation_colon") + " " + formationType.Label;

        }

        private void SetCardsAndInjuries()
        {
            // Resets every player of the team first, so statuses left by an earlier SetData call
            // do not carry over.
            foreach (BasePlayerEntity player in _team)
            {
                player.TempStatus = TmpStatusTypes.OverrideEmpty;
            }
            // Holds the position freed by an Exchange event until the next Incoming event fills
            // it. This relies on each Exchange coming right before its Incoming in the event
            // array.
            var formationPlayerPosition = 0;
            for (var i = 0; i < _keyEvents.Length; i++)
            {
                if (_keyEvents[i].Side == _side)
                {
                    // The player is null when the id is not found or the entity is not an
                    // IPlayerCardEntity. In that case card, injury and exchange handling is
                    // skipped for the event.
                    var player = _team.GetPlayerByRowId(_keyEvents[i].PlayerId) as IPlayerCardEntity;

                    if (_keyEvents[i].GetEventType == KeyEventType.Injury && player != null)
                    {
                        player.TempStatus = TmpStatusTypes.OverrideInjury;
                    }

                    if (_keyEvents[i].GetEventType == KeyEventType.RedCard && player != null)
                    {
                        // An injury outranks a red card for the status, but the player is still
                        // taken off the formation below.
                        if (player.TempStatus != TmpStatusTypes.OverrideInjury)
                        {
                            player.TempStatus = TmpStatusTypes.OverrideRCard;
                        }
                        // Checks every position from 1 to NumPositions. Each position that holds
                        // the player is cleared and gets its own substitute jersey.
                        for (int pos = 1; pos <= FormationTypeEntity.NumPositions; pos++)
                        {
                            var playerId = _formation.GetPlayerIdByPosition(pos);
                            if (playerId == player.Id)
                            {
                                _matchReportSubs.EnableNextJersey(player, _match.MatchType);

                                _formation.RemovePlayerOnPosition(pos);
                            }
                        }
                    }
                    // Ignored for players who are already injured or sent off with red. A
                    // yellow-red does replace an earlier plain yellow, because OverrideYCard is
                    // not excluded here.
                    if (_keyEvents[i].GetEventType == KeyEventType.YellowRedCard && player != null && player.TempStatus != TmpStatusTypes.OverrideInjury && player.TempStatus != TmpStatusTypes.OverrideRCard)
                    {
                        player.TempStatus = TmpStatusTypes.OverrideYrCard;
                        for (int pos = 1; pos <= FormationTypeEntity.NumPositions; pos++)
                        {
                            var playerId = _formation.GetPlayerIdByPosition(pos);
                            if (playerId == player.Id)
                            {
                                _matchReportSubs.EnableNextJersey(player, _match.MatchType);
                                _formation.RemovePlayerOnPosition(pos);
                            }
                        }
                    }
                    // The lowest priority status: it never overwrites an injury, a red card or a
                    // yellow-red.
                    if (_keyEvents[i].GetEventType == KeyEventType.YellowCard && player != null && player.TempStatus != TmpStatusTypes.OverrideInjury && player.TempStatus != TmpStatusTypes.OverrideRCard && player.TempStatus != TmpStatusTypes.OverrideYrCard)
                    {
                        player.TempStatus = TmpStatusTypes.OverrideYCard;
                    }
                    if (_keyEvents[i].GetEventType == KeyEventType.Exchange)
                    {
                        // Reset even when the player is null or not on the field, so an Incoming
                        // event that follows places nobody.
                        formationPlayerPosition = 0;
                        if (player != null)
                        {

                            for (int pos = 1; pos <= FormationTypeEntity.NumPositions; pos++)
                            {
                                var playerId = _formation.GetPlayerIdByPosition(pos);
                                if (playerId == player.Id)
                                {
                                    _matchReportSubs.EnableNextJersey(player, _match.MatchType);
                                    _formation.RemovePlayerOnPosition(pos);
                                    formationPlayerPosition = pos;
                                }
                            }
                        }
                    }
                    if (_keyEvents[i].GetEventType == KeyEventType.Incoming)
                    {
                        if (player != null)
                        {
                            // Positions 12 to 16 are searched as bench slots. A match moves the
                            // player into the freed position and empties the bench slot. Resetting
                            // the value to 0 allows only one move per Exchange.
                            for (int pos = 12; pos <= 16; pos++)
                            {
                                var playerId = _formation.GetPlayerIdByPosition(pos);
                                if (playerId == player.Id && formationPlayerPosition != 0)
                                {
                                    _formation.SetPlayerOnPosition(formationPlayerPosition, playerId);
                                    _formation.RemovePlayerOnPosition(pos);
                                    formationPlayerPosition = 0;
                                }
                            }
                        }
                    }
                }   
            }
        }

        /// <summary>
        /// When on, the jerseys show strength and only the strength header is visible. When off,
        /// the number header is visible instead.
        /// </summary>
        void OnToggleJerseyText(bool isOn)
        {
            _bench.ShowStrengthOnJersey(isOn);
            _playingFieldWidget.ShowStrengthOnJersey(isOn);
            _txtJerseyStrength.enabled = isOn;
            _txtJerseyNumber.enabled = !isOn;
        }
    }
}
