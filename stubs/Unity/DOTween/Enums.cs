// Stand-in for DOTween's DG.Tweening enums Ease, RotateMode and PathMode (the plug-in is not available here).
namespace DG.Tweening
{
    /// <summary>The eases the game uses, plus OutQuad, the default ease of a tweener.</summary>
    public enum Ease
    {
        Linear,
        InSine,
        InOutSine,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        OutElastic,
    }

    public enum RotateMode
    {
        /// <summary>Shortest way to the end angles; with SetRelative the given angles are turned as they are.</summary>
        Fast,
    }

    public enum PathMode
    {
        Full3D,
    }
}
