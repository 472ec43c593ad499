/*
 * Item starts as a JSON object whose single key, abInfo, maps to an empty object. Nothing in this
 * class adds entries to it.
 */
using LitJson;

namespace RaldeNix
{
    /// <summary>
    /// 包信息（Eagle.Cls_Profile）。Item["abInfo"] 为 包名 -> { "dependenices": [依赖包名…] }，
    /// ResData 从这里查依赖；表里没有的包视为没有依赖。
    /// </summary>
    public class Profiles
    {
        public JsonData Item { get; private set; }

        public Profiles()
        {
            Item = new JsonData();
            Item.SetJsonType(JsonType.Object);
            JsonData abInfo = new JsonData();
            abInfo.SetJsonType(JsonType.Object);
            Item["abInfo"] = abInfo;
        }
    }
}
