/*
 * Builds a "v_live_table" request whose id is the call type. Entity.ExtractRowId and
 * Entity.ExtractShardId split the composite club id into the uint ClubId and the string ClubDb,
 * and the type is also kept as CallType.
 */
namespace ELVABEX.MVCS.Model
{
    public class LivetableAggregateRequestVo : RequestVo
    {
        public LivetableAggregateRequestVo(string clubId,string type)
            : base("v_live_table", type)
        {
            ClubId = Entity.ExtractRowId(clubId);
            ClubDb = Entity.ExtractShardId(clubId);
            CallType = type;
        }

        public uint ClubId { get; private set; }
        public string ClubDb { get; private set; }
        public string CallType { get; private set; }
		
    }
}
