/*
 * Event signature that pairs a sender with NetStatusEventArgs.
 */
namespace FluorineFx.Net
{
    public delegate void NetStatusHandler(object sender, NetStatusEventArgs e);
}
