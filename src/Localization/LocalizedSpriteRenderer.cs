/*
 * Shows a per-language sprite on a SpriteRenderer, loaded synchronously through a ResKit ResLoader
 * from a language-specific bundle. The sprite is reloaded on enable, on Start, on SetAsset and on
 * each language change.
 */
using UnityEngine;
using RaldeNix.ResKit;

namespace Localization
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(SpriteRenderer))]
    [AddComponentMenu("Localization/LocalizedSpriteRenderer")]
    public class LocalizedSpriteRenderer : LocalizedBehaviour
    {
        /// <summary>
        /// 图片组件
        /// </summary>
        private SpriteRenderer Spr_Comp;
        /// <summary>
        /// 切换语言，名称
        /// </summary>
        public string Assets;

        private void Awake()
        {
            Spr_Comp = GetComponent<SpriteRenderer>();
        }

        public void Start()
        {
            UpdateImg();
        }
        public void SetAsset(string assets)
        {
            Assets = assets;
            UpdateImg();
        }
        private void UpdateImg()
        {
            if (Spr_Comp == null)
            {
                Spr_Comp = GetComponent<SpriteRenderer>();
            }

            // Nothing is shown until a language is loaded; the sprite already on the renderer stays.
            if (LocalizationMng.cur == null) return;

            // A new loader is allocated for each refresh, and Recycle2Cache is called on it once
            // the sprite is assigned.
            ResLoader resLoader = ResLoader.Allocate();

            // For example, Assets title with language en loads asset title_en from
            // uiatlas_loader_en.qqby. Whatever LoadSync returns is assigned as is.
            var sprite = resLoader.LoadSync<Sprite>(Assets + "_" + LocalizationMng.cur.Language, "uiatlas_loader_" + LocalizationMng.cur.Language + ".qqby");

            Spr_Comp.sprite = sprite;

            resLoader.Recycle2Cache();
        }

        public override void UpdateLocalization()
        {
            UpdateImg();
        }
    }
}
