/*
 * Bundles a match event with its regular and additional minutes and the liveticker state that
 * should reveal it. Only code in the same assembly can construct it, and the state defaults to
 * LivetickerState.Undefined when left out.
 */
namespace ELVABEX.MVCS.Model
{
    public class PrefetchedMatcheventVo
    {
        internal PrefetchedMatcheventVo(int regularTime, int additionalTime, MatcheventEntity matchevent, LivetickerState showIfStateChangesTosTo = LivetickerState.Undefined)
        {
            RegularTime = regularTime;
            AdditionalTime = additionalTime;
            Event = matchevent;
            ShowIfStateChangesTo = showIfStateChangesTosTo;
        }

        public int AdditionalTime;
        public MatcheventEntity Event;
        public int RegularTime;
        public LivetickerState ShowIfStateChangesTo;
    }
}
