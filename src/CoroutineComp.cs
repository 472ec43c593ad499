/*
 * Runs coroutines on one lazily created, scene-persistent host object and hands out integer ids,
 * so callers can stop a routine later by id instead of keeping its IEnumerator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 协程组件
/// </summary>
public class CoroutineComp : MonoBehaviour
{
    private static CoroutineComp instance;

    /// <summary>
    /// 协程id
    /// </summary>
    private static int CoroutineId;

    /// <summary>
    /// 协程字典
    /// </summary>
    private static Dictionary<int, IEnumerator> CoroutinesDic;


    public static CoroutineComp Instance
    {
        get
        {
            // The first access creates the host GameObject, keeps it across scene loads and
            // creates the id dictionary, so the dictionary exists only after Instance has been
            // read.
            if (instance == null)
            {
                GameObject go = new GameObject("CoroutineComp");
                CoroutineComp coroutineRuntime = go.AddComponent<CoroutineComp>();
                DontDestroyOnLoad(go);
                instance = coroutineRuntime;
                CoroutinesDic = new Dictionary<int, IEnumerator>();
            }
            return instance;
        }
    }

    /// <summary>
    /// 协程运行协程 唯一的入口
    /// </summary>
    /// <param name="routine"></param>
    /// <returns></returns>
    public int DoStartCoroutine(IEnumerator routine)
    {
        // Ids start at 1 and rise by one per call; entries leave the dictionary only through
        // DoStopCoroutine.
        CoroutineId++;
        CoroutinesDic[CoroutineId] = routine;
        StartCoroutine(routine);
        return CoroutineId;
    }

    /// <summary>
    /// 协程停止协程 唯一的入口
    /// </summary>
    /// <param name="coroutineId"></param>
    public void DoStopCoroutine(int coroutineId)
    {
        if (CoroutinesDic.TryGetValue(coroutineId, out IEnumerator routine))
        {
            StopCoroutine(routine);
            CoroutinesDic.Remove(coroutineId);
        }
    }
}
