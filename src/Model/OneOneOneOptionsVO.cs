/*
 * Options for a one-on-one match, editable through public setters.
 */
namespace ELVABEX.MVCS.Model
{
    public class OneOneOneOptionsVO
    {
        public OneOneOneOptionsVO()
        {
            // The defaults describe a "create" request against an opponent of any strength, with
            // handicap, penalty, overtime and prepay all off.
            OneOnOneType = "create";
            OppStrength = OpponentStrength.Whatever;
            Handicap = false;
            Penalty = false;
            Overtime = false;
            Prepay = false;
            // The club fields start empty. OneOnOneMatchmakingRequestVO.SetDataRequest reads only
            // the three flags and OppStrength from this object and takes club data as separate
            // arguments.
            ClubId = 0;
            ClubDb = string.Empty;
            IsClubAvailable = true;
        }

        public string OneOnOneType { get; set; }
        public OpponentStrength OppStrength { get; set; }
        public bool Handicap { get; set; }
        public bool Penalty { get; set; }
        public bool Overtime { get; set; }
        public bool Prepay { get; set; }

        public int ClubId { get; set; }
        public string ClubDb { get; set; }
        public bool IsClubAvailable { get; set; }
    }
}
