/// <summary>
/// 窗口品质
/// </summary>
public enum UIQuality
{
    /// <summary>
    /// none comes last at 3, so any code that treats 0 as the default gets Blue, not none.
    /// </summary>
    Blue = 0,
    Super,
    High,
    none
}
