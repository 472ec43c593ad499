/*
 * Answers which bundles a given bundle depends on, using one of two sources chosen by the
 * simulation-mode flag. In simulation mode the constructor fills a bundle list from the editor's
 * bundle settings, and lookups search that list. Otherwise lookups read the dependency array from
 * the profile's JSON.
 */
using System.Collections.Generic;
using RaldeNix;
using RaldeNix.Extensions;
using UnityEngine;
using LitJson;

namespace RaldeNix.ResKit
{
    public class ResData:Singleton<ResData>
    {

        private AssetBundleManifest mManifest;
        public bool Is_StreamingState = false;
        public List<AssetBundleData> List_AssetBundleDatas = new List<AssetBundleData>();

        private ResData()
        {
            // Load runs only once, because the instance is a singleton, so bundle names added in
            // the editor afterwards are not picked up.
            Load();

        }

        /// <summary>
        /// 获取相关依赖
        /// </summary>
        /// <param name="bundleName"></param>
        /// <returns></returns>
        public string[] GetDirectDependencies(string bundleName)
        {
            if (ProjectData.Is_ABSimulationMode)
            {
                return  GetDependenciesToMainnifest(bundleName);
            }
            else
            {
                return GetDependenciesToPackinfo(bundleName);
            }

        }
        string[] GetDependenciesToMainnifest(string bundleName)
        {
            if (ProjectData.Is_ABSimulationMode)
            {
                // An unknown bundle name gives an empty array rather than null, so callers can
                // loop over the result directly.
                return List_AssetBundleDatas.Find((data) => { return data.Str_Name == bundleName; })?.Arr_StrAssetBundleNames ?? new string[0];
            }
            else
            {
                return mManifest.GetDirectDependencies(bundleName);
            }
        }
        string[] GetDependenciesToPackinfo(string bundleName)
        {
            string arrStr = "[]";
            if (!ProjectData.Is_ABSimulationMode)
            {
                // The bundle's "dependenices" node is turned back into JSON text so that
                // JsonMapper can parse it as a string array. A bundle that is missing from abInfo
                // keeps the "[]" default.
                arrStr =Eagle.Instance.Cls_Profile.Item["abInfo"].Keys.Contains(bundleName)? Eagle.Instance.Cls_Profile.Item["abInfo"][bundleName]["dependenices"].ToJson():arrStr ;
            }

            // With the default "[]", the result is an empty array, never null.
            return JsonMapper.ToObject<string[]>(arrStr);
        }

        /// <summary>
        /// 加载引用包
        /// </summary>
        void Load()
        {
            if (ProjectData.Is_ABSimulationMode)
            {
                var abName = ResEditorTools.FnGetAllAssetBundleNames();
                foreach (var item in abName)
                {
                    AssetBundleData data = new AssetBundleData()
                    {
                        Str_Name = item,
                        Arr_StrAssetBundleNames = ResEditorTools.FnGetAssetBundleDependencies(item, false),
                    };
                    List_AssetBundleDatas.Add(data);
                }
            }
        }


    }
}
