/*
 * Storage keys whose text equals their own field names through nameof.
 */
using UnityEngine;

public static class SaveKeyEnum
{
    /// <summary>
    /// nameof takes the identifier text at compile time, so renaming a field changes its key and
    /// orphans the values saved under the old name.
    /// </summary>
    public static string DeviceId = nameof(DeviceId);
    public static string IsSavePassword = nameof(IsSavePassword);
    public static string LoginAccount = nameof(LoginAccount);
    public static string LoginPassword = nameof(LoginPassword);

    public static string SelectedLanguage = nameof(SelectedLanguage);

    public static string SelectedTimeModeIndex = nameof(SelectedTimeModeIndex);

    public static string SetMusic = nameof(SetMusic);
    public static string SetBgm = nameof(SetBgm);

    public static string SetAuto = nameof(SetAuto);
    public static string SetSkin = nameof(SetSkin);
    public static string SetDianZanJoin = nameof(SetDianZanJoin);

    public static string SetAutoPlayVideo = nameof(SetAutoPlayVideo);

    public static string SetTrans = nameof(SetTrans);
    public static string SetGap = nameof(SetGap);
    public static string SetLayoutType = nameof(SetLayoutType);
    public static string SetModeType = nameof(SetModeType);
}
