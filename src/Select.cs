/*
 * Drives the layout and mode selection screen. Both choices live only in PlayerPrefs, read through
 * the layout and mode properties, which default to vertical layout and multi mode. Each click
 * handler writes one choice and then calls OnRefresh, which redraws all four Tip markers and both
 * mode sprites from the stored values. The start button loads a different preparation scene for
 * each mode.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Select : MonoBehaviour
{
    public Sprite TimeModeSelect;
    public Sprite TimeModeNotSelect;

    public GameObject HBtn;
    public GameObject VBtn;

    public GameObject SBtn;
    public GameObject MBtn;

    /// <summary>
    /// Every get and set goes straight to PlayerPrefs and nothing is cached. A value written by
    /// another component under the same key shows on the next refresh.
    /// </summary>
    int layout
    {
        get => PlayerPrefs.GetInt(SaveKeyEnum.SetLayoutType, (int)LayoutType.Vertivcal);
        set => PlayerPrefs.SetInt(SaveKeyEnum.SetLayoutType, value);
    }

    int mode
    {
        get => PlayerPrefs.GetInt(SaveKeyEnum.SetModeType, (int)ModeType.MultMode);
        set => PlayerPrefs.SetInt(SaveKeyEnum.SetModeType, value);
    }

    public void Start()
    {
        OnRefresh();
    }

    public void OnRefresh()
    {
        HBtn.transform.Find("Tip").gameObject.SetActive(layout == (int)LayoutType.Horizontal);
        VBtn.transform.Find("Tip").gameObject.SetActive(layout == (int)LayoutType.Vertivcal);
        SBtn.transform.Find("Tip").gameObject.SetActive(mode == (int)ModeType.SingleMode);
        MBtn.transform.Find("Tip").gameObject.SetActive(mode == (int)ModeType.MultMode);
        SBtn.GetComponent<Image>().sprite = mode == (int)ModeType.SingleMode ? TimeModeSelect : TimeModeNotSelect;
        MBtn.GetComponent<Image>().sprite = mode == (int)ModeType.MultMode ? TimeModeSelect : TimeModeNotSelect;
    }

    public void OnClickHorizontalButton()
    {
        layout = (int)LayoutType.Horizontal;
        OnRefresh();
    }

    public void OnClickVertivalButton()
    {
        layout = (int)LayoutType.Vertivcal;
        OnRefresh();
    }

    public void OnClickSingleModeButton()
    {
        mode = (int)ModeType.SingleMode;
        OnRefresh();
    }

    public void OnClickMultModeButton()
    {
        mode = (int)ModeType.MultMode;
        OnRefresh();
    }

    public void OnClickGameStartButton()
    {
        // If the stored mode matches neither value, no scene is loaded.
        if (mode == (int)ModeType.SingleMode)
        {
            SceneManager.LoadScene("ParpareScene");
        }
        else if (mode == (int)ModeType.MultMode)
        {
            SceneManager.LoadScene("ParpareScenePK");
        }
    }
}
