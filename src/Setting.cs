/*
 * Drives the settings panel, which stores every option in PlayerPrefs. The sliders and the
 * video-interval field save their values and push them to the audio or video players held in
 * GlobalConfig. The toggle buttons flip 0/1 flags and redraw through ShowStat. The language
 * dropdown lists the localization languages and switches language by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RaldeNix.Extensions;

public class Setting : MonoBehaviour
{
    public Dropdown dropdown;
    public Sprite dropdownSprite;
    public Slider Slider_Bgm, Slider_Music, Slider_Trans;
    public Transform tip1, tip2, TipDianZan, TipVideo;
    public InputField InputVideo;
    public GameObject trans_text;
    public GameObject input_text;
    /// <summary>
    /// Listeners are added on every enable and removed on disable, and ShowStat shows the saved
    /// values each time the panel opens.
    /// </summary>
    void OnEnable()
    {
        Slider_Bgm.onValueChanged.AddListener(OnBgmChange);
        Slider_Music.onValueChanged.AddListener(OnMusicChange);
        Slider_Trans.onValueChanged.AddListener(OnTransChange);
        InputVideo.onValueChanged.AddListener(OnGapChange);

        ShowStat();
    }

    void OnDisable()
    {
        Slider_Bgm.onValueChanged.RemoveListener(OnBgmChange);
        Slider_Music.onValueChanged.RemoveListener(OnMusicChange);
        Slider_Trans.onValueChanged.RemoveListener(OnTransChange);
        InputVideo.onValueChanged.RemoveListener(OnGapChange);
    }

    void Start()
    {
        // Options are built before the listener and saved value are set, so the restored index
        // refers to a filled list.
        InitLanguage();
        // Once the listener is attached, restoring a saved index that differs from the current
        // value fires it and applies that language.
        dropdown.onValueChanged.AddListener(OnDropdownValueChanged);
        // 初始化为保存过的选项
        dropdown.value = PlayerPrefs.GetInt(SaveKeyEnum.SelectedLanguage, 0);
    }

    public void OnBtnClose() 
    {
        gameObject.SetActive(false);
    }


    void OnDropdownValueChanged(int index)
    {
        // The dropdown index maps directly to the languages list, since InitLanguage added one
        // option per entry in the same order.
        string lang = Localization.LocalizationMng.infoScript.languages[index].Language;
        Localization.LocalizationMng.SwitchLanguage(lang);
        PlayerPrefs.SetInt(SaveKeyEnum.SelectedLanguage, index);
    }

    void InitLanguage()
    {
        dropdown.options = new List<Dropdown.OptionData>();
        for (int i = 0; i < Localization.LocalizationMng.infoScript.languages.Count; i++)
        {
            var curLang = Localization.LocalizationMng.infoScript.languages[i];
            // Each option shows the language's own name, taken from that language's entry data.
            string languageName = curLang.GetEntryData("Language/" + curLang.Language);
            dropdown.options.Add(new Dropdown.OptionData(languageName, dropdownSprite));
        }
    }

    void ShowStat() 
    { 
        int autoStart = PlayerPrefs.GetInt(SaveKeyEnum.SetAuto);
        int autoSkin = PlayerPrefs.GetInt(SaveKeyEnum.SetSkin);
        // Defaults when unset: video autoplay on, like-join off, volumes 0.5 and a gap of 10.
        int autoPlayVideo = PlayerPrefs.GetInt(SaveKeyEnum.SetAutoPlayVideo, 1);
        int autoDianZanJoin = PlayerPrefs.GetInt(SaveKeyEnum.SetDianZanJoin, 0);
        float baseV = PlayerPrefs.GetFloat(SaveKeyEnum.SetMusic, 0.5f);
        float bgmV = PlayerPrefs.GetFloat(SaveKeyEnum.SetBgm, 0.5f);
        float transV = PlayerPrefs.GetFloat(SaveKeyEnum.SetTrans, 0.5f);
        int originalGap = PlayerPrefs.GetInt(SaveKeyEnum.SetGap, 10);


        Slider_Bgm.value = bgmV;
        Slider_Music.value = baseV;
        Slider_Trans.value = transV;
        tip1.SetActive(autoStart == 1);
        tip2.SetActive(autoSkin == 1);
        TipVideo.SetActive(autoPlayVideo == 1);
        TipDianZan.SetActive(autoDianZanJoin == 1);
        InputVideo.text = originalGap.ToString();

        // When video autoplay is off, its transparency and gap controls are hidden.
        Slider_Trans.SetActive(autoPlayVideo == 1);
        trans_text.SetActive(autoPlayVideo == 1);
        InputVideo.SetActive(autoPlayVideo == 1);
        input_text.SetActive(autoPlayVideo == 1);
    }

    void OnBgmChange(float value)
    {
        Slider_Bgm.value = value;
        PlayerPrefs.SetFloat(SaveKeyEnum.SetBgm, value);
        GlobalConfig.bgPlayer?.SetVolume(value);
    }
    void OnMusicChange(float value)
    {
        Slider_Music.value = value;
        PlayerPrefs.SetFloat(SaveKeyEnum.SetMusic, value);
        GlobalConfig.SkillAudioPlayer?.SetVolume(value);
        GlobalConfig.AllGiftAudioPlayer?.SetVolume(value);
    }

    void OnTransChange(float value)
    {
        // Values above VideoBgMaxTransparent are capped, and writing the capped value back moves
        // the slider to the cap.
        value = Mathf.Min(GlobalConfig.VideoBgMaxTransparent, value);
        Slider_Trans.value = value;
        PlayerPrefs.SetFloat(SaveKeyEnum.SetTrans, value);
        GlobalConfig.cmpVideoAutoPlayer.OnTransparentChange(value);
    }
    void OnGapChange(string value)
    {
        int gap;
        bool parsed = int.TryParse(value, out gap);
        // Non-numeric, zero, negative or too-large text is ignored; for example, "abc" or "0"
        // leaves the stored gap unchanged.
        if (parsed && gap > 0 && gap < 99999999)
        {
            int originalGap = PlayerPrefs.GetInt(SaveKeyEnum.SetGap, 10);
            PlayerPrefs.SetInt(SaveKeyEnum.SetGap, gap);
            // The video player is notified only when the gap actually changes.
            if(originalGap != gap)
            GlobalConfig.cmpVideoAutoPlayer.OnIntervalChange(gap);
        }
    }

    public void btnAuto() 
    {
        int autoStart = PlayerPrefs.GetInt(SaveKeyEnum.SetAuto);
        // Any nonzero value becomes 0, so the flag stays 0 or 1.
        if (autoStart == 0)
        {
            autoStart = 1;
        }
        else { autoStart = 0; }

        PlayerPrefs.SetInt(SaveKeyEnum.SetAuto, autoStart);
        ShowStat();
    }

    public void btnSkin()
    {
        int autoSkin = PlayerPrefs.GetInt(SaveKeyEnum.SetSkin);
        if (autoSkin == 0)
        {
            autoSkin = 1;
        }
        else { autoSkin = 0; }

        PlayerPrefs.SetInt(SaveKeyEnum.SetSkin, autoSkin);
        ShowStat();
    }

    public void btnVideo()
    {
        int autoPlayVideo = PlayerPrefs.GetInt(SaveKeyEnum.SetAutoPlayVideo, 1);
        // An unset flag reads as 1, so the first press turns autoplay off.
        autoPlayVideo = (autoPlayVideo == 0) ? 1 : 0;
        PlayerPrefs.SetInt(SaveKeyEnum.SetAutoPlayVideo, autoPlayVideo);
        ShowStat();
    }
    public void OnClickDianZanJoin()
    {
        // Only the like-join tip is refreshed here, rather than the whole panel through ShowStat.
        int autoDianZanJoin = PlayerPrefs.GetInt(SaveKeyEnum.SetDianZanJoin);
        autoDianZanJoin = autoDianZanJoin == 0 ? 1 : 0;
        PlayerPrefs.SetInt(SaveKeyEnum.SetDianZanJoin, autoDianZanJoin);
        TipDianZan.SetActive(autoDianZanJoin == 1);
    }
}
