// Stand-in for BestHTTP's BestHTTP.Authentication.Credentials: type only (the game passes null).
namespace BestHTTP.Authentication
{
    public sealed class Credentials
    {
    }
}
