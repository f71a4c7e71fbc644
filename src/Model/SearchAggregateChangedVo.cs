/*
 * Carries a changed SearchAggregate to AggregateChangedVo, adding no typed property of its own.
 */
namespace ELVABEX.MVCS.Model
{
    public class SearchAggregateChangedVo : AggregateChangedVo
    {
        #region Constructor

        public SearchAggregateChangedVo(SearchAggregate aggregate) : base(aggregate)
        {
        }

        #endregion
    }
}
