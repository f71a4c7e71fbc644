/*
 * Wraps a CardsAggregate as an aggregate-change message, exposing the same instance typed through
 * the settable Cards property.
 */
namespace ELVABEX.MVCS.Model
{
    public class CardsAggregateVo : AggregateChangedVo
    {
        #region Constructor

        public CardsAggregateVo(CardsAggregate aggregate) : base(aggregate)
        {
            Cards = aggregate;
        }

        #endregion

        #region Properties

        public CardsAggregate Cards { get; set; }

        #endregion
    }
}
