/*
 * Public fields for an avatar: its type, two colour values and an active flag.
 */
namespace ELVABEX.MVCS.Model
{
    public class StandardAvatarVo
    {
        public StandardAvatarVo()
        {
        }

        public int Color1;
        public int Color2;
        public bool IsActive;
        public int Type;
    }
}
