/// <summary>
/// 礼物技能配置（GlobalConfig.SkillCfgMap 的值）
/// A struct: reading an entry from SkillCfgMap gives a copy, so when GameSkillMgr.AddSkill sets
/// effectFrame to a PK gift's remaining frames, only that gift's skill entries get it and the
/// shared table keeps its configured durations.
/// </summary>
public struct GiftCfgInfo
{
    /// <summary>
    /// 每个技能单位每帧增加的速度
    /// </summary>
    public float suDuPreFrame;
    /// <summary>
    /// 持续帧数
    /// </summary>
    public int effectFrame;
    /// <summary>
    /// 每个礼物增加的积分
    /// </summary>
    public int addScore;
}

/// <summary>
/// 大佬进场视频配置：排名在 [start, end] 内使用 pathName 的视频与音效
/// A struct: default(DaLaoVideoCfg) is the "no band" result, with a zero duration and a null path.
/// </summary>
public struct DaLaoVideoCfg
{
    public int start;
    public int end;
    public string pathName;
    /// <summary>
    /// 播放时长（秒）
    /// </summary>
    public float duration;
    public float posY;
}
