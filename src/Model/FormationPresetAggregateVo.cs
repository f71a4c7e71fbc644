/*
 * Wraps a FormationPresetAggregate as an aggregate-change message, exposing the same instance
 * typed through the settable FormationPresets property for direct access.
 */
namespace ELVABEX.MVCS.Model
{
    public class FormationPresetAggregateVo : AggregateChangedVo
    {
        #region Constructor

        public FormationPresetAggregateVo(FormationPresetAggregate aggregate) : base(aggregate)
        {
            FormationPresets = aggregate;
        }

        #endregion

        #region Properties

        public FormationPresetAggregate FormationPresets { get; set; }

        #endregion
    }
}
