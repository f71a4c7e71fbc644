namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// A content page shown inside a screen. ViewController keeps one screen view current at a time
    /// and records the shown screen views in its navigation history.
    /// </summary>
    public abstract class ScreenView : AbstractView
    {
    }
}
