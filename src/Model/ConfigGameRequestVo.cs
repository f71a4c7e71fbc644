/*
 * Takes no arguments: key and id are both "v_config_game", so every instance carries the same
 * pair.
 */
namespace ELVABEX.MVCS.Model
{
    public class ConfigGameRequestVo : RequestVo
    {
        public ConfigGameRequestVo() : base("v_config_game", "v_config_game") {}
    }
}
