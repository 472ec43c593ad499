using System.Collections.Generic;

/// <summary>
/// PK 房间主播
/// </summary>
public class Author
{
    public string AuthorId;
    public string RoomId;
    public string Nickname;
    public string Avatar;
    /// <summary>
    /// 座位
    /// </summary>
    public int Seat;
    /// <summary>
    /// 是否新进房
    /// </summary>
    public bool IsNew;
}

/// <summary>
/// PK 房间配置，建房时由 JsonMapper.ToJson 发给服务器
/// </summary>
public class Config
{
    public List<CampItem> Camps;
    public bool LikeAutoJoin;
    /// <summary>
    /// 布局 LayoutType
    /// </summary>
    public int Layout;
    public string Title;
    public string Desc;
}

/// <summary>
/// 房间阵营：Words[0] 为序号，Words[1] 为阵营名
/// </summary>
public class CampItem
{
    public int Camp;
    public List<string> Words;
}

/// <summary>
/// 房间全量数据中的阵营及其用户
/// </summary>
public class FullDataCamp
{
    public int Camp;
    public List<UserInfoBase> Users;
}
