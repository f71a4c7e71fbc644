/*
 * Collects the parameters of one-on-one matchmaking. The constructor stores the request type and
 * the club id, which goes into Id. SetDataRequest then turns a OneOneOneOptionsVO and a payment
 * type into integer flags and text codes. SetDataCancel records which matchmaking entry to cancel
 * and whether the cancel is for an invite. Any property no call touches keeps its default of 0,
 * null or false.
 */
using ELVABEX.MVCS.View;

namespace ELVABEX.MVCS.Model
{
    public class OneOnOneMatchmakingRequestVO
    {
        public OneOnOneMatchmakingRequestVO(string clubId, string type)
        {
            Type = type;
            Id = clubId;
        }

        public int Handicap { get; private set; }
        public int Penalty { get; private set; }
        public int Overtime { get; private set; }
        public string StrengthType { get; private set; }
        public string PaymentType { get; private set; }
        public int UnitedOneOnOneChainId { get; set; }
        public int United1on1Id { get; private set; }
        public string Type { get; private set; }
        public string ClubDb { get; private set; }
        /// <summary>
        /// This is filled only by SetDataRequest for the "invite" type. For other types it stays 0,
        /// and the constructor's club id lives in Id instead.
        /// </summary>
        public int ClubId { get; private set; }
        public int Prepay { get; private set; }
        public string Id { get; private set; }
        public bool InviteCancel { get; private set; }

        public void SetDataRequest(OneOneOneOptionsVO optionsVO, ELVABEX.MVCS.View.PaymentType paymentType, int clubId = 0, string clubDB = "", bool prepay = false)
        {
            // Booleans become 1 or 0, so Handicap true gives 1 and Penalty false gives 0.
            Handicap = optionsVO.Handicap ? 1 : 0;
            Penalty = optionsVO.Penalty ? 1 : 0;
            Overtime = optionsVO.Overtime ? 1 : 0;

            // Whatever maps to "random"; the other three values map to their lowercase names. A
            // value outside these four cases leaves StrengthType as it was.
            switch (optionsVO.OppStrength)
            {
                case OpponentStrength.Equal:
                    StrengthType = "equal";
                    break;

                case OpponentStrength.Whatever:
                    StrengthType = "random";
                    break;

                case OpponentStrength.Stronger:
                    StrengthType = "stronger";
                    break;

                case OpponentStrength.Weaker:
                    StrengthType = "weaker";
                    break;
            }

            // Tickets map to "mp". A payment type other than Stars or Tickets leaves PaymentType
            // as it was.
            switch (paymentType)
            {
                case ELVABEX.MVCS.View.PaymentType.Stars:
                    PaymentType = "stars";
                    break;

                case ELVABEX.MVCS.View.PaymentType.Tickets:
                    PaymentType = "mp";
                    break;
            }

            // The comparison is exact and case-sensitive. Prepay, ClubId and ClubDb are copied
            // only for invite requests, and other types keep their current values.
            if (Type == "invite")
            {
                Prepay = prepay ? 1 : 0;
                ClubId = clubId;
                ClubDb = clubDB;
            }
        }

        /// <summary>
        /// Only the cancel fields are written; values set earlier by SetDataRequest stay as they
        /// are.
        /// </summary>
        public void SetDataCancel(int united1On1MatchmakingId, bool inviteCancel = false)
        {
            United1on1Id = united1On1MatchmakingId;
            InviteCancel = inviteCancel;
        }
    }
}
