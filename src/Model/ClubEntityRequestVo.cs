/*
 * Builds a RequestVo with the key "club" and the id the caller passes in.
 */
namespace ELVABEX.MVCS.Model
{
    public class ClubEntityRequestVo : RequestVo
    {
        public ClubEntityRequestVo(string id)
            : base("club", id)
        {
        }
    }
}
