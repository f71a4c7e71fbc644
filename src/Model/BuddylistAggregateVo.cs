/*
 * Wraps a BuddylistAggregate as an aggregate-change message, exposing the same instance typed
 * through the settable Buddylists property.
 */
namespace ELVABEX.MVCS.Model
{
    public class BuddylistAggregateVo : AggregateChangedVo
    {
        #region Constructor

        public BuddylistAggregateVo(BuddylistAggregate aggregate) : base(aggregate)
        {
            Buddylists = aggregate;
        }

        #endregion

        #region Properties

        public BuddylistAggregate Buddylists { get; set; }

        #endregion
    }
}
