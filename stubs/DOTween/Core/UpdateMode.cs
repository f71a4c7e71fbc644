// Stand-in for DOTween's DG.Tweening.Core.Enums: how a tween is moved to a time.
namespace DG.Tweening.Core.Enums
{
    /// <summary>Update: a normal frame step that fires callbacks. Goto: a jump (Complete) that fires none.</summary>
    internal enum UpdateMode
    {
        Update,
        Goto
    }
}
