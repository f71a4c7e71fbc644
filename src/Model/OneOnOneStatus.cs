/*
 * One-on-one lifecycle states; default(OneOnOneStatus) is Created, not NotSet.
 */
namespace ELVABEX.MVCS.Model
{
    public enum OneOnOneStatus
    {
        Created,
        Pending,
        Started,
        Played,
        NotSet
    }
}
