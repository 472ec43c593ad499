/*
 * Animates car objects and the TuoWeiSpine animation with DOTween. Car3 bobs up and down in
 * repeating batches that restart themselves through Invoke, and Car2 jumps once per PlayByJiJia
 * call. OnDestroy cancels pending Invokes and kills any sequences still held.
 */
using RaldeNix.Extensions;
using DG.Tweening;
using GameEvent;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions.Must;
using UnityEngine.U2D;

public class CarMove : MonoBehaviour
{
    public GameObject Car1;
    public GameObject Car2;
    public GameObject Car3;
    public float Dur;
    public Spine.Unity.SkeletonAnimation TuoWeiSpine;

    const float shakeDuration = 1.2f;
    const float MoveYDuration = 1.2f;
    const int ShakeNum = 3;

    const float moveDistance = 18f;
    

    const float restMinTime = 2f;
    const float restMaxTime = 5f;
    const float RotateV = 2;

    const float Car1MoveYDistanceMin = 80f;
    const float Car1MoveYDistanceMax = 160f;

    Sequence sequence1;
    Sequence sequence2;
    Sequence sequence3;

    private void Start()
    {
        StartShake();
        // The random 0–1 s delay staggers, across instances, when TuoWeiSpine becomes active and
        // starts looping idle on track 0.
        StartCoroutine(PlayAnimationWithDelay(UnityEngine.Random.Range(0f, 1f)));
    }

    IEnumerator PlayAnimationWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        TuoWeiSpine.gameObject.SetActive(true);
        TuoWeiSpine.AnimationState.SetAnimation(0, "idle", true);
    }

    /// <summary>
    /// One batch waits 0–3 s, rises 10–14 units over 1 s and falls back over 2 s, repeated 8 to 11
    /// times because the integer Random.Range excludes 12. On completion, Invoke schedules the next
    /// batch 0–3 s later, so the bobbing continues while the object lives.
    /// </summary>
    void StartShake()
    {
        sequence3 = DOTween.Sequence();
        var localY = Car3.transform.localPosition.y;
        var moveYMin = 10f;
        var moveYMax = 14f;
        var dur = 3f;
        sequence3.SetDelay(UnityEngine.Random.Range(0, 3f))
            .Append(Car3.transform.DOLocalMoveY(localY + UnityEngine.Random.Range(moveYMin, moveYMax), dur/3)).SetEase(Ease.InSine)
            .Append(Car3.transform.DOLocalMoveY(localY, dur/3*2))
            .SetLoops(UnityEngine.Random.Range(8, 12)).OnComplete(()=> 
            { 
                Invoke("StartShake", UnityEngine.Random.Range(0, 3f)); 
            });
    }

    private void OnDestroy()
    {
        // CancelInvoke drops any pending StartShake restart before the sequences are killed.
        CancelInvoke();

        if (sequence1 != null)
        {
            sequence1.Kill();
            sequence1 = null;
        }
        if (sequence2 != null)
        {
            sequence2.Kill();
            sequence2 = null;
        }
        if (sequence3 != null)
        {
            sequence3.Kill();
            sequence3 = null;
        }

    }

    public void PlayByJiJia(float distance)
    {
        // Calls that arrive while the previous jump is still playing are dropped rather than
        // queued.
        if (sequence2 != null && sequence2.IsPlaying()) return;

        sequence2 = DOTween.Sequence();
        var localY = Car2.transform.localPosition.y;
        // The height scales with distance. The rise takes distance/600 s and the fall takes 1.2
        // times that, so distance 300 gives a rise of 240–360 units over 0.5 s and a fall over 0.6
        // s.
        var moveY = UnityEngine.Random.Range(0.8f, 1.2f) * distance;
        var dis = (distance / 600);

        sequence2
            .Append(Car2.transform.DOLocalMoveY(localY + moveY, dis)).SetEase(Ease.OutCubic)
            .Append(Car2.transform.DOLocalMoveY(localY, dis * 1.2f))
            .SetEase(Ease.InCubic);
        sequence2.Play();
    }
}
