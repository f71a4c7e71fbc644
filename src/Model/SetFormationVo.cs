/*
 * Carries a complete lineup for a club and a match: formation type, tactic settings, set-piece
 * takers, the player ids and optional preset ids. The constructor stores every value as given and
 * logs an error through the Unity Debug log when the player list is not 16 long. The object is
 * built either way. IsInLineup checks whether an id is in PlayerIds.
 */
using UnityEngine;

namespace ELVABEX.MVCS.Model
{
    public class SetFormationVo
    {
        public SetFormationVo(string clubId, string matchId, string cardId, uint formationTypeId, string marking, string tactic, int engagement, bool offsideTrap, string captain, string corner, string penalty, string freekick, string[] playerIds, int[] presetIds = null)
        {
            // A null playerIds throws here, before any property is set.
            if (playerIds.Length != 16)
            {
                Debug.LogError("SetFormationVO >> Invalid number of player ids!");
            }
            ClubId = clubId;
            MatchId = matchId;
            CardId = cardId;
            FormationTypeId = formationTypeId;
            Marking = marking;
            Tactic = tactic;
            Engagement = engagement;
            OffsideTrap = offsideTrap;
            Captain = captain;
            Corner = corner;
            Penalty = penalty;
            Freekick = freekick;
            PlayerIds = playerIds;
            // This stays null when the caller leaves presetIds out.
            PresetIds = presetIds;
        }

        public string Captain { get; set; }
        public string CardId { get; set; }
        public string ClubId { get; private set; }
        public string Corner { get; set; }
        public int Engagement { get; set; }
        public uint FormationTypeId { get; set; }
        public string Freekick { get; set; }
        public string Marking { get; set; }
        public string MatchId { get; private set; }
        public bool OffsideTrap { get; set; }
        public string Penalty { get; set; }
        public string[] PlayerIds { get; set; }
        public string Tactic { get; set; }
        public int[] PresetIds { get; set; }

        /// <summary>
        /// Compares each entry with ordinal string equality and returns false when nothing matches;
        /// a null id matches a null entry. PlayerIds must not be null, because it is iterated
        /// directly.
        /// </summary>
        public bool IsInLineup(string playerId)
        {
            foreach (var id in PlayerIds)
            {
                if (playerId == id)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
