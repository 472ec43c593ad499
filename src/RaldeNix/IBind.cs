using UnityEngine;


namespace RaldeNix
{
    /// <summary>
    /// 绑定的组件类型
    /// </summary>
    public enum BindType
    {
        UnityElement,
        Component,
    }

    /// <summary>
    /// GetBindType tells whether Transform is bound as a plain Unity element or as a component.
    /// </summary>
    public interface IBind
    {
        string ComponentName { get; }
        /// <summary>
        /// 注释
        /// </summary>
        string Comment { get; }
        /// <summary>
        /// GameObject对象
        /// </summary>
        Transform Transform { get; }

        BindType GetBindType();
    }
}
