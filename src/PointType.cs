/// <summary>
/// Numeric point codes grouped into hundred-based blocks: each block starts at an explicit value,
/// and members without a value count up by one from the previous member.
/// </summary>
public enum PointType
{
    /// <summary>
    /// 系统信息
    /// </summary>
    SystemInfo=1,
    /// <summary>
    /// fps
    /// </summary>
    FPS,
    /// <summary>
    /// 系统语言
    /// </summary>
    SystemLang,

    // 通用http
    HTTPRequest = 102,
    SelectedUrl,
    GiftResolve,
    ReceiveGift,
    ReceiveComment,
    /// <summary>
    /// Set explicitly to 108, so 107 stays unused and WorldScoreRank becomes 109.
    /// </summary>
    GameSettle = 108,
    WorldScoreRank,
    /// <summary>
    /// 112 leaves 110 and 111 unused, and the members that follow run 113 to 115.
    /// </summary>
    GiftSpineEnd = 112,
    GiftDestoryOnGameEnd,
    GiftEffectButOff,
    DataAnalysisError,

    // 通用ws
    HttpResponse =201,
    ReceiveRepetitionMessage = 204,
    HeartReconnect,

    // 自定义
    TestWebsocketSuccess = 302,
    TestWebSocketError,
    WaringLog = 403,
    ErrorLog,
    ErrorOrExceptionLog,
    CrashesLog,
    IllegalityUser = 501,
    AnticheatUser,
    LoginCheckSumFail,
    NoHost,
    AnchorBuyGoodsCB = 601,
    AnchorBuyGoodsReq,
    AnchorUseGoodsReq,
    AnchorUseGoodsCb,
    GamerBuyGoodsReq,
    GamerBuyGoodsCb,

}
