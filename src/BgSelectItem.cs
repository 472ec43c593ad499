/*
 * List cell for BgSelect: Init binds a path, loads its image and wires the button to report the
 * path back. OnDisable clears the path and unhooks the button so a recycled cell can be bound
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgSelectItem : MonoBehaviour
{
    public Image Bg;

    public GameObject Select;

    string ImagePath = "";

    /// <summary>
    /// 不是当前选中UI下的背景添加选中背景
    /// 是当前选中UI下的背景移除选中背景
    /// </summary>
    /// <param name="show"></param>
    public void RefreshSelect(bool show)
    {
        Select.SetActive(show);
    }

    BgSelect Parent;
    Button BgBtn;
    public void Init(string imagePath, BgSelect parent)
    {
        // A non-empty ImagePath means the cell is already bound, and it stays bound until
        // OnDisable clears it.
        if (!string.IsNullOrEmpty(ImagePath)) return;
        ImagePath = imagePath;
        Parent = parent;
        BgBtn = Bg.transform.GetComponent<Button>();
        BgBtn.onClick.AddListener(OnSelect);
        MyTools.LoadImageDefined(this.Bg, imagePath);
    }
    void OnSelect()
    {
        Parent.SetSelectBg(ImagePath);
    }
    public void OnDisable()
    {
        ImagePath = "";
        BgBtn.onClick.RemoveListener(OnSelect);
    }

}
