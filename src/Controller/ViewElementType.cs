namespace ELVABEX.MVCS.Controller
{
    /// <summary>
    /// Injection names of the pools of view elements (IPool&lt;GameObject&gt;), one per prefab.
    /// </summary>
    public enum ViewElementType
    {
        BoosterCardMedium,
        BoosterCardSmall,
        BoosterPack,
        LivetickerEventIcon,
        LivetickerSnippet,
        MatchReportEventItems
    }
}
