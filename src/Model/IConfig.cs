/*
 * Application configuration: API address and name, client id, build and client versions, hosts and
 * a server list. DeviceToken, GatewayUrl and MediaHost can be set, and SetGatewayById takes a
 * server index.
 */
namespace ELVABEX.MVCS.Model
{
    public interface IConfig
    {
        string ApiAddress { get; }
        string ApiName { get; }
        string ClientId { get; }
        string BuildVersion { get; }
        string ClientVersion { get; }
        string DeviceToken { get; set; }
        string FileNameMaintenanceInfo { get; }
        string GatewayUrl { get; set; }
        string MediaHost { get; set; }
        string AvatarHost { get; }
        string[] ServerList { get; }
        void SetGatewayById(int serverIndex);
    }
}
