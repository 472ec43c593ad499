/// <summary>
/// 屏幕布局，保存在 SaveKeyEnum.SetLayoutType
/// </summary>
public enum LayoutType
{
    /// <summary>
    /// 标准版（横屏）
    /// </summary>
    Horizontal = 1,
    /// <summary>
    /// 盛典版（竖屏）
    /// </summary>
    Vertivcal = 2,
}

/// <summary>
/// 玩法模式，保存在 SaveKeyEnum.SetModeType
/// </summary>
public enum ModeType
{
    /// <summary>
    /// 普通模式
    /// </summary>
    SingleMode = 1,
    /// <summary>
    /// PK 模式
    /// </summary>
    MultMode = 2,
}

/// <summary>
/// 战场类型，由布局与模式决定（GlobalConfig.BattleType）
/// </summary>
public enum BattleType
{
    /// <summary>
    /// 标准版：布局 1，模式 1
    /// </summary>
    Battle_H = 0,
    /// <summary>
    /// PK 标准版：布局 1，模式 2
    /// </summary>
    Battle_H_PK = 1,
    /// <summary>
    /// 盛典版：布局 2，模式 1
    /// </summary>
    Battle_V = 2,
    /// <summary>
    /// 盛典 PK 版：布局 2，模式 2
    /// </summary>
    Battle_V_PK = 3,
}

/// <summary>
/// Colors 颜色表的键
/// </summary>
public enum ColorEnum
{
    /// <summary>
    /// 透明
    /// </summary>
    TRANSPARENCY,
    /// <summary>
    /// 遮罩色
    /// </summary>
    MASKCOLOR,
    /// <summary>
    /// 灰黑
    /// </summary>
    GRAYBYBLACK,
    /// <summary>
    /// 字体白色
    /// </summary>
    FONTWHITE,
    /// <summary>
    /// 数字涨的颜色
    /// </summary>
    NumGreen,
    /// <summary>
    /// 数字下降的颜色
    /// </summary>
    NumRed,
}
