/*
 * Internal value pair that holds a json string and its signature string.
 */
namespace ELVABEX.MVCS.Model
{
    internal struct GoogleReceiptPayloadVo
    {
        public string json;
        public string signature;
    }
}
