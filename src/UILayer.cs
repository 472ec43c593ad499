using RaldeNix;

/// <summary>
/// The values run from 0 to 3, so a cast from int outside that range gives an unnamed layer.
/// </summary>
public enum UILayer
{
    /// <summary>
    /// 主界面层
    /// </summary>
    Main = 0,
     /// <summary>
     /// 普通层
     /// </summary>
    Common = 1,
     /// <summary>
     /// 固定层
     /// </summary>
    Fixed = 2,
    /// <summary>
    /// 弹出层
    /// </summary>
    PopUp = 3
}
