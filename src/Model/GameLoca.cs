using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// Texts by key, read from the TranslationEntity in the DataStorage. Bound as a singleton.
    /// Without a stored translation, or for an unknown key, the key itself is returned.
    /// </summary>
    public class GameLoca
    {
        #region Properties

        [Inject]
        public IDataStorage DataStorage { get; set; }

        #endregion

        #region Public

        public string GetText(string key)
        {
            var translation = GetTranslation();
            return translation != null ? translation.GetText(key) : key;
        }

        /// <summary>
        /// Fills the ##n## placeholder of the text with the value.
        /// </summary>
        public string GetText(string key, int value)
        {
            var translation = GetTranslation();
            return translation != null ? translation.GetText(key, value) : key;
        }

        /// <summary>
        /// Fills each ##name## placeholder of the text with replacements[name].
        /// </summary>
        public string GetText(string key, Dictionary<string, object> replacements)
        {
            var translation = GetTranslation();
            return translation != null ? translation.GetText(key, replacements) : key;
        }

        public bool ContainsLocaId(string key)
        {
            var translation = GetTranslation();
            return translation != null && translation.ContainsKey(key);
        }

        /// <summary>
        /// Text of a match type given by its MatchType name, e.g. "League" reads "label_league",
        /// with the short or ultra-short form on request ("label_league_ultrashort").
        /// </summary>
        public string GetMatchTypeLocaString(string matchType, bool shortLabel = false, bool ultraShortLabel = false)
        {
            var key = "label_" + matchType.ToLower();
            if (ultraShortLabel)
                key += "_ultrashort";
            else if (shortLabel)
                key += "_short";

            return GetText(key);
        }

        /// <summary>
        /// Text of a tactic given by its name ("none" or "prop_..."), the same labels the
        /// FormationEntity gives for its own tactic.
        /// </summary>
        public string GetTacticLabel(string tactic)
        {
            switch (tactic)
            {
                case FormationEntity.TacticNone:
                    return GetText("label_notactic");
                case FormationEntity.TacticCounterAttack:
                    return GetText("label_counterattack");
                case FormationEntity.TacticDefense:
                    return GetText("label_defence");
                case FormationEntity.TacticDefPowerplay:
                    return GetText("label_defplay");
                case FormationEntity.TacticKickAndRush:
                    return GetText("label_kickandrush");
                case FormationEntity.TacticOverWing:
                    return GetText("label_overwings");
                case FormationEntity.TacticPowerplay:
                    return GetText("label_powerplay");
                case FormationEntity.TacticPressing:
                    return GetText("label_pressing");
                default:
                    return tactic;
            }
        }

        #endregion

        #region Private

        private TranslationEntity GetTranslation()
        {
            return DataStorage != null ? DataStorage.Get<TranslationEntity>() : null;
        }

        #endregion
    }
}
