/*
 * Gives each model type T one lazily built shared instance, plus a table of IProxy objects keyed
 * by the proxy type's full name; RegisterProxy fills it and calls OnRegister, and RemoveProxy
 * takes an entry out and calls OnRemove.
 */
using System;
using System.Collections.Generic;



/// <summary>
/// 数据模块基类
/// </summary>
/// <typeparam name="T">包含无参构造函数的类</typeparam>
public abstract class BaseModel<T> where T : BaseModel<T>, new()
{
    /// <summary>
    /// Generic statics exist once per closed type, so each T keeps its own instance.
    /// </summary>
    private static T instance;
    protected readonly Dictionary<string, IProxy> proxyMap = new Dictionary<string, IProxy>(8);

    public void SetUp()
    {
        Init();
    }

    public virtual void Init()
    {

    }

    public static T Instance
    {
        get
        {

            if (instance == null)
            {
                try
                {
                    // If the constructor throws, the error is logged, null is returned and the
                    // next read tries again.
                    instance = new T();
                }
                catch (Exception e)
                {
                    //出錯冇得繼續玩
                    MyDebug.LogError(string.Format("{0}\n{1}\n{2}", typeof(T).Name, e.Message, e.StackTrace));
                }

                if (instance != null) instance.SetUp();
            }

            return instance;
        }
    }

    /// 注册Proxy对象

    public void RegisterProxy<T1>(object data) where T1 : class, IProxy
    {
        T1 newInst = Activator.CreateInstance<T1>();

        newInst.Data = data;
        // Registering the same proxy type again replaces the old entry without calling its
        // OnRemove.
        proxyMap[typeof(T1).FullName] = newInst;

        newInst.OnRegister();

    }



    /// 获取Proxy对象

    public T1 RetrieveProxy<T1>() where T1 : Proxy
    {

        IProxy proxy = null;

        if (proxyMap.TryGetValue(typeof(T1).FullName, out proxy) == false)

            return null;

        return proxy as T1;

    }



    /// 移除Proxy对象

    public IProxy RemoveProxy<T1>() where T1 : IProxy
    {
        string name = typeof(T1).FullName;

        if (proxyMap.ContainsKey(name))
        {

            IProxy removed = proxyMap[name];

            proxyMap.Remove(name);

            removed.OnRemove();

            return removed;

        }

        return null;

    }



    /// 判断是否拥有某个Proxy对象

    public bool HasProxy(string proxyName)
    {

        // proxyName must be a proxy type's FullName to match.
        return proxyMap.ContainsKey(proxyName);

    }
}
