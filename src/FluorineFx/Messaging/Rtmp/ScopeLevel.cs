/*
 * Internal scope levels Global, Application and Room, with the values 0 to 2.
 */
namespace FluorineFx.Messaging.Rtmp
{
    internal enum ScopeLevel
    {
        Global,
        Application,
        Room
    }
}
