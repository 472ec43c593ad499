/*
 * Keeps a growing list of prefab instances under this transform and creates initialPoolSize
 * inactive ones in Start. Any inactive object counts as free. GetObjectFromPool returns the first
 * free object or makes a new one. Returning and resetting only deactivate objects, so none are
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShootPool : MonoBehaviour
{
    public GameObject prefab;
    public int initialPoolSize = 100;
    private List<GameObject> objectPool;

    private void Start()
    {
        InitializePool();
    }

    private void InitializePool()
    {
        objectPool = new List<GameObject>();

        for (int i = 0; i < initialPoolSize; i++)
        {
            GameObject newObject = Instantiate(prefab, transform);
            newObject.SetActive(false);
            objectPool.Add(newObject);
        }
    }

    /// <summary>
    /// With the default active = false, the returned object stays inactive and still counts as
    /// free. Two calls in a row without activating it return the same object.
    /// </summary>
    public GameObject GetObjectFromPool(bool active = false)
    {
        foreach (GameObject obj in objectPool)
        {
            if (!obj.activeSelf)
            {
                obj.SetActive(active);
                return obj;
            }
        }

        // 没有侦空的对象，生成一个新的
        GameObject newObject = Instantiate(prefab, transform);
        newObject.SetActive(active);
        objectPool.Add(newObject);
        return newObject;
    }

    public void ReturnObjectToPool(GameObject obj)
    {
        obj.SetActive(false);
    }

    /// <summary>
    /// This deactivates every pooled object at once, including any still in flight.
    /// </summary>
    public void ResetObjectToPool()
    {
        foreach (GameObject obj in objectPool)
        {
            obj.SetActive(false);
        }
    }
}
