/*
 * Shows a per-language sprite on an Image, loaded from Resources by a path built from Assets and
 * the current language. The sprite is reloaded on enable, on Start, on SetAsset and on each
 * language change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Localization
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Image))]
    [AddComponentMenu("Localization/LocalizedImage")]
    public class LocalizedImg : LocalizedBehaviour
    {
        public string Assets;

        public bool IsFlg;

        public GameObject ParentPanel;

        /// <summary>
        /// 图片组件
        /// </summary>
        private Image ImageComp;
        private void Awake()
        {
            ImageComp = GetComponent<Image>();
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
            if (LocalizationMng.cur == null) return;

            // SetAsset may run before Awake, for example on an inactive object, so the component
            // is fetched here too.
            if (ImageComp == null)
            {
                ImageComp = GetComponent<Image>();
            }

            // For example, Assets btn_ok with language en gives GameUI/en/btn_ok_en. If no sprite
            // is found there, the error is logged and the current sprite is kept.
            var path = "GameUI/" + LocalizationMng.cur.Language + "/" + Assets + "_" + LocalizationMng.cur.Language;
            var sprite = Resources.Load<Sprite>(path);

            if (sprite != null)
            {
                ImageComp.sprite = sprite;
            }
            else
            {
                Debug.LogError("Failed to load image.");
            }
        }

        public override void UpdateLocalization()
        {
            UpdateImg();
        }
    }

}
