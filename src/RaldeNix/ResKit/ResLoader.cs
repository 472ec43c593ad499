/*
 * Pools loaders that each remember the shared Res objects they asked for. FnmGetRes finds a
 * resource in ResMgr's table, creating and registering it on a miss, and retains it once per
 * loader. LoadSync and LoadAsync then start a load only when the Res has not finished or has no
 * asset. Recycle2Cache releases every held Res, which may bring a count to zero and unload it,
 * then pushes the loader onto the static stack that Allocate pops.
 */
using System;
using System.Collections.Generic;
using RaldeNix.Extensions;
using RaldeNix.Pool;

namespace RaldeNix.ResKit
{
    /// <summary>
    /// 资源加载器：从 ResMgr 的共享表取 Res（没有就经 ResKitFactory 创建），每个 Res 只持有一次引用。
    /// 用完调 Recycle2Cache 释放持有的全部资源并把自己放回缓存。
    /// </summary>
    public class ResLoader : IPoolType
    {
        /// <summary>
        /// Shared by all loaders and locked in Allocate and Recycle2Cache; the lock covers only
        /// this stack, not list_Res or ResMgr's table.
        /// </summary>
        private static readonly Stack<ResLoader> mCacheLoaders = new Stack<ResLoader>();

        /// <summary>
        /// 从缓存取一个加载器，没有就新建
        /// </summary>
        public static ResLoader Allocate()
        {
            lock (mCacheLoaders)
            {
                if (mCacheLoaders.Count > 0)
                {
                    ResLoader loader = mCacheLoaders.Pop();
                    // Reset so the reused loader can be recycled again; left true, its next
                    // Recycle2Cache would return early and release nothing.
                    loader.Is_Recycled = false;
                    return loader;
                }
            }
            return new ResLoader();
        }

        private readonly List<Res> list_Res = new List<Res>();
        /// <summary>
        /// Guards against pushing one loader onto the stack twice.
        /// </summary>
        private bool Is_Recycled;

        /// <summary>
        /// Private, so loaders come only from Allocate.
        /// </summary>
        private ResLoader()
        {
        }

        /// <summary>
        /// 持有资源的平均进度；没有资源时为 1
        /// </summary>
        public float Progress
        {
            get
            {
                if (list_Res.Count == 0)
                {
                    return 1;
                }
                float total = 0;
                for (int i = 0; i < list_Res.Count; i++)
                {
                    total += list_Res[i].Progress;
                }
                // Plain mean: one finished Res (1) and one loading at 0.5 give 0.75.
                return total / list_Res.Count;
            }
        }

        /// <summary>
        /// 同步加载。assetBundleName 为空时：resources:// 开头从 Resources 读，否则 assetName 就是 AB 包名
        /// </summary>
        public T LoadSync<T>(string assetName, string assetBundleName = null) where T : UnityEngine.Object
        {
            Res res = FnmGetRes(assetName, assetBundleName);
            // 没加载过、或上次没加载到（资源为空/已被销毁）时再加载
            if (res.Enum_State != ResState.Finish || res.Asset == null)
            {
                // Also runs when an async load of the same Res is still under way, since that
                // state is not Finish.
                res.LoadSync<T>();
            }
            // Yields null when the asset is missing or is not a T.
            return res.Asset as T;
        }

        /// <summary>
        /// 异步加载（resources:// 路径或 AB 包名），完成后回调；已加载好的立即回调
        /// </summary>
        public void LoadAsync<T>(string assetName, Action<T> onLoaded) where T : UnityEngine.Object
        {
            // A null bundle name makes the table key the assetName itself.
            Res res = FnmGetRes(assetName, null);
            // 没加载过、或上次没加载到（资源为空/已被销毁）时先开始加载；同步就完成的，下面注册时立即回调
            if (res.Enum_State == ResState.Waiting || (res.Enum_State == ResState.Finish && res.Asset == null))
            {
                // A Res already Loading is not restarted; the listener below just queues behind
                // the running load.
                res.LoadAsync<T>();
            }
            res.AddLoadedListener(loadedRes =>
            {
                if (onLoaded != null)
                {
                    // onLoaded receives null when the asset is missing or is not a T.
                    onLoaded(loadedRes.Asset as T);
                }
            });
        }

        /// <summary>
        /// 释放持有的资源，放回缓存
        /// </summary>
        public void Recycle2Cache()
        {
            if (Is_Recycled)
            {
                return;
            }
            // 倒序释放：后加载的（依赖它的）先放
            for (int i = list_Res.Count - 1; i >= 0; i--)
            {
                // This loader retained each entry exactly once, because FnmGetRes checks Contains,
                // so one Release per entry balances it.
                list_Res[i].Release(this);
            }
            // Emptied so the pooled loader starts with nothing held when Allocate hands it out
            // again.
            list_Res.Clear();
            Is_Recycled = true;
            lock (mCacheLoaders)
            {
                mCacheLoaders.Push(this);
            }
        }

        /// <summary>
        /// 共享表的键：AB 里的资源为 包名+资源名（与 AssetRes.OnReleaseRes 一致），其余为名字本身
        /// </summary>
        private Res FnmGetRes(string assetName, string assetBundleName)
        {
            string key = assetBundleName == null ? assetName : assetBundleName.AddEnd(assetName);
            Dictionary<string, Res> dic = ResMgr.Instance.dic_ShareLoadedAssets;
            Res res;
            if (!dic.TryGetValue(key, out res))
            {
                // On a miss the new Res enters the table before any Retain, with RefCount 0 until
                // the lines below run.
                res = ResKitFactory.Creat(assetName, assetBundleName);
                dic.Add(key, res);
            }
            // One loader counts a resource once however often it asks. Example: loader A loads the
            // same resource twice, giving RefCount 1; loader B loads it, giving 2; recycling A
            // brings it back to 1.
            if (!list_Res.Contains(res))
            {
                res.Retain(this);
                list_Res.Add(res);
            }
            return res;
        }
    }
}
