/*
 * Loads a bundle under the name it was registered with. Dependencies from ResData are loaded first
 * through a private ResLoader, then the bundle itself is read with AssetBundle.LoadFromFile from
 * StreamingAssets. Releasing it unloads the bundle, recycles the loader and removes its name from
 * ResMgr's shared table.
 */
using System.IO;
using UnityEngine;

namespace RaldeNix.ResKit
{
    /// <summary>
    /// AB 包资源：先加载 ResData 给出的依赖包，再从 StreamingAssets 读包文件。
    /// 包都在本地，异步加载也直接读，读完即完成。
    /// </summary>
    public class AssetBundleRes : Res
    {
        /// <summary>
        /// 持有依赖包
        /// </summary>
        private ResLoader mResLoader = ResLoader.Allocate();

        public AssetBundleRes(string assetName)
        {
            Str_Name = assetName;
            Enum_State = ResState.Waiting;
        }

        #region Load

        protected override float CalculateProgress()
        {
            // Progress is only ever 0 or 1, and a failed load stays at 0.
            return Asset != null ? 1 : 0;
        }

        public override bool LoadSync<T>()
        {
            Enum_State = ResState.Loading;

            // 模拟模式下资源直接从工程读（见 AssetRes），不需要包
            if (!ProjectData.Is_ABSimulationMode)
            {
                string[] dependencies = ResData.Instance.GetDirectDependencies(Str_Name);
                for (int i = 0; i < dependencies.Length; i++)
                {
                    // Dependency bundles are loaded before this one, so assets taken from it can
                    // resolve their references into those bundles.
                    mResLoader.LoadSync<AssetBundle>(dependencies[i]);
                }

                string path = Path.Combine(Application.streamingAssetsPath, Str_Name);
                Asset = AssetBundle.LoadFromFile(path);
                if (Asset == null)
                {
                    MyDebug.LogError("[AssetBundleRes] 加载AB包失败: " + path);
                }
            }

            // The state becomes Finish even after a failed read, so a failure shows only in Asset
            // staying null.
            Enum_State = ResState.Finish;
            return Asset;
        }

        public override void LoadAsync<T>()
        {
            // The asynchronous path runs the synchronous load, so it has completed by the time
            // this returns.
            LoadSync<T>();
        }

        #endregion

        /// <summary>
        /// 回收：卸载包（已取出的资源保留），再释放依赖包
        /// </summary>
        protected override void OnReleaseRes()
        {
            if (Enum_State == ResState.Loading)
            {
                return;
            }
            AssetBundle bundle = Asset as AssetBundle;
            if (bundle != null)
            {
                // Unload(false) frees the bundle but leaves assets already loaded from it alive.
                bundle.Unload(false);
            }
            Asset = null;

            if (mResLoader != null)
            {
                mResLoader.Recycle2Cache();
                // The field is cleared so that a second release cannot recycle the same loader
                // twice.
                mResLoader = null;
            }

            ResMgr.Instance.dic_ShareLoadedAssets.Remove(Str_Name);
        }
    }
}
