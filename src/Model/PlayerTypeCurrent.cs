namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// Name of the player type that plays in the black jersey, the keeper, compared with
    /// BasePlayerEntity.TypeCurrent. The same as PlayerType.Bank.
    /// </summary>
    public static class PlayerTypeCurrent
    {
        public const BasePlayerEntity.PositionType NONE = BasePlayerEntity.PositionType.Kep;
    }
}
