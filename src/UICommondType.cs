using System.Runtime.CompilerServices;
/// <summary>
/// 窗口的种类
/// </summary>

public enum UICommondType
{
    
    /// <summary>
    /// 普通的窗口，默认都是普通的窗口
    /// </summary>
    Push = 0,
    /// <summary>
    /// 弹出窗口类，比如 warnning之类的
    /// </summary>
    Pop = 1 ,
    /// <summary>
    /// 普通的推送，但没有窗口管理器来做缓存
    /// </summary>
    PushAndDontTriggerLifeCycle = 2,
    /// <summary>
    /// 普通的弹出，但不会被窗口管理器缓存
    /// </summary>
    PopAndDontTriggerLifeCycle = 3
}
