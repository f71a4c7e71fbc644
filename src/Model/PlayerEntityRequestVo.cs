/*
 * Builds a RequestVo with the key "player" and the id the caller passes in.
 */
namespace ELVABEX.MVCS.Model
{
    public class PlayerEntityRequestVo : RequestVo
    {
        public PlayerEntityRequestVo(string id)
            : base("player", id)
        {
        }
    }
}
