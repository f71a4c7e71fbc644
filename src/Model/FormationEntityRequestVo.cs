/*
 * Builds a RequestVo with the key "formation_base" and the id the caller passes in.
 */
namespace ELVABEX.MVCS.Model
{
    public class FormationEntityRequestVo : RequestVo
    {
        public FormationEntityRequestVo(string id)
            : base("formation_base", id)
        {
        }
    }
}
