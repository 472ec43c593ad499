/*
 * One entry in a theme list. Init fills in the title, description, preview image and background
 * from a ThemeCfg and keeps the four preview panels. OnClick opens the panels for the saved
 * layout, passing this item's index.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class ThemeItem : MonoBehaviour
{
    public Text TitleText;
    public Text DescText;
    public Image PreviewImg;

    public Image ImageBg;
    public Sprite EditableBg;
    public Sprite NotEditableBg;

    private int Index;

    private CmpThemePreview CmpPreview;
    // 竖屏
    private CmpThemePreviewVertival CmpThemePreviewVertival;
    private CmpThemePreviewPK CmpPreviewPK;
    private CmpThemePreviewVertivalPK CmpThemePreviewVertivalPK;

    public void Init(int index, ThemeCfg cfg, CmpThemePreview cmp, CmpThemePreviewVertival cmpV, CmpThemePreviewPK cmpPK, CmpThemePreviewVertivalPK cmpVPK)
    {
        Index = index;
        TitleText.text = cfg.GetName();
        // Editable themes show a fixed localized description instead of the config's own.
        DescText.text = cfg.IsEditable ? LangMng.GetData(Lang.ThemeCfg_Theme4_Desc) : cfg.GetDesc();

        // The saved background path is stored per index under "ThemeBg{Index}". For example, index
        // 3 reads ThemeBg3 and falls back to "3".
        string path = PlayerPrefs.GetString($"ThemeBg{Index}", Index.ToString());
        MyTools.LoadImageDefined(PreviewImg, path, index);
        ImageBg.sprite = cfg.IsEditable ? EditableBg : NotEditableBg;
        CmpPreview = cmp;
        CmpThemePreviewVertival = cmpV;
        CmpPreviewPK = cmpPK;
        CmpThemePreviewVertivalPK = cmpVPK;
    }

    public void OnClick()
    {
        // Any saved layout value other than horizontal or vertical opens nothing.
        int layoutType = PlayerPrefs.GetInt(SaveKeyEnum.SetLayoutType, (int)LayoutType.Vertivcal);
        if (layoutType == (int)LayoutType.Horizontal)
        {
            CmpPreview?.OnOpen(Index);
            // Only the horizontal non-PK preview gets a callback. When it reports a new background
            // path, this item's preview image reloads from it.
            CmpPreview?.SetBgCallback(path =>
            {
                MyTools.LoadImageDefined(PreviewImg, path, Index);
            });
            CmpPreviewPK?.OnOpen(Index);
        }

        if (layoutType == (int)LayoutType.Vertivcal)
        {
            CmpThemePreviewVertival?.OnOpen(Index);
            CmpThemePreviewVertivalPK?.OnOpen(Index);
        }
    }
}
