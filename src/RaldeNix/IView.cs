using System;
using UnityEngine;

namespace RaldeNix
{
    /// <summary>
    /// 界面接口
    /// </summary>
    public interface IView:IDisposable
    {
        /// <summary>
        /// 显示调用
        /// </summary>
        void Show();
        /// <summary>
        /// 隐藏调用
        /// </summary>
        void Hide();
        /// <summary>
        /// 调用此方法刷新界面
        /// </summary>
        void DrawGUI();

        /// <summary>
        /// 父布局
        /// </summary>
        ILayout Parent { get; set; }
        /// <summary>
        /// 表现样式
        /// </summary>
        GUIStyle Style { get;}
        /// <summary>
        /// 背景颜色
        /// </summary>
        Color BackgroundColor { get; set; }
        /// <summary>
        /// 下帧刷新
        /// </summary>
        void RefreshNextFrame();
        /// <summary>
        /// 添加一个布局选项
        /// </summary>
        void AddLayoutOption(GUILayoutOption  option);
        /// <summary>
        /// 从窗口移除
        /// </summary>
        void RemoveFromParent();
        /// <summary>
        /// 刷新界面
        /// </summary>
        void Refresh();

    }
}
