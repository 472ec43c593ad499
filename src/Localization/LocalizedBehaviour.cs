/*
 * Base for components that redraw themselves when the language changes: each enabled instance is
 * subscribed to OnLocalizationChanged and refreshes at once on enable.
 */
using UnityEngine;

namespace Localization
{
    public abstract class LocalizedBehaviour : MonoBehaviour, ILocalizationHandler
    {
        /// <summary>
        /// 更新本地化
        /// </summary>
        public abstract void UpdateLocalization();

        protected virtual void OnEnable()
        {
            LocalizationMng.OnLocalizationChanged += UpdateLocalization;
            UpdateLocalization();
        }

        protected virtual void OnDisable()
        {
            LocalizationMng.OnLocalizationChanged -= UpdateLocalization;
        }
    }
}
