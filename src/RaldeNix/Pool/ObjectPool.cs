/*
 * A pool of reusable objects, backed by a stack that hands out the last returned object first and
 * a set that mirrors the stack's contents. Membership checks use reference identity, so a type
 * that overrides Equals cannot make two different objects look pooled. Allocate pops a pooled
 * object, or calls the factory when the stack is empty, and runs no callback. Recycle runs
 * onRecycled, then either pushes the object or hands it to onDispose when the stack is full. Every
 * push or pop on the stack must be matched in the set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RaldeNix.Pool;

namespace RaldeNix
{
    /// <summary>
    /// 通用对象池。创建时先放入 initCount 个对象，池里最多也只留这么多，多回收的对象交给 onDispose 丢弃。
    /// </summary>
    public class ObjectPool<T> : IPool<T> where T : class
    {
        private readonly Func<T> mFactory;
        private readonly Action<T> mOnRecycled;
        private readonly Action<T> mOnDispose;
        private readonly int Int_MaxCount;

        private readonly Stack<T> mCacheStack = new Stack<T>();
        /// <summary>
        /// 池里现有的对象，按引用判断，防止同一个对象被回收两次
        /// </summary>
        private readonly HashSet<T> mCacheSet = new HashSet<T>(new RefComparer());

        public ObjectPool(Func<T> factory, Action<T> onRecycled, Action<T> onDispose, int initCount)
        {
            mFactory = factory;
            mOnRecycled = onRecycled;
            mOnDispose = onDispose;
            // 0 或负数表示不限数量
            Int_MaxCount = initCount > 0 ? initCount : int.MaxValue;

            // Example: initCount 5 creates five objects up front. A sixth object recycled while
            // those five are still pooled goes to onDispose instead.
            for (int i = 0; i < initCount; i++)
            {
                T obj = mFactory();
                mCacheStack.Push(obj);
                mCacheSet.Add(obj);
            }
        }

        public T Allocate()
        {
            if (mCacheStack.Count > 0)
            {
                T obj = mCacheStack.Pop();
                mCacheSet.Remove(obj);
                return obj;
            }
            // Objects made here are not tracked until they are recycled, so handing them back
            // later is accepted.
            return mFactory();
        }

        /// <summary>
        /// 空对象或已经在池里的对象返回 false。
        /// </summary>
        public bool Recycle(T obj)
        {
            if (obj == null || mCacheSet.Contains(obj))
            {
                return false;
            }

            // onRecycled runs before the capacity check, so objects that are about to be disposed
            // are reset too.
            if (mOnRecycled != null)
            {
                mOnRecycled(obj);
            }

            if (mCacheStack.Count >= Int_MaxCount)
            {
                // 池已满，不再保留
                if (mOnDispose != null)
                {
                    mOnDispose(obj);
                }
                return true;
            }

            mCacheStack.Push(obj);
            mCacheSet.Add(obj);
            return true;
        }

        private class RefComparer : IEqualityComparer<T>
        {
            public bool Equals(T x, T y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(T obj)
            {
                // RuntimeHelpers.GetHashCode gives the identity hash and ignores any GetHashCode
                // override on T.
                return RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
