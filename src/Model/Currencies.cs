/*
 * Three currencies; Dollar is declared first, so it is the default value.
 */
namespace ELVABEX.MVCS.Model
{
    public enum Currencies
    {
        Dollar,
        Euro,
        Pound
    }
}
