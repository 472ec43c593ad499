using Spine.Unity;

/// <summary>
/// Spine UI 动画扩展。放在全局命名空间：Shoot 只引用了 RaldeNix。
/// </summary>
public static class SkeletonGraphicExtension
{
    /// <summary>
    /// 在 0 轨道从头播放动画
    /// </summary>
    public static void PlayAnim(this SkeletonGraphic selfSkeleton, string animName, bool loop)
    {
        selfSkeleton.AnimationState.SetAnimation(0, animName, loop);
    }
}
