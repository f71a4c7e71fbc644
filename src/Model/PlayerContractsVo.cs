/*
 * Describes one contract offer by index, duration and wage, plus a flag saying whether the offer
 * is valid. The parameterless constructor leaves the numbers at 0 and the flag false.
 */
namespace ELVABEX.MVCS.Model
{
    public class PlayerContractsVo
    {
        public int Duration;
        public int Index;
        public bool IsOfferValid;
        public int Wage;

        public PlayerContractsVo()
        {
        }

        public PlayerContractsVo(int index, int duration, int wage, bool isOfferValid)
        {
            Index = index;
            Duration = duration;
            Wage = wage;
            IsOfferValid = isOfferValid;
        }
    }
}
