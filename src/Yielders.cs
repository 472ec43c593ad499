/*
 * Hands out shared yield instructions for coroutines: one WaitForEndOfFrame and one cached
 * WaitForSeconds per hundredth-of-a-second key.
 */
using System.Collections.Generic;
using UnityEngine;


public static class Yielders
{
    static readonly IDictionary<int, WaitForSeconds> _waitForSecsLookup = new Dictionary<int, WaitForSeconds>();
    static readonly WaitForEndOfFrame _waitForEndOfFrame = new WaitForEndOfFrame();
    public static WaitForEndOfFrame WaitForEndOfFrame
    {
        get { return _waitForEndOfFrame; }
    }

    public static WaitForSeconds GetWaitForSeconds(float seconds)
    {
        WaitForSeconds wfs;
        // The key truncates to hundredths, so 0.5 and 0.504 both map to 50 and share whichever
        // instance was created first.
        int key = (int)(seconds * 100f);

        if (!_waitForSecsLookup.TryGetValue(key, out wfs))
            _waitForSecsLookup.Add(key, wfs = new WaitForSeconds(seconds));

        return wfs;
    }
}
