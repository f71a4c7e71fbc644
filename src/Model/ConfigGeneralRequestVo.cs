/*
 * Takes no arguments: key and id are both "v_config_general", so every instance carries the same
 * pair.
 */
namespace ELVABEX.MVCS.Model
{
    public class ConfigGeneralRequestVo : RequestVo
    {
        public ConfigGeneralRequestVo() : base("v_config_general", "v_config_general") {}
    }
}
