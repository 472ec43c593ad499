using System.Collections.Generic;
using LitJson;

/// <summary>
/// 直播间点赞 live_like
/// </summary>
public class LikeMsg
{
    public UserInfoBase userInfo;
    /// <summary>
    /// 点赞数
    /// </summary>
    public int num;
    /// <summary>
    /// 阵营
    /// </summary>
    public int camp;
}

/// <summary>
/// 直播间评论 live_comment
/// </summary>
public class ChatMsg
{
    public UserInfoBase userInfo;
    /// <summary>
    /// 评论内容
    /// </summary>
    public string content;
    /// <summary>
    /// 阵营
    /// </summary>
    public int camp;
}

/// <summary>
/// 直播间礼物 live_gift
/// </summary>
public class GiftMsg
{
    /// <summary>
    /// 服务器原始数据，建房时原样回传
    /// </summary>
    public JsonData baseData;
    public UserInfoBase userInfo;
    /// <summary>
    /// 礼物Id，即 SkillEnum 的值
    /// </summary>
    public int giftId;
    public int giftNum;
    public int camp;
    /// <summary>
    /// 目标阵营，每项为 JsonData {Camp, Num}
    /// </summary>
    public object[] targetCamps;
    /// <summary>
    /// PK 模式下技能4抵消技能5的数量
    /// </summary>
    public int skill5CutCount;
    /// <summary>
    /// PK 模式下技能剩余帧数
    /// </summary>
    public int remainFrame;
}

/// <summary>
/// PK 阵营帧数据 pk_frame
/// </summary>
public class CampInfo
{
    public int Camp;
    public float Score;
    public float Speed;
}

/// <summary>
/// PK 房间变更 pvp_room
/// </summary>
public class ChangeMsg
{
    public string PkId;
    public List<Author> Authors;
}
