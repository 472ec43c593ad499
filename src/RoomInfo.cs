using System.Collections.Generic;

/// <summary>
/// ScorePool is a float here but a long in Room and SettleReq, so converting between them can lose
/// precision on large pools.
/// </summary>
public struct RoomInfo
{
    /// <summary>
    /// 回合剩余 秒
    /// </summary>
    public int CountDown;
    /// <summary>
    /// 奖池
    /// </summary>
    public float ScorePool;
    /// <summary>
    /// 主播数量
    /// </summary>
    public int AuthorNum;
    /// <summary>
    /// 参与用户数
    /// </summary>
    public int UserNum;
    /// <summary>
    /// 阵营信息
    /// </summary>
    public List<CampInfo> Camps;
    /// <summary>
    /// 是每分钟的守卫奖励时刻
    /// </summary>
    public bool IsWinningMoment;
}
