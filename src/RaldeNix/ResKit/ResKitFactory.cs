using System;
using UnityEngine;

namespace RaldeNix.ResKit
{
    public class ResKitFactory
    {
        /// <summary>
        /// 创建资源操作类
        /// </summary>
        /// <param name="assetName"></param>
        /// <param name="assetBundleName"></param>
        /// <returns></returns>
        public static Res Creat(string assetName, string assetBundleName)
        {
            Res res = null;
            if (assetBundleName != null)
            {
                  res =new AssetRes(assetName, assetBundleName);
            }
            else if (assetName.StartsWith("resources://"))
            {
                res = new ResourceResKit(assetName);
            }
            else
            {
                res = new AssetBundleRes(assetName);
            }
            return res;
        }
    }
}
