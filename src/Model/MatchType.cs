/*
 * Kinds of match; members prefixed United follow Masters, among them three one-on-one variants.
 */
namespace ELVABEX.MVCS.Model
{
    public enum MatchType
    {
        Unknown,
        League,
        Friendly,
        Cup,
        Training,
        Relegation,
        Masters,
        UnitedCup,
        UnitedLeague,
        UnitedFriendly,
        UnitedTournament,
        United1On1,
        United1On1Adhoc,
        United1On1Tutorial,
        UnitedSpecial 
    }
}
