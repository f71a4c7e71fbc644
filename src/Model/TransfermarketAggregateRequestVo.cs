/*
 * Wraps a transfer market filter in a "v_datastoragetransferplayer" request. Id takes the filter's
 * hash once, at construction, so later edits to the filter fields do not change this request's Id.
 */
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Model
{
    public class TransfermarketAggregateRequestVo : RequestVo
    {
        public readonly TransfermarketFilterVo FilterVo;

        public TransfermarketAggregateRequestVo(TransfermarketFilterVo filterVo)
            : base("v_datastoragetransferplayer", string.Empty)
        {
            FilterVo = filterVo;
            Id = FilterVo.Id;
        }
    }
}
