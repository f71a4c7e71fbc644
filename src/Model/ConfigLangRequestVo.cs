/*
 * Takes no arguments: key and id are both "v_config_lang", so every instance carries the same
 * pair.
 */
namespace ELVABEX.MVCS.Model
{
    public class ConfigLangRequestVo : RequestVo
    {
        public ConfigLangRequestVo() : base("v_config_lang", "v_config_lang") {}
    }
}
