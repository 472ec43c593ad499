using System.Collections.Generic;

namespace RaldeNix.ResKit
{
    /// <summary>
    /// 资源管理：所有 ResLoader 共用的资源表，键见 ResLoader（包名+资源名 / resources:// 路径 / 包名）。
    /// </summary>
    public class ResMgr : Singleton<ResMgr>
    {
        public Dictionary<string, Res> dic_ShareLoadedAssets = new Dictionary<string, Res>();

        private ResMgr()
        {
        }
    }
}
