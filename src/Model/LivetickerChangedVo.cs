/*
 * Wraps a LivetickerAggregate as an aggregate-change message, exposing the same instance typed
 * through LivetickerAggregate, which only this class can set.
 */
namespace ELVABEX.MVCS.Model
{
    public class LivetickerChangedVo : AggregateChangedVo
    {
        #region Constructor

        public LivetickerChangedVo(LivetickerAggregate aggregate) : base(aggregate)
        {
            LivetickerAggregate = aggregate;
        }

        #endregion

        #region Properties

        public LivetickerAggregate LivetickerAggregate { get; private set; }

        #endregion
    }
}
