/*
 * Builds a "LivetickerAggregate" request for a match and keeps the match itself. The constructor
 * then overwrites Id with the key, a slash and the match id, so match "123" gives
 * "LivetickerAggregate/123".
 */
namespace ELVABEX.MVCS.Model
{
    public class LivetickerRequestVo : RequestVo
    {
        public LivetickerRequestVo(MatchEntity match)
            : base("LivetickerAggregate", match.Id)
        {
            Id = string.Format("{0}{1}{2}", "LivetickerAggregate", "/", match.Id);
            Match = match;
        }

        public MatchEntity Match { get; private set; }
    }
}
