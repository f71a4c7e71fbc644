/*
 * Builds a "v_united1on1" request for an id. It also carries the club's database string and the
 * numeric club id, which are not passed to the base call.
 */
namespace ELVABEX.MVCS.Model
{
    public class OneOnOneEntityRequestVo : RequestVo
    {
        public OneOnOneEntityRequestVo(string id, string clubDb, int clubId)
            : base("v_united1on1", id)
        {
            ClubDb = clubDb;
            ClubId = clubId;
        }

        public string ClubDb { get; private set; }
        public int ClubId { get; private set; }
    }
}
