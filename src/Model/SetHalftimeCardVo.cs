/*
 * An immutable pair of card id and match id. Read-only properties wrap readonly fields that are
 * set once in the constructor.
 */
namespace ELVABEX.MVCS.Model
{
    public class SetHalftimeCardVo
    {
        private readonly string _cardId;
        private readonly string _matchId;

        public SetHalftimeCardVo(string cardId, string matchId)
        {
            _cardId = cardId;
            _matchId = matchId;
        }

        public string CardId
        {
            get { return _cardId; }
        }

        public string MatchId
        {
            get { return _matchId; }
        }
    }
}
