/*
 * Pairs a club id, stored as Id, with the number of rounds.
 */
namespace ELVABEX.MVCS.Model
{
    public class OneOnOneStartCupVo
    {
        public OneOnOneStartCupVo(string clubId, int rounds)
        {
            Id = clubId;
            Rounds = rounds;
        }

        public string Id { get; private set; }

        public int Rounds { get; private set; }
    }
}
