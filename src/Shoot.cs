/*
 * Flies one missile along a quadratic Bezier curve, then plays an explosion and returns the object
 * to its pool. DoActive stores the points, duration, pool and callback, then activates the object.
 * That triggers OnEnable, which resets the visuals and starts DoAnim. DoAnim samples the curve,
 * precomputes a scale per point and tweens along it through TweenMgr. On completion DoBaoZha swaps
 * to the explosion and fires the callback. When the Spine animation ends, OnAnimationComplete
 * unsubscribes and returns the object to the pool.
 */
using RaldeNix;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class Shoot : MonoBehaviour
{
    /// <summary>
    /// 导弹Image和碰撞后爆炸动画
    /// </summary>
    public GameObject DaoDan;

    public GameObject BaoZha;

    /// <summary>
    /// 导弹初始位置
    /// </summary>
    public GameObject StartPos;

    /// <summary>
    /// 导弹抛物线控制位置
    /// </summary>
    public GameObject ControlPos;

    /// <summary>
    /// 导弹抛物线终点位置
    /// </summary>
    public GameObject EndPos;

    /// <summary>
    /// 导弹对象池
    /// </summary>
    private ShootPool Pool;

    /// <summary>
    /// 导弹爆炸-回调
    /// </summary>
    private System.Action BoomCallback;

    private TweenMgr TweenMgr;

    /// <summary>
    /// 导弹抛物线路径点数量
    /// </summary>
    private int PathCount = 100;

    /// <summary>
    /// 导弹从起始点到目标点的运动总时间，单位为秒
    /// </summary>
    [Tooltip("导弹从起始点到目标点的运动总时间，单位为秒")]
    private float TotalTime = 0.3f;

    /// <summary>
    /// The fields must be set before SetActive(true), because OnEnable reads the positions and
    /// TweenMgr at once. If the object is already active, OnEnable does not run and no new flight
    /// starts.
    /// </summary>
    public void DoActive(TweenMgr tweenMgr, Vector3 start, Vector3 control, Vector3 end, ShootPool pool, float time = 0.3f, System.Action callback = null)
    {
        TweenMgr = tweenMgr;
        StartPos.transform.localPosition = start;
        ControlPos.transform.localPosition = control;
        EndPos.transform.localPosition = end;
        DaoDan.transform.localScale = Vector3.one * 0.8f;
        Pool = pool;

        TotalTime = time;
        BoomCallback = callback;
        gameObject.SetActive(true);
    }

    public void OnEnable()
    {
        DaoDan.SetActive(true);
        BaoZha.SetActive(false);
        DoAnim();
    }

    private void DoAnim()
    {
        Vector3 startPos = StartPos.transform.localPosition;
        Vector3 controlPos = ControlPos.transform.localPosition;
        Vector3 endPos = EndPos.transform.localPosition;
        Transform daoDanTransform = DaoDan.transform;
        daoDanTransform.localPosition = startPos;

        Vector3[] vectors = MyTools.Bezier2Path(startPos, controlPos, endPos, PathCount);
        float[] scales = ScaleByPath(vectors);

        // With TweenMgr.Stop set, the missile stays visible at the start point. No explosion
        // plays, and this code never returns it to the pool.
        if (TweenMgr.Stop)
            return;

        Sequence tweerSequence = TweenMgr.NewSequence();
        tweerSequence
            .Append(daoDanTransform.DOLocalPath(vectors, TotalTime, pathMode: PathMode.Full3D)
                .SetEase(Ease.InOutQuad)
                .OnUpdate(() =>
                {
                    // Maps the sequence's time progress to a path segment. With 100 points, 50%
                    // gives floor(0.5 * 99) = 49, so the heading uses points 49 to 50. At 100% the
                    // index is 99, which fails the check, so the last rotation and scale are kept.
                    int index = Mathf.FloorToInt(tweerSequence.ElapsedPercentage() * (vectors.Length - 1));
                    if (index < vectors.Length - 1)
                    {
                        Vector3 direction = vectors[index + 1] - vectors[index];
                        // Rotating by Atan2(-x, y) turns the local up axis to point along the
                        // segment.
                        daoDanTransform.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(-direction.x, direction.y) * Mathf.Rad2Deg);
                        daoDanTransform.localScale = Vector3.one * scales[index];
                    }
                })
                .OnComplete(DoBaoZha));
    }

    /// <summary>
    /// Counts segments moving right (barNum) and the rest (barNum2, plus one for the last point).
    /// The first barNum scales then rise from 0.6 toward 1, and the next barNum2 fall from 1 toward
    /// 0.6. For example, 60 rightward segments give scales[0..59] = 0.6..0.993 and scales[60..99] =
    /// 1..0.61. If barNum is 0, scaleSpace is infinite, but its loop never runs.
    /// </summary>
    private float[] ScaleByPath(Vector3[] path)
    {
        float[] scales = new float[path.Length];

        int barNum = 0;
        int barNum2 = 0;
        for (int i = 0; i < path.Length; i++)
        {
            if (i == path.Length - 1)
            {
                barNum2++;
                break;
            }

            if (path[i].x < path[i + 1].x)
            {
                barNum++;
            }
            else
            {
                barNum2++;
            }
        }

        float min = 0.6f;
        float max = 1f;
        float scaleSpace = (max - min) / barNum;
        for (int i = 0; i < barNum; i++)
        {
            scales[i] = min + i * scaleSpace;
        }

        float scaleSpace2 = (min - max) / barNum2;
        for (int i = barNum; i < barNum + barNum2; i++)
        {
            scales[i] = max + (i - barNum) * scaleSpace2;
        }

        return scales;
    }

    private void DoBaoZha()
    {
        BaoZha.transform.localPosition = DaoDan.transform.localPosition;
        DaoDan.SetActive(false);
        BaoZha.SetActive(true);

        // Next's upper bound is exclusive, so the explosion's angle gains a random whole-degree
        // offset from -180 to 179.
        System.Random random = new System.Random();
        Quaternion rotation = BaoZha.transform.localRotation;
        BaoZha.transform.localRotation = Quaternion.Euler(0, 0, rotation.eulerAngles.z + random.Next(-180, 180));
        BaoZha.GetComponent<SkeletonGraphic>().PlayAnim("idle", false);
        // A handler is added on every explosion and removed in OnAnimationComplete, so repeated
        // flights don't stack handlers. BoomCallback runs right away, before the explosion
        // animation finishes.
        BaoZha.GetComponent<SkeletonGraphic>().AnimationState.Complete += OnAnimationComplete;
        BoomCallback?.Invoke();
    }
    private void OnAnimationComplete(Spine.TrackEntry trackEntry)
    {
        // 确保只响应一次动画完成事件
        SkeletonGraphic spinner = BaoZha.GetComponent<SkeletonGraphic>();
        if (spinner != null)
        {
            spinner.AnimationState.Complete -= OnAnimationComplete;
        }

        Pool.ReturnObjectToPool(gameObject);
    }
}
