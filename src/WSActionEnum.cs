/// <summary>
/// A constant string rather than an enum, so it can be put straight into a message as the action
/// name.
/// </summary>
public static class WSActionEnum
{
    /// <summary>
    /// 创建房间
    /// </summary>
    public const string RoomCreate = "rs_room_create";
}
