/*
 * Names a one-on-one entry to process. The numeric id is stored both as a uint and as its decimal
 * text in Id, so 7 gives "7". The chain id is fixed at 0, since its setter is private and only the
 * constructor writes it.
 */
namespace ELVABEX.MVCS.Model
{
    public class OneOnOneProcessRequestVo
    {
        public OneOnOneProcessRequestVo(uint united1On1Id, string type, string paymentType)
        {
            Type = type;
            PaymentType = paymentType;
            Id = united1On1Id.ToString();
            United1On1Id = united1On1Id;
            United1On1ChainId = 0;
        }

        public string Id { get; private set; }

        public string PaymentType { get; private set; }
        public string Type { get; private set; }
        public int United1On1ChainId { get; private set; }
        public uint United1On1Id { get; private set; }
    }
}
