/*
 * Persists across scene loads and registers itself in GlobalConfig. It shows a tip box, with an
 * optional close callback, and a mask, and every half second it writes the version and the
 * measured FPS. If a callback is set, closing the tip runs the callback instead of hiding the box.
 * ShowTipMsg clears any earlier callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CmpMsgShow : MonoBehaviour
{
    public Text TextVersion;
    public Text TextMsg;
    public GameObject MaskGO;
    public GameObject TipsGO;

    private float timeSinceLastUpdate = 0.0f;
    private float updateInterval = 0.5f; // 每半秒更新一次
    private int frameCount = 0;

    string Ver = BuildData.Str_BundleVersion;

    private Action msgCallbackAction;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        TipsGO.SetActive(false);
        MaskGO.SetActive(false);
        GlobalConfig.msgShowCmp = this;
    }

    public void ShowTipMsg(string msg)
    {
        TextMsg.text = msg;
        TipsGO.SetActive(true);
        msgCallbackAction = null;
    }

    public void ShowMsgWithCallback(string msg,Action action)
    {
        TextMsg.text = msg;
        TipsGO.SetActive(true);
        msgCallbackAction = action;
    }

    public void ShowMask(bool b)
    {
        MaskGO.SetActive(b);
    }

    public void OnCloseTips()
    {
        if (msgCallbackAction != null)
        {
            msgCallbackAction();
            return;
        }

        TipsGO.SetActive(false);
    }

    /// <summary>
    /// FPS is the frame count divided by the elapsed time. For example, 16 frames in 0.52 s gives
    /// 30.7, which is floored to 30.
    /// </summary>
    private void Update()
    {
        // 累加时间
        timeSinceLastUpdate += Time.deltaTime;
     
        // 累加帧数
        frameCount++;
     
        // 如果累加的时间超过了更新间隔，计算FPS并更新Text
        if (timeSinceLastUpdate >= updateInterval)
        {
            // 计算FPS
            float fps = frameCount / timeSinceLastUpdate;
     
            // 显示FPS计数器
            TextVersion.text = "V" + Ver + "    FPS: " + Mathf.FloorToInt(fps).ToString();
     
            // 重置帧数计数器和时间计数器
            frameCount = 0;
            timeSinceLastUpdate = 0.0f;
        }
    }
}
