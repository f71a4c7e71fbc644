namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// Name of the player type that plays in the black jersey, the keeper, compared with
    /// BasePlayerEntity.TypeCurrent. The same as PlayerTypeCurrent.NONE.
    /// </summary>
    public static class PlayerType
    {
        public const BasePlayerEntity.PositionType Bank = BasePlayerEntity.PositionType.Kep;
    }
}
