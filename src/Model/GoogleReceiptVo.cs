/*
 * Internal value that holds a receipt's payload, store and transaction id as strings.
 */
namespace ELVABEX.MVCS.Model
{
    internal struct GoogleReceiptVo
    {
        public string Payload;
        public string Store;
        public string TransactionID;
    }
}
