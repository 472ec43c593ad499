using LitJson;
using RaldeNix;

/// <summary>
/// 玩家数据中心
/// SetPlayerData merges each reply's keys into the kept player data, so a later reply without a
/// token (the version check) does not drop the token from the sign-in reply.
/// </summary>
public class DataCenter : Singleton<DataCenter>
{
    private DataCenter() { }

    private JsonData PlayerData;

    /// <summary>
    /// WebSocket 登录令牌，来自登录返回的 Token
    /// </summary>
    public string WASToken { get; private set; }

    public void SetPlayerData(JsonData data)
    {
        if (data == null || !data.IsObject)
        {
            return;
        }
        if (PlayerData == null)
        {
            PlayerData = new JsonData();
            PlayerData.SetJsonType(JsonType.Object);
        }
        foreach (string key in data.Keys)
        {
            PlayerData[key] = data[key];
        }
        if (data.ContainsKey("Token") && data["Token"] != null && data["Token"].IsString)
        {
            WASToken = (string)data["Token"];
        }
    }
}
