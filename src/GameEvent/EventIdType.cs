namespace GameEvent
{
    public enum EventIdType
    {
        /// <summary>
        /// 喜欢 点赞 数据
        /// </summary>
        OnLikeMsg = 102,
        /// <summary>
        /// 聊天消息
        /// </summary>
        OnChatMsg,
        /// <summary>
        /// 礼物评论消息
        /// </summary>
        OnGiftMsg,
        /// <summary>
        /// 房间状态消息
        /// </summary>
        OnRoomMsg,
        /// <summary>
        /// 结束消息
        /// </summary>
        OnEndMsg,
        /// <summary>
        /// OnChangeMsg takes 107, the next value after OnEndMsg.
        /// </summary>
        OnChangeMsg
    }
}
