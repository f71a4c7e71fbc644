/*
 * Builds a RequestVo with the key "transferplayer" and the id the caller passes in.
 */
namespace ELVABEX.MVCS.Model
{
    public class TransferPlayerEntityRequestVo : RequestVo
    {
        public TransferPlayerEntityRequestVo(string id)
            : base("transferplayer", id)
        {
        }
    }
}
