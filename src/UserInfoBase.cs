/// <summary>
/// 用户信息
/// </summary>
public struct UserInfoBase
{
    /// <summary>
    /// 用户Id
    /// </summary>
    public string userId;
    /// <summary>
    /// 用户昵称
    /// </summary>
    public string nickname;
    /// <summary>
    /// 头像地址
    /// </summary>
    public string avatarUrl;
    
}
