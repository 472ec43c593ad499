using System.Linq;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using RaldeNix.Extensions;
using RaldeNix.Tools;
using LitJson;

namespace RaldeNix.ResKit
{
    public class ResEditorTools
    {
        public static string[] FnGetAllAssetBundleNames()
        {
#if UNITY_EDITOR
            return AssetDatabase.GetAllAssetBundleNames();
#endif
            return null;
        }

        public static string[] FnGetAssetPathsFromAssetBundle(string assetBundleName)
        {
#if UNITY_EDITOR
            return AssetDatabase.GetAssetPathsFromAssetBundle(assetBundleName);
#endif
            return null;
        }

        public static string[] FnGetAssetPathsFromAssetBundleAndAssetName(string assetBundleName,string assetName)
        {
#if UNITY_EDITOR
            return AssetDatabase.GetAssetPathsFromAssetBundleAndAssetName(assetBundleName,assetName);
#endif
            return null;
        }

        public static string[] FnGetAssetBundleDependencies(string assetBundleName,bool recursive)
        {
#if UNITY_EDITOR
            return AssetDatabase.GetAssetBundleDependencies(assetBundleName,recursive);
#endif
            return null;
        }

        public static T FnLoadAsset<T>(string assetPath) where T : UnityEngine.Object
        {
#if UNITY_EDITOR
            return AssetDatabase.LoadAssetAtPath<T>(assetPath);
#endif
            return null;
        }
        public static T[] FnLoadAllAsset<T>(string assetPath) where T : UnityEngine.Object
        {
#if UNITY_EDITOR
            return AssetDatabase.LoadAllAssetsAtPath(assetPath).OfType<T>().ToArray();
#endif
            return null;
        }

        /// <summary>
        /// 清空ab包类型设置
        /// </summary>
        public static void FnClrearAB()
        {
#if UNITY_EDITOR
            string[] oldAssetbundleNames = AssetDatabase.GetAllAssetBundleNames();
            for (int j = 0; j < oldAssetbundleNames.Length; j++)
            {
                AssetDatabase.RemoveAssetBundleName(oldAssetbundleNames[j], true);
            }
#endif
        }
    }
}
