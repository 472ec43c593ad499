using System.Collections.Generic;

/// <summary>
/// Room is a struct, so assigning it copies the fields, but the lists inside are still shared by
/// reference.
/// </summary>
public struct Room
{
    public string Id;

    /// <summary>
    /// 主播信息
    /// </summary>
    public List<Author> Authors;
    /// <summary>
    /// 主题
    /// </summary>
    public int Theme;
    /// <summary>
    /// 配置
    /// </summary>
    public Config Config;
    /// <summary>
    /// 分数池
    /// </summary>
    public long ScorePool;
    /// <summary>
    /// Unlike UserNum and Seconds, this count carries no comment of its own; it sits next to
    /// Authors.
    /// </summary>
    public int AuthorNum;
    /// <summary>
    /// 角色人数
    /// </summary>
    public int UserNum;

    /// <summary>
    /// 游戏剩余时间秒
    /// </summary>
    public int Seconds;

    /// <summary>
    /// pk Id
    /// </summary>
    public string PkId;

    /// <summary>
    /// 阵营人数
    /// </summary>
    public List<FullDataCamp> Camps;

    /// <summary>
    /// 动态更新数据
    /// </summary>
    public List<GiftMsg> Gifts;
}
