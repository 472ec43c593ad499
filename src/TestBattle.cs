/*
 * Debug keyboard driver that fakes live-room traffic. While GlobalConfig.SupportKeyCode is on,
 * each key checked in Update builds a gift, chat or like message for a mock user and sends it
 * through GameEvent.EventCenter. Most messages get a random camp within
 * GlobalConfig.ChoiceThemeCfg.OptList, so that config must be set before any key is pressed.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;

public class TestBattle : MonoBehaviour
{
    /// <summary>
    /// Twenty chat texts picked at random by the Z and P keys.
    /// </summary>
    public static string[] JoinStrList = new string[]{
        "加入1","加入2","加入3","加入4","加入5",
        "加入6","加入7","加入8","加入9","加入10",
        "加入11","加入12","加入13","加入14","加入15",
        "加入16","加入17","加入18","加入19","加入20"
    };

    // Update is called once per frame
    void Update()
    {
        // Keys are polled every frame, and GetKeyDown fires once per press, so holding a key sends
        // one message.
        TestKeyCode();
    }

    void TestKeyCode()
    {
        // With SupportKeyCode off nothing below runs, so the keys do nothing in normal play.
        if (!GlobalConfig.SupportKeyCode) return;

        // C sends a Skill_2 gift with giftNum 10 from a fixed user built on the spot rather than
        // taken from GlobalConfig.MockUser.
        if (Input.GetKeyDown(KeyCode.C))
        {
            // This object is only a source for the copy below; a fresh UserInfoBase is built for
            // the message itself.
            var user = new UserInfoBase()
            {
                userId = "User_202",
                nickname = "UUUUUU",
                avatarUrl = "https://avatar.example/100x100/avatar-sample.jpeg",
            };
            // camp uses the integer Random.Range, whose upper bound is exclusive, so with three
            // options it is 0, 1 or 2; an empty OptList yields 0.
            GameEvent.EventCenter.Send(GameEvent.EventIdType.OnGiftMsg, new GiftMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = user.userId,
                    nickname = user.nickname,
                    avatarUrl = user.avatarUrl,
                },
                giftId = (int)SkillEnum.Skill_2,
                giftNum = 10,
                camp = Random.Range(0, GlobalConfig.ChoiceThemeCfg.OptList.Count)
            });
            ;
        }


        // Z sends one chat from a random mock user with a random JoinStrList text and logs the
        // pair to the console.
        if (Input.GetKeyDown(KeyCode.Z))
        {
            var user = GlobalConfig.MockUserRandomGet();
            // The text comes from the RandomSeed singleton's Range, whereas camp values come from
            // UnityEngine.Random.
            var content = JoinStrList[RaldeNix.Singleton<RandomSeed>.Instance.Range(0, JoinStrList.Length)];
            Debug.Log("用户:" + user.userId + " 评论：" + content);

            // The extra false argument is passed on every chat and like send here, while gift
            // sends omit it.
            GameEvent.EventCenter.Send(GameEvent.EventIdType.OnChatMsg, new ChatMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = user.userId,
                    nickname = user.nickname,
                    avatarUrl = user.avatarUrl,
                },
                content = content,
                camp = Random.Range(0, GlobalConfig.ChoiceThemeCfg.OptList.Count)
            }, false);
        }

        // Gift keys Q to Y all send a single gift with giftNum 1; only C sends ten.
        var giftNum = 1;
        // Q always uses the first mock user, so repeated presses come from the same sender. W, E,
        // R and T use random users with Skill_2 to Skill_5.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            var firstUser = GlobalConfig.MockUser[0];
            GameEvent.EventCenter.Send(GameEvent.EventIdType.OnGiftMsg, new GiftMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = firstUser.userId,
                    nickname = firstUser.nickname,
                    avatarUrl = firstUser.avatarUrl
                },
                giftId = (int)SkillEnum.Skill_1,
                giftNum = giftNum,
                camp = Random.Range(0, GlobalConfig.ChoiceThemeCfg.OptList.Count)
            });
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            var user = GlobalConfig.MockUserRandomGet();
            GameEvent.EventCenter.Send(GameEvent.EventIdType.OnGiftMsg, new GiftMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = user.userId,
                    nickname = user.nickname,
                    avatarUrl = user.avatarUrl
                },
                giftId = (int)SkillEnum.Skill_2,
                giftNum = giftNum,
                camp = Random.Range(0, GlobalConfig.ChoiceThemeCfg.OptList.Count)
            });
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            var user = GlobalConfig.MockUserRandomGet();
            GameEvent.EventCenter.Send(GameEvent.EventIdType.OnGiftMsg, new GiftMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = user.userId,
                    nickname = user.nickname,
                    avatarUrl = user.avatarUrl
                },
                giftId = (int)SkillEnum.Skill_3,
                giftNum = giftNum,
                camp = Random.Range(0, GlobalConfig.ChoiceThemeCfg.OptList.Count)
            });
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            var user = GlobalConfig.MockUserRandomGet();
            GameEvent.EventCenter.Send(GameEvent.EventIdType.OnGiftMsg, new GiftMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = user.userId,
                    nickname = user.nickname,
                    avatarUrl = user.avatarUrl
                },
                giftId = (int)SkillEnum.Skill_4,
                giftNum = giftNum,
                camp = Random.Range(0, GlobalConfig.ChoiceThemeCfg.OptList.Count)
            });
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            var user = GlobalConfig.MockUserRandomGet();
            GameEvent.EventCenter.Send(GameEvent.EventIdType.OnGiftMsg, new GiftMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = user.userId,
                    nickname = user.nickname,
                    avatarUrl = user.avatarUrl
                },
                giftId = (int)SkillEnum.Skill_5,
                giftNum = giftNum,
                camp = Random.Range(0, GlobalConfig.ChoiceThemeCfg.OptList.Count)
            });
        }
        // Y sends Skill_6 without setting camp, so the message carries that field's default value.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            var user = GlobalConfig.MockUserRandomGet();
            GameEvent.EventCenter.Send(GameEvent.EventIdType.OnGiftMsg, new GiftMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = user.userId,
                    nickname = user.nickname,
                    avatarUrl = user.avatarUrl
                },
                giftId = (int)SkillEnum.Skill_6,
                giftNum = giftNum,
            });
        }

        // O sends a like with a count from 1 to 5, since the integer upper bound 6 is excluded.
        if (Input.GetKeyDown(KeyCode.O))
        {
            var user = GlobalConfig.MockUserRandomGet();
            GameEvent.EventCenter.Send(GameEvent.EventIdType.OnLikeMsg, new LikeMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = user.userId,
                    nickname = user.nickname,
                    avatarUrl = user.avatarUrl
                },
                num = Random.Range(1, 6),
                camp = Random.Range(0, GlobalConfig.ChoiceThemeCfg.OptList.Count)
            }, false);
        }


        // P sends two chats in a row from the same random user, a JoinStrList text and then 666,
        // with a camp drawn separately for each.
        if (Input.GetKeyDown(KeyCode.P))
        {
            var user = GlobalConfig.MockUserRandomGet();
            var content = JoinStrList[RaldeNix.Singleton<RandomSeed>.Instance.Range(0, JoinStrList.Length)];
            GameEvent.EventCenter.Send(GameEvent.EventIdType.OnChatMsg, new ChatMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = user.userId,
                    nickname = user.nickname,
                    avatarUrl = user.avatarUrl,
                },
                content = content,
                camp = Random.Range(0, GlobalConfig.ChoiceThemeCfg.OptList.Count)
            }, false);

            // The second message goes out right after the first, in the same frame.
            GameEvent.EventCenter.Send(GameEvent.EventIdType.OnChatMsg, new ChatMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = user.userId,
                    nickname = user.nickname,
                    avatarUrl = user.avatarUrl,
                },
                content = "666",
                camp = Random.Range(0, GlobalConfig.ChoiceThemeCfg.OptList.Count)
            }, false);
        }

        // K sends one fixed chat text from a random user.
        if (Input.GetKeyDown(KeyCode.K))
        {
            var user = GlobalConfig.MockUserRandomGet();
            GameEvent.EventCenter.Send(GameEvent.EventIdType.OnChatMsg, new ChatMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = user.userId,
                    nickname = user.nickname,
                    avatarUrl = user.avatarUrl,
                },
                content = "加入 雙子",
                camp = Random.Range(0, GlobalConfig.ChoiceThemeCfg.OptList.Count)
            }, false);
        }

        // L repeats P's pair of chats but with the fixed user at MockUser index 10, so that list
        // needs at least 11 entries. The camp is drawn separately for each message.
        if (Input.GetKeyDown(KeyCode.L))
        {
            var user = GlobalConfig.MockUser[10];
            GameEvent.EventCenter.Send(GameEvent.EventIdType.OnChatMsg, new ChatMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = user.userId,
                    nickname = user.nickname,
                    avatarUrl = user.avatarUrl,
                },
                content = "加入1",
                camp = Random.Range(0, GlobalConfig.ChoiceThemeCfg.OptList.Count)
            }, false);
            GameEvent.EventCenter.Send(GameEvent.EventIdType.OnChatMsg, new ChatMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = user.userId,
                    nickname = user.nickname,
                    avatarUrl = user.avatarUrl,
                },
                content = "666",
                camp = Random.Range(0, GlobalConfig.ChoiceThemeCfg.OptList.Count)
            }, false);
        }


        if (Input.GetKeyDown(KeyCode.I))
        {
            var user = GlobalConfig.MockUser[10];
            GameEvent.EventCenter.Send(GameEvent.EventIdType.OnChatMsg, new ChatMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = user.userId,
                    nickname = user.nickname,
                    avatarUrl = user.avatarUrl,
                },
                content = "666",
            }, false);
        }

    }
}
