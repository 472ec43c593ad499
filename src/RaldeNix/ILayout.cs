namespace RaldeNix
{
    /// <summary>
    /// 布局接口
    /// </summary>
    public interface ILayout : IView
    {
        /// <summary>
        /// 添加一个子View
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        ILayout AddChild(IView view);
        /// <summary>
        /// 移除一个子View
        /// </summary>
        /// <param name="view"></param>
        void RemoveChild(IView view);
        /// <summary>
        /// 清除所有的子View
        /// </summary>
        void Clear();

    }

}
