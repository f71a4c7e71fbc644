/*
 * Builds a "v_datastoragetransferhistory" request with an empty id, stores ClubId, and then
 * replaces Id with TransferHistoryAggregate.BuildId of that club id.
 */
namespace ELVABEX.MVCS.Model
{
    public class TransferHistoryAggregateRequestVo : RequestVo
    {
        public TransferHistoryAggregateRequestVo(string clubId)
            : base("v_datastoragetransferhistory", string.Empty)
        {
            ClubId = clubId;
            Id = TransferHistoryAggregate.BuildId(ClubId);
        }

        public string ClubId { get; private set; }
    }
}
