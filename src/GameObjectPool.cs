/*
 * Pools GameObjects by integer type, each type with one prefab and a queue of inactive instances
 * under the pool's transform. Awake registers the serialized list through AddPrefab, which
 * pre-builds instances. Take dequeues one or builds a fresh one. Recycle deactivates an object and
 * queues it under the type stored in the PoolObject tag that CreateObject attaches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[DisallowMultipleComponent]
public class PoolObject : MonoBehaviour
{
    [System.NonSerialized] public string label;

    /// <summary>
    /// Recycle uses this as the queue key; a PoolObject that CreateObject never set keeps -1 and is
    /// queued under type -1.
    /// </summary>
    [System.NonSerialized] public int type = -1;
}


/// <summary>
/// 游戏物体对象池
/// </summary>
public class GameObjectPool : MonoBehaviour
{
    [System.Serializable]
    public class PoolObjectPrefab
    {
        [Tooltip("预制类型")]
        public int type;
        [Tooltip("对象池初始数量")]
        public int initCount;
        [Tooltip("预制对象")]
        public GameObject prefab;
    }

    private Dictionary<int, GameObject> allPrefab = new Dictionary<int, GameObject>();
    private Dictionary<int, Queue<GameObject>> objectPools = new Dictionary<int, Queue<GameObject>>();

    [Tooltip("对象池的预制列表")]
    [SerializeField]
    private List<PoolObjectPrefab> prefabList;

    void Awake()
    {
        if(prefabList != null)
        {
            foreach(PoolObjectPrefab entry in prefabList)
            {
                if(entry.prefab != null)
                {
                    AddPrefab(entry.type, entry.initCount, entry.prefab);
                }
            }
        }
    }


    //获得所有原预制体
    public List<GameObject> InternalGetPrefabs()
    {
        // Reads only the serialized list, so prefabs added later through AddPrefab are missing.
        var list = new List<GameObject>();

        if (prefabList != null)
        {
            foreach (PoolObjectPrefab entry in prefabList)
            {
                if (entry.prefab != null)
                {
                    list.Add(entry.prefab);
                }
            }
        }

        return list;
    }

    #region 基本算法

    /// <summary>
    /// 注入一个预制体对象到 pool 中
    /// </summary>
    /// <param name="type"></param>
    /// <param name="initNum"></param>
    /// <param name="prefab"></param>
    public void AddPrefab(int type, int initNum, GameObject prefab)
    {
        // A repeated type only warns; the prefab is replaced and InitPool rebuilds that type's
        // queue.
        if (allPrefab.ContainsKey(type))
            Debug.LogWarningFormat("[GameObjectPool] Type {0} of prefab is already existed.", type);

        allPrefab[type] = prefab;
        InitPool(prefab, type, initNum);
    }

    /// <summary>
    /// 取一个对象
    /// </summary>
    /// <param name="type">要拿出对象类型</param>
    /// <returns></returns>
    public GameObject Take(int type = 0) {
        Queue<GameObject> pool;

        //尝试在池子里拿一个出来
        if (objectPools.TryGetValue(type, out pool) && pool.Count > 0)
        {
            GameObject instance = pool.Dequeue();
            instance.SetActive(true);
            return instance;
        }

        
        //池子里没有，就直接生成，偷偷的
        GameObject prefab;
        // When the queue is empty or missing, a new instance is built from the registered prefab
        // and is not parented under the pool until it is recycled; an unregistered type returns
        // null.
        if (allPrefab.TryGetValue(type, out prefab))
        {
            GameObject instance = CreateObject(type, prefab);
            instance.SetActive(true);
            return instance;
        }

        return null;
    }

    /// <summary>
    /// 回收对象
    /// </summary>
    /// <param name="go"></param>
    public void Recycle(GameObject go)
    {
        PoolObject instance = go.GetComponent<PoolObject>();
        if (instance == null)
        {
            Debug.LogWarning("Specified object is not a pooled instance: " + go.name);
        }
        else
        {

            Queue<GameObject> pool;
            // A type with no queue gets one, so objects recycled after Remove can still be taken
            // from it, though Take can no longer build new ones for that type.
            if (objectPools.TryGetValue(instance.type, out pool) == false)
            {
                pool = new Queue<GameObject>();
                objectPools.Add(instance.type, pool);
            }

            //挂到rooter
            go.SetActive(false);
            // Because worldPositionStays is false, the object keeps its local position, rotation
            // and scale values under the pool.
            go.transform.SetParent(transform, false);
            // There is no duplicate check: recycling an object that is already queued adds it
            // twice.
            pool.Enqueue(go);
        }
    }
    //回收对象
    public void Recycle(Transform trans)
    {
        Recycle(trans.gameObject);
    }

    /// <summary>
    /// 清空对象池
    /// </summary>
    public void Clear()
    {
        // Queued instances are not destroyed; they stay inactive under the pool's transform, as
        // they also do in Remove.
        allPrefab.Clear();
        foreach (Queue<GameObject> queue in objectPools.Values)
            queue.Clear();
        objectPools.Clear();
    }

    /// <summary>
    /// 移除对象池中的某个对象的池子
    /// </summary>
    /// <param name="type"></param>
    public void Remove(int type)
    {
        allPrefab.Remove(type);
        Queue<GameObject> pool;
        if (objectPools.TryGetValue(type, out pool))
        {
            pool.Clear();
            objectPools.Remove(type);
        }
    }

    #endregion

    #region 构建对象池和对象池辅助函数

    /// <summary>
    /// 构建对象池，预加载num个对象
    /// </summary>
    /// <param name="prefab"></param>
    /// <param name="num"></param>
    private void InitPool(GameObject prefab, int type, int num)
    {
        Queue<GameObject> pool;
        if (objectPools.TryGetValue(type, out pool) == false)
        {
            pool = new Queue<GameObject>();
            objectPools.Add(type, pool);
        }

        // Refilling drops any queued entries without destroying them, then builds num new ones; a
        // num of 0 or less leaves the queue empty.
        pool.Clear();
        for (int i = 0; i < num; i++)
        {
            GameObject instance = CreateObject(type, prefab);

            instance.SetActive(false);
            instance.transform.SetParent(transform, false);

            pool.Enqueue(instance);
        }
    }

    private GameObject CreateObject(int type, GameObject prefab)
    {
        GameObject go = GameObject.Instantiate(prefab);

        PoolObject instance = go.GetComponent<PoolObject>();

        if (instance == null)
        {
            instance = go.AddComponent<PoolObject>();
        }
        // Every instance gets a PoolObject tag here, reusing one the prefab already carries, and
        // Recycle depends on it.
        instance.type = type;
        instance.label = prefab.name;

        return go;
    }

    #endregion

}
