namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// A top-level full-screen panel under the context root. ViewController shows screens on top
    /// without touching the navigation history of the screen views.
    /// </summary>
    public abstract class Screen : AbstractView
    {
    }
}
