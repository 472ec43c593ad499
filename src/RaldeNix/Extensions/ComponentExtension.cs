/*
 * Extension methods that shorten common Unity calls on components, transforms, game objects and UI
 * graphics. They also include a gray-out helper that loads one material from Resources on first
 * use and assigns it to any Graphic. The material lives in a static field, so every grayed Graphic
 * shares the same instance. If the load fails the field stays null, and the next call tries to
 * load it again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RaldeNix.Extensions
{
    /// <summary>
    /// Component / Transform / GameObject / Graphic 的常用扩展。
    /// </summary>
    public static class ComponentExtension
    {
        /// <summary>
        /// 显示或隐藏组件所在的 GameObject
        /// </summary>
        public static void SetActive(this Component selfComponent, bool value)
        {
            selfComponent.gameObject.SetActive(value);
        }

        /// <summary>
        /// 隐藏组件所在的 GameObject
        /// </summary>
        public static T Hide<T>(this T selfComponent) where T : Component
        {
            selfComponent.gameObject.SetActive(false);
            // The same component is returned so calls can be chained, for example after
            // Instantiate.
            return selfComponent;
        }

        /// <summary>
        /// 本地坐标、旋转归零，缩放归一（新实例化到父节点下时用）
        /// </summary>
        public static void ResetAll(this Transform selfTrans)
        {
            selfTrans.localPosition = Vector3.zero;
            selfTrans.localRotation = Quaternion.identity;
            selfTrans.localScale = Vector3.one;
        }

        /// <summary>
        /// 三个轴等比缩放
        /// </summary>
        public static void SetLocalScale(this Component selfComponent, float scale)
        {
            selfComponent.transform.localScale = new Vector3(scale, scale, scale);
        }

        public static void SetLocalScale(this Component selfComponent, Vector3 scale)
        {
            selfComponent.transform.localScale = scale;
        }

        /// <summary>
        /// 按路径找子节点，等同 go.transform.Find(path)
        /// </summary>
        public static Transform Find(this GameObject selfObj, string path)
        {
            // The path is relative to this object and may use '/' for deeper children.
            // Transform.Find returns null when nothing matches.
            return selfObj.transform.Find(path);
        }

        /// <summary>
        /// 灰色材质，第一次置灰时从 Resources 加载
        /// </summary>
        private static Material mGrayMat;
        private const string Str_GrayMatPath = "Materials/UIGray";

        /// <summary>
        /// 恢复默认材质
        /// </summary>
        public static void SetDefaultMat(this Graphic selfGraphic)
        {
            // A null material makes the Graphic fall back to its default material, which undoes
            // SetGrayMat.
            selfGraphic.material = null;
        }

        /// <summary>
        /// 置灰
        /// </summary>
        public static void SetGrayMat(this Graphic selfGraphic)
        {
            if (mGrayMat == null)
            {
                mGrayMat = Resources.Load<Material>(Str_GrayMatPath);
                if (mGrayMat == null)
                {
                    MyDebug.LogWarning("未找到置灰材质 " + Str_GrayMatPath);
                    // When the material is missing, the graphic is left with its current material.
                    return;
                }
            }
            selfGraphic.material = mGrayMat;
        }
    }
}
