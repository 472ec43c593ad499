using System.ComponentModel;
using UnityEngine;

/// <summary>
/// 窗口等级,由高到低
/// </summary>

public enum UILevel
{
    /// <summary>
    /// 世界层
    /// </summary>
    [Description("世界层 零级")] World = 0,
    /// <summary>
    /// 底层
    /// </summary>
    [Description("正常层 一级")] Normal = 1,
    /// <summary>
    /// 弹出框
    /// </summary>
    [Description("弹出框 二级")] Popup = 2,
    /// <summary>
    /// 模态化
    /// </summary>
    [Description("模态框 三级")] Modal = 3,
    /// <summary>
    /// 提示层
    /// </summary>
    [Description("提示层 四级")] Tips = 4,
    /// <summary>
    /// 引导层
    /// </summary>
    [Description("引导层 五级")] Guide = 5,
    /// <summary>
    /// 网络弹窗 业务最高层
    /// </summary>
    [Description("网络弹窗层,业务最高")] NetTips = 6,
    /// <summary>
    /// 最上级界面
    /// </summary>
    [Description("最上级界面")] Forward = 7,
}
