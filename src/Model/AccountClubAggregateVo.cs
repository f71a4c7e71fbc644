/*
 * Wraps an AccountClubAggregate as an aggregate-change message and also exposes it, typed, through
 * the settable AccountClubs property.
 */
namespace ELVABEX.MVCS.Model
{
    public class AccountClubAggregateVo : AggregateChangedVo
    {
        #region Constructor

        public AccountClubAggregateVo(AccountClubAggregate aggregate) : base(aggregate)
        {
            AccountClubs = aggregate;
        }

        #endregion

        #region Properties

        public AccountClubAggregate AccountClubs { get; set; }
        #endregion
    }
}
