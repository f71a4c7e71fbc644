/*
 * Status override choices; default(TmpStatusTypes) is DontOverride, the zero value.
 */
namespace ELVABEX.MVCS.Model
{
    public enum TmpStatusTypes
    {
        DontOverride,
        OverrideEmpty,
        OverrideInjury,
        OverrideRCard,
        OverrideYrCard,
        OverrideYCard
    }
}
