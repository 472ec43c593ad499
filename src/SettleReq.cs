using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// WinCamp and each SettleUserReq.Camp are compared as plain ints, so both must use the same camp
/// numbering.
/// </summary>
public struct SettleReq
{
    public int Id;
    /// <summary>
    /// 获胜阵营
    /// </summary>
    public int WinCamp;
    public long ScorePool;
    /// <summary>
    /// pk id
    /// </summary>
    public string PkId;
    /// <summary>
    /// 游戏成绩
    /// </summary>
    public List<SettleUserReq> List;
}

public struct SettleUserReq
{
    /// <summary>
    /// LitJson JsonData holding the raw record this entry was built from.
    /// </summary>
    public JsonData baseData; // 元数据
    public string UserId;
    public string Nickname;
    public string AvatarUrl;
    /// <summary>
    /// 用户所属阵营
    /// </summary>
    public int Camp;
    /// <summary>
    /// 分数
    /// </summary>
    public int Score;
}
