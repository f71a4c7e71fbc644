/*
 * Read-only club data: id, name, country code, avatar, and home and away jersey colours as ints
 * and jersey URLs as strings. GetJerseySpriteName maps a given URL to a sprite name.
 */
namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// a club (team) with name, avatar and jerseys.
    /// </summary>
    public interface IClubEntity 
    {
        string Avatar { get; }
        string Ccode { get; }
        string Id { get; }
        string Name { get; }
        string GetJerseySpriteName(string url);
        int JerseyAwayColor1 { get; }
        int JerseyAwayColor2 { get; }
        int JerseyHomeColor1 { get; }
        int JerseyHomeColor2 { get; }
        string JerseyAwayUrl { get; }
        string JerseyHomeUrl { get; }
    }
}
