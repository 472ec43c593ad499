// Stand-in for DOTween's DG.Tweening.Plugins.Options (the plug-in is not available here): the options the tweens keep.
namespace DG.Tweening.Plugins.Options
{
    /// <summary>Options of a vector tween: snapping rounds the values to whole numbers.</summary>
    public struct VectorOptions
    {
        public bool snapping;
    }
}
