/*
 * Builds a RequestVo with the key "match" and the id the caller passes in.
 */
namespace ELVABEX.MVCS.Model
{
    public class MatchEntityRequestVo : RequestVo
    {
        public MatchEntityRequestVo(string id)
            : base("match", id)
        {
        }
    }
}
