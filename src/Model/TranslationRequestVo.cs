/*
 * Builds a "translation" request keyed by the lang string, which is also kept as Lang.
 */
namespace ELVABEX.MVCS.Model
{
    public class TranslationRequestVo : RequestVo
    {
        public TranslationRequestVo(string lang)
            : base("translation", lang)
        {
            Lang = lang;
        }

        public string Lang { get; private set; }
    }
}
