using System;
using System.Collections.Generic;
using RaldeNix.Extensions;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
namespace RaldeNix.ResKit
{
    public class AssetRes : Res
    {

        private string Str_MyBundleName;
        private AssetBundleRequest assetRequest;
        public AssetRes(string assetName, string assetBundleName)
        {
            Str_Name = assetName;
            Str_MyBundleName = assetBundleName;
            Enum_State = ResState.Waiting;
        }



        #region Load


        protected override float CalculateProgress()
        {
            if (null == assetRequest)
            {
                return 0;
            }
            return assetRequest.progress;
        }

        // 重写资源加载方法，加载 AB 包中的资源
        private ResLoader mResLoader = ResLoader.Allocate();
        public void LoadAll()
        {

        }
        public override void LoadAsync<T>()
        {
            Enum_State = ResState.Loading;
            mResLoader.LoadAsync<AssetBundle>(Str_MyBundleName, bundle =>
            {
                if (ProjectData.Is_ABSimulationMode)
                {
                    var assetPaths = ResEditorTools.FnGetAssetPathsFromAssetBundleAndAssetName(Str_MyBundleName,Str_Name);
                    if (assetPaths != null && assetPaths.Length>0)
                    {
                        Asset = ResEditorTools.FnLoadAsset<T>(assetPaths[0]);
                        Enum_State = ResState.Finish;
                    }
                    else
                    {
                        MyDebug.LogError(Str_MyBundleName+"---"+Str_Name+"未找到资源，请检查");
                        Enum_State = ResState.Finish;
                        return;
                    }
                    return;
                }

                try
                {
                    assetRequest = bundle.LoadAssetAsync<T>(Str_Name);
                    assetRequest.completed += operation =>
                    {
                        Asset = assetRequest.asset;

                        if (Asset == null)
                        {
                            MyDebug.LogError(Str_MyBundleName+"---"+Str_Name+" 未找到资源，请检查！");
                        }

                        Enum_State = ResState.Finish;
                        assetRequest = null;
                    };
                }
                catch (Exception e)
                {
                    MyDebug.LogError("[AssetRes] 异步加载资源 " + Str_MyBundleName+"---"+Str_Name + " 失败: " + e.Message + " ---"+e.StackTrace);
                }
            });
        }

        public override bool LoadSync<T>()
        {
            Enum_State = ResState.Loading;
            if (ProjectData.Is_ABSimulationMode)
            {
                var assetPaths = ResEditorTools.FnGetAssetPathsFromAssetBundleAndAssetName(Str_MyBundleName, Str_Name);
                if (assetPaths != null && assetPaths.Length > 0)
                {
                    Asset = ResEditorTools.FnLoadAsset<T>(assetPaths[0]);
                }
                else
                {
                    MyDebug.LogError(Str_MyBundleName + "---" + Str_Name + "未找到资源，请检查");
                }
                Enum_State = ResState.Finish;
                return Asset;
            }

            try
            {
                if (assetRequest != null)
                {
                    Asset = assetRequest.asset;
                }
                else
                {
                    AssetBundle ab = mResLoader.LoadSync<AssetBundle>(Str_MyBundleName);
                    Asset = ab.LoadAsset<T>(Str_Name);
                }

                if (Asset == null)
                {
                    MyDebug.LogError(Str_MyBundleName + "---" + Str_Name + "未找到资源，请检查！");
                }
            }
            catch (Exception e)
            {
                MyDebug.LogError("[AssetRes] 同步加载资源 " + Str_MyBundleName + "---" + Str_Name + " 失败: " + e.Message + "---"+ e.StackTrace);
            }

            Enum_State = ResState.Finish;

            return Asset;
        }

        #endregion

        /// <summary>
        /// 回收
        /// </summary>
        protected override void OnReleaseRes()
        {
            if (Enum_State == ResState.Loading)
            {
                return;
            }
            if (mResLoader != null)
            {
                mResLoader.Recycle2Cache();
                mResLoader = null;
            }
            if (Asset != null)
            {
                if (!(Asset is GameObject || IsUIatlas()))
                {
                    if (Asset.name.Contains("map_")||Asset.name.Contains("sppp")||Asset.name.Contains("img__"))
                    {
                        return;
                    }
                    Resources.UnloadAsset(Asset);
                }
                Asset = null;
            }

            string name = Str_MyBundleName.AddEnd(Str_Name);
            ResMgr.Instance.dic_ShareLoadedAssets.Remove(name);
        }


        private bool IsUIatlas()
        {
            bool check = false;
            foreach (var item in Str_MyBundleName.Split('_'))
            {
                if (item.CompareOrdinalIgnoreCase("uiatlas"))
                {
                    check = true;
                }
                else if (item.CompareOrdinalIgnoreCase("loader"))
                {
                    check = false;
                }
            }
            return check;
        }


    }
}
