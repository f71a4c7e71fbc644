// Stand-in for DOTween's DG.Tweening.Core getter/setter delegates used by DOTween.To.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
