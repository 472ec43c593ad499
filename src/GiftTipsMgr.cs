/*
 * Queues incoming gifts and shows them one at a time. OnGift appends to a queue. Each Update
 * either counts down the current tip's slot or, once the slot is over, destroys the previous tip
 * object and instantiates a GiftEnterPrefab for the next queued gift. When more than two gifts
 * wait, the next plays at double speed for half the slot. OnGameEnd empties the queue but leaves
 * any tip already on screen. Debug keys can enqueue sample gifts when GlobalConfig.SupportKeyCode
 * is set.
 */
using RaldeNix.Extensions;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using RenderHeads.Media.AVProVideo;

/// <summary>
/// 这个是礼物的显示管理
/// 包含 角色信息(NickName, HeadImage), 礼物图标spine
/// </summary>
public class GiftTipsMgr : MonoBehaviour
{
    /// <summary>
    /// GiftTips' own sequence lasts 2.4 s at speed 1, so each tip object stays alive 0.6 s after
    /// sliding out. At speed 2 that is 1.2 s within a 1.5 s slot.
    /// </summary>
    public static float GiftPlaySecond = 3.0f;    // 每次礼物播放显示的耗时

    struct GiftInfo
    {
        public UserInfoBase userInfo;
        public int giftId;
        public int giftNum;
        public int campIndex;
        public string campName;
    }

    public GameObject GiftEnterPrefab;

    float remainTime;   // 当前播放剩余时间
    Queue<GiftInfo> GiftQueue = new Queue<GiftInfo>();
    GameObject TipsGameObject;

    void Update()
    {
        TestKeyCode();

        // The early return keeps the current tip alive until its slot ends. remainTime may dip
        // below zero; the next slot overwrites it rather than adding to it.
        if (remainTime > 0)
        {
            remainTime -= Time.deltaTime;
            return;
        }

        if (TipsGameObject)
        {
            // The old tip is destroyed as soon as its slot ends, even when nothing else is queued.
            Destroy(TipsGameObject);
        }

        if (GiftQueue.Count > 0)
        {
            // The count is taken before dequeuing. With 3 waiting, the next gift plays at speed 2
            // for 1.5 s; with 2 or fewer it plays at speed 1 for 3 s.
            var speed = GiftQueue.Count > 2 ? 2 : 1;
            remainTime = GiftPlaySecond / speed;
            var item = GiftQueue.Dequeue();

            TipsGameObject = GameObject.Instantiate(GiftEnterPrefab);
            TipsGameObject.transform.SetParent(transform);
            TipsGameObject.transform.ResetAll();
            TipsGameObject.GetComponent<GiftTips>().Play(item.userInfo, item.giftId, item.giftNum, item.campIndex, item.campName, speed);
        }
    }

    public void OnGameEnd()
    {
        GiftQueue.Clear();
    }

    public void OnGift(UserInfoBase userInfo, int giftId, int giftNum, int campIndex, string campName)
    {
        GiftQueue.Enqueue(new GiftInfo()
        {
            userInfo = userInfo,
            giftId = giftId,
            giftNum = giftNum,
            campIndex = campIndex,
            campName = campName,
        });
    }

    /// <summary>
    /// Keys 0, 8, 7 and 6 enqueue sample gifts with ids 107, 105, 104 and 103 into the same queue
    /// real gifts use.
    /// </summary>
    void TestKeyCode()
    {
        if (!GlobalConfig.SupportKeyCode)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            GiftQueue.Enqueue(new GiftInfo()
            {
                userInfo = new UserInfoBase()
                {
                    nickname = "我叫礼物6",
                    avatarUrl = "http://avatar.example/uhead/test_s.jpg"
                },
                giftId = 107,
                giftNum = 1,
                campIndex = 1,
                campName = "阵营6",
            });
        }

        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            GiftQueue.Enqueue(new GiftInfo()
            {
                userInfo = new UserInfoBase()
                {
                    nickname = "我叫礼物5",
                    avatarUrl = "http://avatar.example/uhead/test_s.jpg"
                },
                giftId = 105,
                giftNum = 1,
                campIndex = 1,
                campName = "阵营5",
            });
        }

        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            GiftQueue.Enqueue(new GiftInfo()
            {
                userInfo = new UserInfoBase()
                {
                    nickname = "我叫礼物4",
                    avatarUrl = "http://avatar.example/uhead/test_s.jpg"
                },
                giftId = 104,
                giftNum = 1,
                campIndex = 1,
                campName = "阵营4",
            });
        }

        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            GiftQueue.Enqueue(new GiftInfo()
            {
                userInfo = new UserInfoBase()
                {
                    nickname = "我叫礼物3",
                    avatarUrl = "http://avatar.example/uhead/test_s.jpg"
                },
                giftId = 103,
                giftNum = 1,
                campIndex = 1,
                campName = "阵营3",
            });
        }
    }
}
