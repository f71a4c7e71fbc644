/*
 * Opponent strength options; default(OpponentStrength) is Whatever, the zero value.
 */
namespace ELVABEX.MVCS.Model
{
    public enum OpponentStrength
    {
		Whatever,
        Equal,
        Weaker,
        Stronger
    }
}
