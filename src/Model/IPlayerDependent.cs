/*
 * Declared without an access modifier, so it is internal; it gives the id of the player the data
 * belongs to.
 */
namespace ELVABEX.MVCS.Model
{
    interface IPlayerDependent
    {
        string GetPlayerId();
    }
}
