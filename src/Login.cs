/*
 * Login screen. Awake starts the SLSReportedTool task, restricts input characters, applies the
 * saved language, starts the version check and picks the theme list for the build channel. Start
 * refills the fields from PlayerPrefs. OnClickLogin passes the fields to AccountModel.Enter; on
 * success the credentials are stored and SelectScene loads, and on failure a message is shown.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.UIElements;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.Experimental.Audio;
using Localization;
using RaldeNix;
using RaldeNix.Extensions;
using LitJson;
using System.Text.RegularExpressions;

public class Login : MonoBehaviour
{
    public InputField AccountInput;
    public InputField PasswordInput;
    public GameObject SavePasswordTick;

    private void Awake()
    {
        Singleton<SLSReportedTool>.Instance.StartTask();

        Application.targetFrameRate = 30;
        AccountInput.onValidateInput = InputValidateInput;
        PasswordInput.onValidateInput = InputValidateInput;

        // The saved index selects from GlobalConfig.SupportLanuage and defaults to the first
        // entry; it must stay within that array's range.
        var index = PlayerPrefs.GetInt(SaveKeyEnum.SelectedLanguage, 0);
        LocalizationMng.SwitchLanguage(GlobalConfig.SupportLanuage[index]);

        CheckUpdate();

        // Parpare reads AllThemeConfig.ThemeCfgList, so this choice decides which themes it lays
        // out.
        AllThemeConfig.ThemeCfgList = BuildData.Enum_Channel == Channel.TikTok ?
            AllThemeConfig.ThemeCfgListTikTok : AllThemeConfig.ThemeCfgListDouYin;
    }

    // Start is called before the first frame update
    void Start()
    {
        var isSave = PlayerPrefs.GetInt(SaveKeyEnum.IsSavePassword);
        SavePasswordTick.SetActive(isSave > 0);

        AccountInput.text = PlayerPrefs.GetString(SaveKeyEnum.LoginAccount);
        PasswordInput.text = PlayerPrefs.GetString(SaveKeyEnum.LoginPassword);
    }

    /// <summary>
    /// Called only from the login success path, so a failed attempt leaves the stored account and
    /// password unchanged.
    /// </summary>
    private void RememberPassword()
    {
        PlayerPrefs.SetString(SaveKeyEnum.LoginAccount, AccountInput.text);
        // 只有勾选了记住密码才保存密码，不勾选时清掉以前存的
        PlayerPrefs.SetString(SaveKeyEnum.LoginPassword, SavePasswordTick.activeSelf ? PasswordInput.text : "");
    }

    public void OnClickLogin()
    {
        Singleton<AccountModel>.Instance.Enter(AccountInput.text, PasswordInput.text, () =>
        {
            RememberPassword();
            // The handler hides the message mask once the next scene has loaded.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                GlobalConfig.msgShowCmp.ShowMask(false);
            };
            SceneManager.LoadScene("SelectScene");
        }, msg =>
        {
            // Only these two error keys are translated through LangMng; any other message is shown
            // as received.
            if (msg == "Error/Key10" || msg == "Error/Key12")
            {
                msg = LangMng.GetData(msg);
            }
            MyDebug.LogError($"冠军登陆失败: {msg}");
            GlobalConfig.ShowMsg(msg);
        });
    }
    public void OnClickRememberPassword()
    {
        SavePasswordTick.SetActive(!SavePasswordTick.activeSelf);
        // The tick state is saved at once, but the stored password changes only on the next
        // successful login.
        PlayerPrefs.SetInt(SaveKeyEnum.IsSavePassword, SavePasswordTick.activeSelf ? 1 : 0);
    }

    /// <summary>
    /// Accepts only ASCII letters, digits, '.' and '_'. Returning '\0' makes the InputField reject
    /// the character, so typing '@' adds nothing.
    /// </summary>
    private char InputValidateInput(string text, int charIndex, char charToAdd)
    {
        string ruleStr = @"^[A-Za-z0-9._]+$";
        bool Correct = Regex.IsMatch(charToAdd.ToString(), ruleStr);
        if (Correct) return charToAdd;
        else return '\0';
    }

    private void OnApplicationQuit()
    {
        Singleton<SLSReportedTool>.Instance.EndTask();
    }

    void CheckUpdate()
    {
        Singleton<AccountModel>.Instance.CheckVersionUpdate((needUpdate, downloadUrl) =>
        {
            if (needUpdate)
            {
                var txt = LangMng.GetData(Lang.SkillData_renew1002);

                GlobalConfig.msgShowCmp.ShowMsgWithCallback(txt, () =>
                {
                    Application.OpenURL(downloadUrl);
                });
            }
        });
    }
}
