/*
 * Pools LitJson JsonData objects so callers can borrow an empty object-type JsonData with GetJson
 * and hand it back with RecycledJson. The pool is created on the first PreLoadJson or GetJson
 * call; the two counters only track borrows and successful returns.
 */
using System.Collections;
using System.Collections.Generic;
using RaldeNix;
using LitJson;

public class DHClassPoolManager : Singleton<DHClassPoolManager>
{
    //for debug
    private int m_GetJsonCount = 0;

    private int m_PutJsonCount = 0;

    private ObjectPool<JsonData> m_JsonPool;

    private DHClassPoolManager()
    {

    }

    public IEnumerator PreLoadJson(int loadCount)
    {
        LoadJson(loadCount);
        yield return null;
    }

    /// <summary>
    /// Creates the pool once; later calls, even with another loadCount, leave the existing pool as
    /// it is.
    /// </summary>
    private void LoadJson(int loadCount = 100)
    {
        if (m_JsonPool == null)
        {
            m_JsonPool = new ObjectPool<JsonData>(
                () =>
                {
                    JsonData jsonData = new JsonData();
                    jsonData.SetJsonType(JsonType.Object);
                    return jsonData;
                },
                OnRecycledJson,
                OnDisposeJson,
                loadCount);
        }
    }

    public JsonData GetJson()
    {
        if (m_JsonPool == null)
        {
            LoadJson(100);
        }
        m_GetJsonCount++;
        var instance = m_JsonPool.Allocate();
        // Cleared again on each allocation so a borrowed object starts without earlier keys.
        instance.Clear();
        return instance;
    }

    private void OnRecycledJson(JsonData jsonData)
    {
        jsonData.Clear();
    }

    private void OnDisposeJson(JsonData jsonData)
    {
        jsonData = null;
    }

    public void RecycledJson(JsonData jsonData)
    {
        // The pool must already exist here, so this expects objects that came from GetJson.
        var ret = m_JsonPool.Recycle(jsonData);
        if (ret)
        {
            this.m_PutJsonCount++;
        }
        else
        {
            MyDebug.LogError("错误回收Json");
        }
    }
}
