/*
 * Holds a bundle's name, the names of the bundles it depends on, and a list of asset records.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RaldeNix.ResKit
{
    public class AssetBundleData
    {
        
        public string Str_Name;
        
        public string[] Arr_StrAssetBundleNames;
        
        public List<AssetData> List_AssetDatas = new List<AssetData>();
    }
}
