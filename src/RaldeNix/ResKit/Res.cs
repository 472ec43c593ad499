/*
 * Holds one loaded asset that any number of loaders share. Retain and Release keep RefCount, and
 * the drop to zero hands unloading to the subclass's OnReleaseRes. Subclasses carry out loading
 * through LoadSync and LoadAsync and report it by setting Enum_State. Assigning Finish flushes the
 * queued load listeners, while a listener added after Finish is called at once. Progress asks the
 * subclass only while Loading, and fixes 0 for other unfinished states and 1 for Finish.
 */
using System;
using System.Collections.Generic;
using RaldeNix.Tools;

namespace RaldeNix.ResKit
{
    /// <summary>
    /// 资源基类：一份资源在 ResMgr 的共享表里只有一个 Res，各个 ResLoader 用引用计数共用它，
    /// 计数归零时调用 OnReleaseRes 卸载（子类在那里把自己移出共享表）。
    /// </summary>
    public abstract class Res : ICounter
    {
        /// <summary>
        /// 资源名（AssetRes 为资源名，ResourceResKit 为 resources:// 路径，AssetBundleRes 为包名）
        /// </summary>
        public string Str_Name { get; protected set; }

        /// <summary>
        /// Starts at Waiting, so a new Res reports progress 0 and queues listeners until a subclass
        /// sets Finish.
        /// </summary>
        private ResState mState = ResState.Waiting;
        /// <summary>
        /// 加载状态，设为 Finish 时通知等待中的异步回调
        /// </summary>
        public ResState Enum_State
        {
            get { return mState; }
            protected set
            {
                // The field is set before the notify, so listeners read Enum_State as Finish.
                // Every assignment of Finish notifies, but only listeners queued since the last
                // flush run.
                mState = value;
                if (mState == ResState.Finish)
                {
                    FnmNotifyLoaded();
                }
            }
        }

        public UnityEngine.Object Asset { get; protected set; }

        /// <summary>
        /// 加载进度 0~1
        /// </summary>
        public float Progress
        {
            get
            {
                switch (Enum_State)
                {
                    case ResState.Loading:
                        // CalculateProgress is consulted only in this state, so subclasses need
                        // not handle the other states.
                        return CalculateProgress();
                    case ResState.Finish:
                        return 1;
                    default:
                        return 0;
                }
            }
        }

        protected abstract float CalculateProgress();

        public abstract bool LoadSync<T>() where T : UnityEngine.Object;

        public abstract void LoadAsync<T>() where T : UnityEngine.Object;

        /// <summary>
        /// 引用计数归零时调用
        /// </summary>
        protected abstract void OnReleaseRes();

        #region 加载完成回调

        /// <summary>
        /// Created on the first queued listener; stays null for a Res that finishes before anyone
        /// waits on it.
        /// </summary>
        private List<Action<Res>> list_OnLoaded;

        /// <summary>
        /// 加载完成后回调一次；已经完成的话立即回调
        /// </summary>
        internal void AddLoadedListener(Action<Res> onLoaded)
        {
            if (onLoaded == null)
            {
                return;
            }
            if (Enum_State == ResState.Finish)
            {
                // Runs synchronously on the caller's stack, before AddLoadedListener returns.
                onLoaded(this);
                return;
            }
            if (list_OnLoaded == null)
            {
                list_OnLoaded = new List<Action<Res>>();
            }
            list_OnLoaded.Add(onLoaded);
        }

        private void FnmNotifyLoaded()
        {
            if (list_OnLoaded == null || list_OnLoaded.Count == 0)
            {
                return;
            }
            // 先取出再回调，回调里再加的监听不会丢
            var callbacks = list_OnLoaded.ToArray();
            // Clearing before the loop makes each queued listener run exactly once per flush.
            list_OnLoaded.Clear();
            for (int i = 0; i < callbacks.Length; i++)
            {
                callbacks[i](this);
            }
        }

        #endregion

        #region 引用计数

        public int RefCount { get; private set; }

        /// <summary>
        /// Owner is ignored; each call adds one whoever makes it.
        /// </summary>
        public void Retain(object Owner = null)
        {
            RefCount++;
        }

        public void Release(object Owner = null)
        {
            // Surplus releases are ignored, so RefCount never goes below zero and OnReleaseRes
            // runs once per drop to zero. Example: two Retains then three Releases give 1, then 0
            // with OnReleaseRes, then nothing.
            if (RefCount <= 0)
            {
                return;
            }
            RefCount--;
            if (RefCount == 0)
            {
                OnReleaseRes();
            }
        }

        #endregion
    }
}
