/*
 * Pairs an asset's name with the name of the bundle that holds it.
 */
using UnityEngine;

namespace RaldeNix.ResKit
{
    public class AssetData
    {
        
        public string Str_Name;
        
        public string Str_AssetBundleName;
    }
}
