// Stand-in for the engine's UnityEngine.Purchasing.Security (receipt validation): not rebuilt.
// InAppBillingManager imports the namespace and uses nothing from it; receipts are checked by the
// game's server.
namespace UnityEngine.Purchasing.Security
{
    internal static class ReceiptValidationUnavailable
    {
    }
}
