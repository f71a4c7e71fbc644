/*
 * Typed view over one "search_result" record describing an account and its club. The getters read
 * alias, level, club, language and league fields through the Entity mapping helpers. The search
 * type constants name the kinds of search.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace ELVABEX.MVCS.Model
{
    #region Classes

    public class SearchResultEntity : Entity
    {
        #region Constructors

        public SearchResultEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
        {
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        #endregion

        #region Properties

        public string AccountAlias { get { return MapToString("account_alias", string.Empty); } }
        public int CareerLevel { get { return MapToInt("career_level", 0); } }
        public string ClubDb { get { return MapToString("club_db", string.Empty); } }
        /// <summary>
        /// Built by MapToForeignId from the "club_id" and "club_db" fields, with SearchTypeClub
        /// ("club") as the first argument.
        /// </summary>
        public string ClubId { get { return MapToForeignId(SearchTypeClub, "club_id", "club_db"); } }
        public string ClubName { get { return MapToString("club_name", string.Empty); } }
        public string LanguageCode { get { return MapToString("lcode", string.Empty); } }
        /// <summary>
        /// League layer and position default to -1 rather than 0, so a missing value differs from a
        /// real zero.
        /// </summary>
        public int LeagueLayer { get { return MapToInt("league_layer", -1); } }
        public string LeagueFlag { get { return MapToString("league_flag", string.Empty); } }
        public string LeagueName { get { return MapToString("league_name", string.Empty); } }
        public int LeaguePosition { get { return MapToInt("league_pos", -1); } }
        public int Strength11 { get { return MapToInt("strength11", 0); } }

        #endregion

        #region Constants

        public const string TypeName = "search_result";

        /// <summary>
        /// "account", "all" and "club" are the search type strings; only SearchTypeClub is used
        /// inside this class.
        /// </summary>
        public const string SearchTypeAccount = "account";

        public const string SearchTypeAll = "all";

        public const string SearchTypeClub = "club";

        #endregion
    }

    #endregion
}
