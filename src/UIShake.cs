/*
 * Jitters a RectTransform around the local position cached in Start, once per shakeInterval, with
 * an amplitude that shrinks after each jitter. Shake restarts the jitter at amplitude 1, and Stop
 * snaps the element back to that origin. In auto mode the amplitude refills to 1 whenever it
 * reaches zero, so the shaking loops forever.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]

public class UIShake : MonoBehaviour
{
    //震动幅度
    [Header("振幅")]
    public float shakeAmount = 0.1f;
    public float shakeReduceAmount=0.02f;
    public float shakeInterval = 0.05f;
    [SerializeField]
    private bool isAuto;
    private float shakeTimer = 0f;
    private Vector3 originalPos;//初始位置
    private RectTransform rectTransform;
    private bool m_IsShake = false;
    void Start()
    {
        if (isAuto)
        {
            m_IsShake = true;
            // With zero amplitude, the first Update jitters by nothing. The auto refill check then
            // sets the amplitude to 1 for the following frames.
            shakeAmount = 0;
        }
        else
        {
            m_IsShake = false;
        }
        rectTransform = GetComponent<RectTransform>();
        originalPos = this.rectTransform.localPosition;
    }

    void Update()
    {

        if (!m_IsShake)
        {
            return;
        }

        // 震动计时器（通过计时器来自动计算每shake time震动一次）
        if (shakeTimer > 0)
        {
            shakeTimer -= Time.deltaTime;
        }
        else
        {
            this.rectTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
            // Z is forced to 0, not kept at the original z.
            this.rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, rectTransform.localPosition.y, 0);
            //Random.insideUnitSphere：来获取以original为圆心的球体内的一个随机坐标点

            shakeAmount -= shakeReduceAmount * Time.deltaTime;//每一次都要震动幅度都要在最开始基础上减少，使他们游戏开始立马震动较大，后面慢慢变小
            shakeAmount = Mathf.Max(0, shakeAmount);//防止震动幅度为负数
            // The decay above runs once per jitter and uses only that frame's deltaTime, not the
            // time since the last jitter.
            shakeTimer = shakeInterval;
        }

        if (shakeAmount <= 0 && isAuto)
        {
            shakeAmount = 1;
            shakeTimer = 0;
        }
    }

    public void Shake()
    {
        shakeAmount = 1;
        shakeTimer = 0;
        m_IsShake = true;
    }

    public void Stop()
    {
        // 停止时回到初始位置（Start之前还没有震动过）
        if (m_IsShake && rectTransform != null) rectTransform.localPosition = originalPos;
        m_IsShake = false;
    }
}
