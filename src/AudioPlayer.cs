/*
 * Sound-effect player that survives scene loads and registers in one of two GlobalConfig slots
 * chosen by Index. It plays clips loaded by name from Resources/Audio at a given pitch.
 */
using UnityEngine;

/// <summary>
/// 播放音效
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    /// <summary>
    /// 0:追加礼物
    /// 其他:连击礼物（压枪）
    /// </summary>
    public int Index;
    public AudioSource audioSource;
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Index 0 fills the skill slot, and every other value fills the combo-gift slot, so two
        // players with non-zero Index overwrite each other.
        if (Index == 0)
        {
            GlobalConfig.SkillAudioPlayer = this;
        }
        else
        {
            // 连击礼物
            GlobalConfig.AllGiftAudioPlayer = this;
        }
        float volume = PlayerPrefs.GetFloat(SaveKeyEnum.SetMusic, 0.5f);
        SetVolume(volume);
    }

    // 播放指定名称的音频
    public void Play(string audioName, float pitch = 1)
    {
        // The clip is loaded on each call, and a missing clip only logs an error.
        AudioClip clip = Resources.Load<AudioClip>("Audio/" + audioName);
        if (clip != null)
        {
            audioSource.clip = clip;
            audioSource.pitch = pitch;
            audioSource.Play();
        }
        else
        {
            Debug.LogError("Audio clip '" + audioName + "' not found in Resources folder.");
        }
    }

    // 设置音量
    public void SetVolume(float v)
    {
        audioSource.volume = v;
    }

    void OnApplicationQuit()
    {
        audioSource.Stop();
    }
}
