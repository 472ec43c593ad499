// Stand-in for DOTween's DG.Tweening.Core getter/setter delegates (the plug-in is not available here).
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
