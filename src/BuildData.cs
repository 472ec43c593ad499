using System;

/// <summary>
/// 渠道
/// The value is sent to the server as Platform.
/// </summary>
public enum Channel
{
    TikTok = 1,
    DouYin = 2,
}

/// <summary>
/// 打包配置
/// </summary>
public static class BuildData
{
    /// <summary>
    /// 当前渠道
    /// </summary>
    public static Channel Enum_Channel = Channel.TikTok;
    /// <summary>
    /// 包版本号，随请求发给服务器做版本检查
    /// </summary>
    public static string Str_BundleVersion = "1.0.0";
    /// <summary>
    /// 包Id，多语言表的资源名后缀 language_{lang}_{Int_PackageId}
    /// </summary>
    public static int Int_PackageId = 1;
    /// <summary>
    /// 默认语言，与登录界面默认的 SupportLanuage[0] 一致
    /// </summary>
    public static string Str_DefaultLang = "zh_tw";
    /// <summary>
    /// 服务器地址列表，第一个为默认地址
    /// The environment variable GAME_SERVER_URL replaces the local server address; it is read on
    /// every get.
    /// </summary>
    public static string[] Str_PostUrl
    {
        get
        {
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(url))
            {
                url = "http://127.0.0.1:5080/";
            }
            return new string[] { url };
        }
    }
}
