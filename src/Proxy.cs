/*
 * Holds one data object and lets listeners watch it: WatchData calls a new callback at once with
 * this proxy and then subscribes it, DataChagne notifies the subscribers, and OnClear drops them
 * all.
 */
using System;


/// <summary>
/// 数据管理基类
/// </summary>
public class Proxy : IProxy
{
    /// <summary>
    /// 数据变化的时候调用
    /// </summary>
    private Action<Proxy> OnDataChange;

    /// <summary>
    /// BaseModel.RegisterProxy assigns this before OnRegister runs.
    /// </summary>
    public object Data { get; set; }

    public Proxy()
    {

    }

    public virtual void OnRegister()
    {

    }

    public virtual void OnRemove()
    {

    }


    public virtual void OnClear()
    {
        OnDataChange = null;
    }


    public virtual void DataChagne()
    {
        OnDataChange?.Invoke(this);
    }


    /// <summary>
    /// 监视数据变化
    /// </summary>
    /// <param name="cb"></param>
    public void WatchData(Action<IProxy> cb)
    {
        if (cb != null) cb(this);
        if (OnDataChange == null) OnDataChange = cb;
        else
            OnDataChange += cb;
    }


    /// <summary>
    /// 取消监视数据变化
    /// </summary>
    /// <param name="cb"></param>
    public void UnWatchData(Action<IProxy> cb)
    {
        if (OnDataChange != null)
            OnDataChange -= cb;
    }
}
