/*
 * Loads an asset through Unity's Resources API, either synchronously or asynchronously, and
 * reports progress. On release it unloads the asset and removes its entry from the shared table of
 * loaded assets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RaldeNix.ResKit
{
    public class ResourceResKit : Res
    {
        private string Str_AssetPath;
        public ResourceResKit(string Path)
        {
            list_LoaderAssets = new List<Res>();
            Str_AssetPath =Path.Substring("resources://".Length);
            Str_Name = Path;
            Enum_State = ResState.Waiting;
        }



        #region Load

        List<Res> list_LoaderAssets;

        private ResourceRequest request;
        public override bool LoadSync<T>()
        {
            // If an async request is still stored, its asset is used instead of starting a second
            // load.
            if (request!=null)
            {
                Asset = request.asset;
            }
            else
            {
                Asset = Resources.Load<T>(Str_AssetPath);
            }
            Enum_State = ResState.Finish;
            // Asset is converted to bool, so the result is false when nothing was loaded.
            return Asset;
        }

        public override void LoadAsync<T>()
        {
            Enum_State = ResState.Loading;
            request = Resources.LoadAsync<T>(Str_AssetPath);
            request.completed += operation =>
            {
                Asset = request.asset;

                Enum_State = ResState.Finish;
                // Clearing the request makes CalculateProgress return 0 again.
                request = null;
            };
        }

        #endregion


        protected override float CalculateProgress()
        {
            if (null == request)
            {
                return 0;
            }
            return request.progress;
        }

        protected override void OnReleaseRes()
        {
            if (Asset != null)
            {
                // GameObjects are not passed to Resources.UnloadAsset, which accepts only
                // non-GameObject assets.
                if (!(Asset is GameObject))
                {
                    Resources.UnloadAsset(Asset);
                }
                Asset = null;
            }
            ResMgr.Instance.dic_ShareLoadedAssets.Remove(Str_Name);
        }
    }
}
