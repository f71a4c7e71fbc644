/*
 * Current yellow and red card counts in plain, Cup and Im variants, plus the training position
 * type.
 */
namespace ELVABEX.MVCS.Model
{
    public interface IPlayerJersey
    {
        int YellowCardsActual { get; }
        int RedCardsActual { get; }
        int YellowCardsActualCup { get; }
        int RedCardsActualCup { get; }
        int RedCardsActualIm { get; }
        int YellowCardsActualIm { get; }
        BasePlayerEntity.PositionType TrainingType { get; }
    }
}
