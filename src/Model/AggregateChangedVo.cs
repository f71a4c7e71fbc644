/*
 * Abstract base for messages carrying a changed aggregate: subclasses pass their aggregate up, and
 * Id reads straight through to it.
 */
namespace ELVABEX.MVCS.Model
{
    public abstract class AggregateChangedVo
    {
        #region Constructor

        protected AggregateChangedVo(IAggregate aggregate)
        {
            Aggregate = aggregate;
        }

        #endregion

        #region Properties

        public IAggregate Aggregate { get; protected set; }

        public string Id
        {
            get { return Aggregate.Id; }
        }

        #endregion
    }
}
