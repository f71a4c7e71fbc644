/*
 * Takes no arguments: key and id are both "v_config_player", so every instance carries the same
 * pair.
 */
namespace ELVABEX.MVCS.Model
{
    public class ConfigPlayerRequestVo : RequestVo
    {
        public ConfigPlayerRequestVo() : base("v_config_player", "v_config_player") {}
    }
}
