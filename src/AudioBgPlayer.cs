/*
 * Keeps one background-music player alive across scene loads and registers it in GlobalConfig. It
 * applies the saved volume on wake. On application quit it stops playback, flushes PlayerPrefs and
 * then ends the running game process.
 */
using UnityEngine;

/// <summary>
/// 游戏背景音乐
/// </summary>
public class AudioBgPlayer : MonoBehaviour
{
    public AudioSource audioSource;
    public static AudioBgPlayer Instance { get; private set; }

    void Awake()
    {
        // The first instance becomes the singleton, and any later copy destroys its own
        // GameObject.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject); // 可选：如果希望在场景切换时不销毁            
            GlobalConfig.bgPlayer = this;
        }
        else
        {
            Destroy(gameObject);
        }
        // The saved volume defaults to 0.5 when the SetBgm key has never been written.
        float volume = PlayerPrefs.GetFloat(SaveKeyEnum.SetBgm, .5f);
        SetVolume(volume);
    }

    // 设置背景音乐音量
    public void SetVolume(float v)
    {
        audioSource.volume = v;
    }

    private void KillProcess(string processName)
    {
        var processes = System.Diagnostics.Process.GetProcessesByName(processName);
        // GetProcessesByName can return several processes, and the Id comparison below limits the
        // kill to the current one.
        foreach (var process in processes)
        {
            // 只结束本进程：同名的其他进程（例如另开的一份游戏）不动
            if (process.Id != System.Diagnostics.Process.GetCurrentProcess().Id) continue;
            try
            {
                process.Kill();
                MyDebug.LogWarning($"已终止进程: {process.ProcessName} (ID: {process.Id})");
            }
            catch (System.Exception e)
            {
                MyDebug.LogError($"终止进程失败: {e.Message}");
            }
        }
    }

    void OnApplicationQuit()
    {
        audioSource.Stop();
        MyDebug.LogWarning("OnApplicationQuit Application is quitting. Cleaning up...");
        // 结束当前游戏进程；先写入 PlayerPrefs，免得强杀丢掉本次的设置
        PlayerPrefs.Save();
        KillProcess(System.Diagnostics.Process.GetCurrentProcess().ProcessName);        
    }
}
