/*
 * Adds press feedback to an Image-based button. Start subscribes to TouchEventTrigger down, up,
 * exit and click events and records the initial scale and colour. OnDown tweens the scale
 * according to Enum_BtnEffect and, in colour modes, darkens the target image; OnUp restores both
 * or plays a shake. The Is_Interactable setter swaps the image and child text between default and
 * gray materials and toggles raycastTarget. The is_Down flag carries state from OnDown to OnUp, so
 * an up or exit without a prior down does nothing.
 */
using RaldeNix.Extensions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImgButton : MonoBehaviour
{
    /// <summary>
    /// 交互性.
    /// </summary>
    private bool is_Interactable = true;
    /// <summary>
    /// 设置为false时，按钮及文字变为灰色外观，并关闭射线检测，不再接收点击。
    /// </summary>
    public bool Is_Interactable
    {
        get => is_Interactable;
        set
        {
            is_Interactable = value;
            // img_btn is resolved here if it is still null, for example when the property is set
            // before Awake has run.
            if (img_btn == null)
            {
                FnmGetMyImg();
            }

            if (is_Interactable)
            {
                Text_Child?.SetDefaultMat();
                img_btn.SetDefaultMat();
                img_btn.raycastTarget = true;
            }
            else
            {
                Text_Child?.SetGrayMat();
                img_btn.SetGrayMat();
                img_btn.raycastTarget = false;
            }
        }
    }

    /// <summary>
    /// 按钮点击音效
    /// </summary>
    public bool Is_PlayClickClip = true;
    /// <summary>
    /// 按钮点击音效
    /// </summary>
    [SerializeField]
    private string Str_ClickClip = "ui_click";
    /// <summary>
    /// 是否显示Tips提示
    /// </summary>
    public bool Is_ShowTips;

    /// <summary>
    /// 持续时间
    /// </summary>
    public float Flt_durationTime = 0.1f;
    /// <summary>
    ///  缩放基础值 比如按钮缩小效果  则获取1 - SF缩放基础值   后面会根据缩放效果状态进行加减
    /// </summary>
    public float Flt_Scale = 0.03f;

    /// <summary>
    /// 改变颜色的对象
    /// </summary>
    public Image Img_ChangeColorTarget;
    /// <summary>
    /// 当前对象的子Text
    /// </summary>
    private Text Text_Child;

    /// <summary>
    /// Multiplier applied to v3_initScale on press, which FnmSetBtnEffetState sets from Flt_Scale.
    /// </summary>
    private float Flt_ScaleValue = 0f;
    public ImgBtnEffectState Enum_BtnEffect = ImgBtnEffectState.Small2BigAndColor;
    private Vector3 v3_initScale;
    private Color color_initColor;

    private void Awake()
    {
        Text_Child = GetComponentInChildren<Text>();
        FnmGetMyImg();
    }
    void Start()
    {
        TouchEventTrigger.Get(gameObject).onDown += OnDown;
        TouchEventTrigger.Get(gameObject).onUp += OnUp;
        TouchEventTrigger.Get(gameObject).onExit += OnUp;
        TouchEventTrigger.Get(gameObject).onClick += onClick;

        // The scale and colour read here are the targets that OnUp and UpBackAnim tween back to.
        v3_initScale = transform.localScale;
        color_initColor = img_btn.color;
    }
    private void FnmGetMyImg()
    {
        // The colour target defaults to this object's own Image when Img_ChangeColorTarget is
        // unset.
        if (Img_ChangeColorTarget == null)
        {
            img_btn = gameObject.GetComponent<Image>();
        }
        else
        {
            img_btn = Img_ChangeColorTarget;
        }
    }
    public void onClick(GameObject obj)
    {
    }
    private GameObject down_obj;
    public void OnDown(GameObject obj)
    {
        if (Enum_BtnEffect == ImgBtnEffectState.None)
        {
            return;
        }

        down_obj = obj;
        // Recomputes Flt_ScaleValue for the current mode before it is used below.
        FnmSetBtnEffetState(Enum_BtnEffect);
        is_Down = true;
        if (Enum_BtnEffect == ImgBtnEffectState.Small2BigAndColor || Enum_BtnEffect == ImgBtnEffectState.ColorChange)
        {
            if (img_btn != null)
            {
                // The darkening multiplies all four channels, alpha included, so white (1,1,1,1)
                // becomes (0.8,0.8,0.8,0.8).
                img_btn.DOColor(color_initColor * 0.8f, Flt_durationTime);
            }
        }
        // With the default Flt_Scale of 0.03, Small2Big and Small2BigAndColor press to 0.97 of the
        // initial scale, and Big2Small and Big2Duang press to 1.03; ColorChange skips scaling.
        if (Enum_BtnEffect != ImgBtnEffectState.ColorChange)
        {
            down_obj.transform.DOScale(v3_initScale * Flt_ScaleValue, Flt_durationTime);
        }
    }
    private Image img_btn;
    private bool is_Down;
    private GameObject up_obj;
    /// <summary>
    /// 手放开游戏对象的时候调用
    /// </summary>
    public void OnUp(GameObject obj)
    {
        if (Enum_BtnEffect == ImgBtnEffectState.None)
        {
            return;
        }
        // Exit also routes here, so this flag stops a second restore when up and exit both fire.
        if (!is_Down)
        {
            return;
        }
        is_Down = false;
        up_obj = obj;
        // Big2Duang snaps back to the initial scale and shakes for 0.5 s, then resets the scale
        // again when the shake completes.
        if (Enum_BtnEffect == ImgBtnEffectState.Big2Duang)
        {
            up_obj.transform.SetLocalScale(v3_initScale);
            up_obj.transform.DOShakeScale(0.5f, new Vector3(0.3f, 0.3f, 0), 10, 90f, true).OnComplete(() =>
            {
                up_obj.transform.SetLocalScale(v3_initScale);
            });
        }
        else
        {
            if (Enum_BtnEffect == ImgBtnEffectState.Small2BigAndColor || Enum_BtnEffect == ImgBtnEffectState.ColorChange)
            {
                if (img_btn != null)
                {
                    img_btn.DOColor(color_initColor, Flt_durationTime);
                }
            }
            // Other modes ease the scale back linearly, and colour modes also tween the colour
            // back to color_initColor.
            up_obj.transform.DOScale(v3_initScale, Flt_durationTime).SetEase(Ease.Linear);
        }
    }

    public void UpBigAnim()
    {
        // Grows to 1.05 times the initial scale before UpBackAnim returns it; both methods use
        // up_obj, which is set only once OnUp has run.
        up_obj.transform.DOScale(v3_initScale * 1.05F, Flt_durationTime).OnComplete(UpBackAnim);
    }
    public void UpBackAnim()
    {
        up_obj.transform.DOScale(v3_initScale, Flt_durationTime);
    }
    public void AddTrigger()
    {

    }
    public void RestTrigger()
    {

    }

    private void OnDisable()
    {
    }
    private void FnmSetBtnEffetState(ImgBtnEffectState imgBtnEffectState)
    {
        Enum_BtnEffect = imgBtnEffectState;

        // None leaves Flt_ScaleValue unchanged, though OnDown returns before reaching here in that
        // mode.
        switch (Enum_BtnEffect)
        {
            case ImgBtnEffectState.Big2Small:
                Flt_ScaleValue = 1 + Flt_Scale;
                break;
            case ImgBtnEffectState.Small2Big:
                Flt_ScaleValue = 1 - Flt_Scale;
                break;
            case ImgBtnEffectState.Big2Duang:
                Flt_ScaleValue = 1 + Flt_Scale;
                break;
            case ImgBtnEffectState.ColorChange:
                Flt_ScaleValue = 1;
                break;
            case ImgBtnEffectState.Small2BigAndColor:
                Flt_ScaleValue = 1 - Flt_Scale;
                break;
            case ImgBtnEffectState.None:
                break;
        }
    }

    public enum ImgBtnEffectState
    {
        /// <summary>
        /// 变大到变小
        /// </summary>
        Big2Small,
        /// <summary>
        /// 变小到变大
        /// </summary>
        Small2Big,
        /// <summary>
        /// 变大到打哄
        /// </summary>
        Big2Duang,
        /// <summary>
        /// 颜色改变
        /// </summary>
        ColorChange,
        /// <summary>
        /// 变小到变大并改变颜色
        /// </summary>
        Small2BigAndColor,
        None
    }
}
