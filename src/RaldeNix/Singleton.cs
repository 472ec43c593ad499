/*
 * Creates one instance per closed type T on first access, through reflection, so the constructor
 * may be private. Double-checked locking on a per-type lock makes concurrent first reads build a
 * single object. OnSingletonInit runs once after creation, and only when T implements ISingleton.
 */
using System;
using System.Reflection;

namespace RaldeNix
{
    /// <summary>
    /// 单例基类。子类写一个私有无参构造，第一次取 Instance 时通过反射创建，之后一直是同一个对象。
    /// </summary>
    public abstract class Singleton<T> : ISingleton where T : class
    {
        /// <summary>
        /// Static fields of a generic class are separate for each T, so Singleton&lt;ResMgr&gt; and
        /// Singleton&lt;RandomSeed&gt; each have their own instance and lock.
        /// </summary>
        private static T mInstance;
        private static readonly object mLock = new object();

        public static T Instance
        {
            get
            {
                if (mInstance == null)
                {
                    lock (mLock)
                    {
                        // Checked again inside the lock, since another thread may have created the
                        // instance between the first check and taking the lock.
                        if (mInstance == null)
                        {
                            mInstance = CreateInstance();
                            // 实例已经赋值后再回调，回调里再取 Instance 不会重复创建
                            (mInstance as ISingleton)?.OnSingletonInit();
                        }
                    }
                }
                return mInstance;
            }
        }

        private static T CreateInstance()
        {
            // 私有构造也能取到，所以不需要 new() 约束
            ConstructorInfo ctor = typeof(T).GetConstructor(
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                null, Type.EmptyTypes, null);
            // The lookup covers public and non-public constructors with no parameters; any other
            // shape lands here.
            if (ctor == null)
            {
                throw new InvalidOperationException(typeof(T).Name + " 缺少无参构造，无法创建单例");
            }
            try
            {
                return (T)ctor.Invoke(null);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // 抛出构造函数里的原始异常，不带反射的外壳
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                // Not reached at run time, because Throw above always throws; it only lets the
                // catch block end without returning a value.
                throw;
            }
        }

        /// <summary>
        /// 实例创建后调用一次，子类按需重写。
        /// </summary>
        public virtual void OnSingletonInit()
        {
        }
    }
}
