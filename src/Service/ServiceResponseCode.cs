/*
 * Outcomes of a service call; zero is Undefined.
 */
namespace ELVABEX.MVCS.Service
{
    public enum ServiceResponseCode
    {
        Undefined = 0,
        Ok = 1,
        
        /// <summary>
        /// Numbered on from Ok, so MaintenanceMode is 2 and TokenDelete is 6.
        /// </summary>
        MaintenanceMode,
        VersionUpdate,
        ConnectionFailure,
        ServiceFailure,
        TokenDelete
    }
}
