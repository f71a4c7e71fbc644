/*
 * A mutable record of one player's match statistics and start and end positions. All numeric
 * fields start at zero and PlayerId is null until set.
 */
namespace ELVABEX.MVCS.Model
{
    public class PlayerInFormationVo
    {
        public PlayerInFormationVo()
        {
        }

        public int CardsRed;
        public int CardsYellow;
        public int DistanceRun;
        public int EndPosition;
        public int FoulsCommitted;
        public int FoulsReceived;
        public int Goals;
        public int Grade;
        public int Passes;
        public int PassesRatio;
        public string PlayerId;
        public int Shots;
        public int StartPosition;
        public int Tackling;
        public int TacklingRatio;
    }
}
