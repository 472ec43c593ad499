/*
 * Tracks timed skill stacks for each user and turns them into a speed bonus. Each skill has a map
 * from user id to frame id to a count and a remaining frame budget. AddSkill fills these maps.
 * GetSuDuAdd sums count times the configured per-frame speed across the eight maps, and when asked
 * it ages each entry by one frame and drops the entries that have run out. Adding Skill_4 can
 * instead cancel single Skill_5 units at random, and SkillDeduct counts each cancellation until
 * GetSkillDeduct collects it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//玩家技能
public class GameSkillMgr
{

    // 定义一个方法来获取技能扣减值
    public int GetSkillDeduct(SkillEnum skillEnum, bool sub = true)
    {
        // 尝试从技能扣减字典中获取指定技能的扣减值
        int num = 0;
        // A missing key leaves num at 0. With sub set, the read takes every deduction counted so
        // far, so each deduction is returned once.
        SkillDeduct.TryGetValue(skillEnum, out num);
        // 如果需要进行扣减操作并且扣减值大于0
        if (sub && num > 0)
        {
            // 将指定技能的扣减值清零
            SkillDeduct[skillEnum] -= num;
        }
        // 返回获取到的扣减值
        return num;
    }

    // 定义一个方法来计算指定技能在所有技能地图中的总数
    public int SkillGetTotalNum(SkillEnum skillEnum)
    {
        int totalNum = 0;
        // Skill_6 is stored in SkillMap7, so reads for it must use that map, and any enum value
        // without a case gives 0.
        switch (skillEnum)
        {
            case SkillEnum.Skill_1:
                totalNum = doSkilGetTotalNum(ref SkillMap1);
                break;
            case SkillEnum.Skill_2:
                totalNum = doSkilGetTotalNum(ref SkillMap2);
                break;
            case SkillEnum.Skill_3:
                totalNum = doSkilGetTotalNum(ref SkillMap3);
                break;
            case SkillEnum.Skill_4:
                totalNum = doSkilGetTotalNum(ref SkillMap4);
                break;
            case SkillEnum.Skill_5:
                totalNum = doSkilGetTotalNum(ref SkillMap5);
                break;
            case SkillEnum.Skill_6:
                totalNum = doSkilGetTotalNum(ref SkillMap7);
                break;
            case SkillEnum.Skill_DianZan:
                totalNum = doSkilGetTotalNum(ref SkillMapDianZan);
                break;
            case SkillEnum.Skill_DaoDan:
                totalNum = doSkilGetTotalNum(ref SkillMapDaoDan);
                break;
        }
        return totalNum;
    }

    // 定义一个方法来计算指定技能在所有技能地图中的总数
    private int doSkilGetTotalNum(ref Dictionary<string, Dictionary<int, SkillInfo>> skillMap)
    {
        int totalNum = 0;
        // Sums num over every user and every frame entry without looking at remainFrame, so an
        // entry counts until calSkillAdd removes it. Example: user A with frames 10 (num 2) and 12
        // (num 1), plus user B with frame 11 (num 3), gives 6.
        foreach (KeyValuePair<string, Dictionary<int, SkillInfo>> item in skillMap)
        {
            foreach (var skillDetail in item.Value)
            {
                totalNum += skillDetail.Value.num;
            }
        }
        return totalNum;
    }
    #region 通过技能获取相关的棋子属性相关加成
    /// <summary>
    /// 获取速度加成。
    /// </summary>
    /// <param name="frameId">帧ID。</param>
    /// <param name="isReduceFrame">是否减少帧。</param>
    /// <returns>速度加成。</returns>
    public float GetSuDuAdd(int frameId, bool isReduceFrame = true)
    {
        // 计算技能1的速度加成
        float skill1 = calSkillAdd(ref SkillMap1, SkillEnum.Skill_1, isReduceFrame, frameId);
        // 计算技能2的速度加成
        float skill2 = calSkillAdd(ref SkillMap2, SkillEnum.Skill_2, isReduceFrame, frameId);
        // 计算技能3的速度加成
        float skill3 = calSkillAdd(ref SkillMap3, SkillEnum.Skill_3, isReduceFrame, frameId);
        // 计算技能4的速度加成
        float skill4 = calSkillAdd(ref SkillMap4, SkillEnum.Skill_4, isReduceFrame, frameId);
        // 计算技能5的速度加成
        float skill5 = calSkillAdd(ref SkillMap5, SkillEnum.Skill_5, isReduceFrame, frameId);
        // 计算技能6的速度加成
        float skill6 = calSkillAdd(ref SkillMap7, SkillEnum.Skill_6, isReduceFrame, frameId);
        // 计算点赞技能的速度加成
        float skillDianZan = calSkillAdd(ref SkillMapDianZan, SkillEnum.Skill_DianZan, isReduceFrame, frameId);
        // 计算盗蛋技能的速度加成
        float skillDaoDan = calSkillAdd(ref SkillMapDaoDan, SkillEnum.Skill_DaoDan, isReduceFrame, frameId);
        // 返回总速度加成
        return skill1 + skill2 + skill3 + skill4 + skill5 + skill6 + skillDianZan + skillDaoDan;
    }

    /// <summary>
    /// 计算技能加成。
    /// </summary>
    /// <param name="skillMap">技能映射。</param>
    /// <param name="skillEnum">技能枚举。</param>
    /// <param name="isReduceFrame">是否减少帧。</param>
    /// <param name="frameId">帧ID。</param>
    /// <returns>技能加成。</returns>
    private float calSkillAdd(ref Dictionary<string, Dictionary<int, SkillInfo>> skillMap, SkillEnum skillEnum, bool isReduceFrame, int frameId)
    {
        // 初始化速度加成为0
        float sudu = 0;
        // 创建新的技能映射
        Dictionary<string, Dictionary<int, SkillInfo>> newSkillMap = new Dictionary<string, Dictionary<int, SkillInfo>>();
        // 遍历技能映射
        foreach (var unit in skillMap)
        {
            // Each entry adds num times the configured suDuPreFrame before its budget is reduced,
            // so an entry still counts on the call where its remainFrame reaches 0.
            Dictionary<int, SkillInfo> dic = unit.Value;
            Dictionary<int, SkillInfo> newSub = new Dictionary<int, SkillInfo>();
            foreach (var detail in dic)
            {
                // SkillInfo is a struct, so model is a copy: lowering its remainFrame leaves the
                // old map as it was, and only the copy placed in newSub carries the new value.
                SkillInfo model = detail.Value;
                sudu += model.num * GlobalConfig.SkillCfgMap[skillEnum].suDuPreFrame;
                if (isReduceFrame)
                {
                    // Example: an entry added with effectFrame 3 is counted on three reducing
                    // calls, going 3→2 (kept), 2→1 (kept), then 1→0 (dropped). An entry with
                    // effectFrame 0 is still counted once and then dropped at -1.
                    model.remainFrame -= 1;
                    if (model.remainFrame > 0)
                    {
                        newSub.Add(detail.Key, model);
                    }
                }
            }
            // Users whose entries have all expired are left out of the rebuilt map, so the map
            // does not keep them as empty inner maps.
            if (isReduceFrame && newSub.Count > 0)
            {
                newSkillMap.Add(unit.Key, newSub);
            }
        }
        // skillMap is passed by ref, so this replaces the caller's field with the rebuilt map.
        // With isReduceFrame false the map stays as it was, and repeated calls return the same
        // total.
        if (isReduceFrame)
        {
            skillMap = newSkillMap;
        }
        // Example: an entry with num 2 and suDuPreFrame 0.5 adds 1.0 to this skill's share of the
        // bonus.
        return sudu;
    }
    #endregion
    #region 通过技能获取相关棋子技能属性
    /// <summary>
    /// 添加技能。
    /// </summary>
    /// <param name="skillEnum">技能枚举。</param>
    /// <param name="userId">用户ID。</param>
    /// <param name="frameId">帧ID。</param>
    /// <param name="num">数量。</param>
    /// <param name="isPk">是否PK。</param>
    /// <param name="remainFrame">剩余帧数。</param>
    /// <param name="skill5CutCount">技能5减少的数量。</param>
    public void AddSkill(SkillEnum skillEnum, string userId, int frameId, int num, bool isPk = false, int remainFrame = 0, int skill5CutCount = 0)
    {
        // 获取技能配置信息
        GiftCfgInfo skillCfg = GlobalConfig.SkillCfgMap[skillEnum];
        // 如果是PK状态且剩余帧数大于0，则更新技能配置的影响帧数
        if (isPk && remainFrame > 0)
        {
            // skillCfg is a copy of the GlobalConfig.SkillCfgMap entry (a struct), so this sets
            // effectFrame for this call only.
            skillCfg.effectFrame = remainFrame;
        }
        // 根据技能类型进行相应的处理
        switch (skillEnum)
        {
            // Every skill except Skill_4 goes straight into its own map, and a value with no case
            // is ignored.
            case SkillEnum.Skill_1:
                // 处理技能1的逻辑
                doAddSkill(ref SkillMap1, userId, frameId, num, skillCfg);
                break;
            case SkillEnum.Skill_2:
                // 处理技能2的逻辑
                doAddSkill(ref SkillMap2, userId, frameId, num, skillCfg);
                break;
            case SkillEnum.Skill_3:
                // 处理技能3的逻辑
                doAddSkill(ref SkillMap3, userId, frameId, num, skillCfg);
                break;
            case SkillEnum.Skill_4:
                // 处理技能4的逻辑
                if (isPk)
                {
                    // In PK mode the caller decides how many Skill_5 units to cancel. Example: num
                    // 5 with skill5CutCount 2 removes two random Skill_5 units and adds three
                    // Skill_4 units one at a time. doSubSkillRondomOne does nothing when SkillMap5
                    // is empty, and those cut units are not added to Skill_4 either. If
                    // skill5CutCount is greater than num, no Skill_4 is added.
                    if (skill5CutCount > 0)
                    {
                        for (int i = 0; i < skill5CutCount; i++)
                        {
                            doSubSkillRondomOne(ref SkillMap5, skillCfg, SkillEnum.Skill_5);
                        }
                        for (int i = 0; i < num - skill5CutCount; i++)
                        {
                            // All these one-unit calls use the same frameId, so they merge into a
                            // single entry, the same as one call with num - skill5CutCount.
                            doAddSkill(ref SkillMap4, userId, frameId, 1, skillCfg);
                        }
                    }
                    else
                    {
                        doAddSkill(ref SkillMap4, userId, frameId, num, skillCfg);
                    }
                }
                else
                {
                    // Outside PK mode each unit is decided on its own. When Random.Next(0,100) is
                    // below 50 (a one-in-two chance), it cancels one random Skill_5 unit;
                    // otherwise it becomes one Skill_4 unit. The inner Count check sends every
                    // remaining unit to Skill_4 once SkillMap5 has been emptied.
                    if(SkillMap5.Count > 0)
                    {
                        for (int i = 0; i < num; i++)
                        {
                            if(Random.Next(0, 100) < 50 && SkillMap5.Count > 0)
                            {
                                doSubSkillRondomOne(ref SkillMap5, skillCfg, SkillEnum.Skill_5);
                            }    
                            else
                            {
                                doAddSkill(ref SkillMap4, userId, frameId, 1, skillCfg);
                            }    
                        }
                    }    
                    else
                    {
                        // With no Skill_5 present, the whole num is added at once without any
                        // random draw.
                        doAddSkill(ref SkillMap4, userId, frameId, num, skillCfg);
                    }    
                }
                break;
            case SkillEnum.Skill_5:
                // 处理技能5的逻辑
                doAddSkill(ref SkillMap5, userId, frameId, num, skillCfg);
                break;
            case SkillEnum.Skill_6:
                // 处理技能6的逻辑
                doAddSkill(ref SkillMap7, userId, frameId, num, skillCfg);
                break;
            case SkillEnum.Skill_DianZan:
                // 处理点赞技能的逻辑
                doAddSkill(ref SkillMapDianZan, userId, frameId, num, skillCfg);
                break;
            case SkillEnum.Skill_DaoDan:
                // 处理盗蛋技能的逻辑
                doAddSkill(ref SkillMapDaoDan, userId, frameId, num, skillCfg);
                break;
        }
    }

    /// <summary>
    /// 处理添加技能的逻辑。
    /// </summary>
    /// <param name="skillMap">技能映射。</param>
    /// <param name="userId">用户ID。</param>
    /// <param name="frameId">帧ID。</param>
    /// <param name="num">数量。</param>
    /// <param name="skillCfg">技能配置信息。</param>
    private void doAddSkill(ref Dictionary<string, Dictionary<int, SkillInfo>> skillMap, string userId, int frameId, int num, GiftCfgInfo skillCfg)
    {
        // 检查 skillMap 中是否包含指定的用户 ID
        if (!skillMap.ContainsKey(userId))
        {
            // Creating the user's inner map first is what lets the lookup below find it.
            skillMap.Add(userId, new Dictionary<int, SkillInfo>());
        }

        // A second add on the same frameId raises num but keeps the existing remainFrame, so a PK
        // remainFrame override only applies to a new frame entry. Example: an entry with num 2 and
        // remainFrame 40 that receives num 3 becomes num 5 with remainFrame 40.
        if (skillMap.TryGetValue(userId, out var skillUserMap))
        {
            // 检查 skillUserMap 中是否包含指定的帧 ID
            if (skillUserMap.ContainsKey(frameId))
            {
                // 如果已经存在，则更新信息
                skillUserMap[frameId] = new SkillInfo()
                {
                    remainFrame = skillUserMap[frameId].remainFrame,
                    num = skillUserMap[frameId].num + num
                };
            }
            else
            {
                // 如果不存在，则添加新的技能信息
                skillUserMap.Add(frameId, new SkillInfo()
                {
                    num = num,
                    remainFrame = skillCfg.effectFrame,
                });
            }
        }
    }

    /// <summary>
    /// 减少技能
    /// </summary>
    /// <param name="skillMap">技能映射。</param>
    /// <param name="userId">用户ID。</param>
    /// <param name="num">数量。</param>
    /// <param name="skillCfg">技能配置信息。</param>
    private void doSubSkill(ref Dictionary<string, Dictionary<int, SkillInfo>> skillMap, string userId, int num, GiftCfgInfo skillCfg)
    {
        // Takes num off the first entry in the user's dictionary enumeration order, and an unknown
        // user is ignored.
        if (!skillMap.ContainsKey(userId))
        {
            return;
        }
        skillMap.TryGetValue(userId, out var skillUserMap);
        int key = 0;
        foreach (var item in skillUserMap)
        {
            key = item.Key;
            break;
        }
        // An entry holding num or fewer units is removed whole, and the surplus is not taken from
        // other entries. Example: an entry with num 2 and a request of 5 removes that entry and
        // nothing else. The user key stays even if its inner map becomes empty.
        if (skillUserMap[key].num <= num)
        {
            skillUserMap.Remove(key);
        }
        else
        {
            // A struct value in a dictionary can't be changed in place through the indexer, so a
            // new SkillInfo with the lower count and the same remainFrame replaces it.
            skillUserMap[key] = new SkillInfo()
            {
                num = skillUserMap[key].num - num,
                remainFrame = skillUserMap[key].remainFrame
            };
        }
    }
    /// <summary>
    /// Removes exactly one unit, first picking a user and then one of that user's frame entries,
    /// each uniformly at random. A user with one entry is therefore as likely to be hit as a user
    /// with many.
    /// </summary>
    private void doSubSkillRondomOne(ref Dictionary<string, Dictionary<int, SkillInfo>> skillMap, GiftCfgInfo skillCfg, SkillEnum skillEnum)
    {
        if(skillMap.Count == 0)
        {
            return;
        }    
        System.Random random = new System.Random();
        // Copying Keys into a List allows indexing by the random position, at a cost linear in the
        // number of keys.
        int userIdIndex = random.Next(0, skillMap.Count);
        string userId = new List<string>(skillMap.Keys)[userIdIndex];

        int skillIndex = random.Next(0, skillMap[userId].Count);
        int skillKey = new List<int>(skillMap[userId].Keys)[skillIndex];

        skillMap[userId][skillKey] = new SkillInfo()
        {
            num = skillMap[userId][skillKey].num - 1,
            remainFrame = skillMap[userId][skillKey].remainFrame
        };
        // An entry that reaches zero is removed so later random picks don't land on it, and the
        // user is removed too once it has no entries left.
        if (skillMap[userId][skillKey].num == 0)
        {
            skillMap[userId].Remove(skillKey);
            if(skillMap[userId].Count == 0)
            {
                skillMap.Remove(userId);
            }
        }

        // Counts every removal this method makes, whether or not the entry emptied. GetSkillDeduct
        // later returns this count and subtracts it.
        if (!SkillDeduct.ContainsKey(skillEnum))
        {
            SkillDeduct.Add(skillEnum, 1);
        }
        else
        {
            SkillDeduct[skillEnum] += 1;
        }
    }
    #endregion
    /// <summary>
    /// Used for the one-in-two Skill_4 draws in AddSkill, and created with the default constructor.
    /// </summary>
    private System.Random Random = new System.Random();
    /// <summary>
    /// Each skill map goes from user id to frame id to SkillInfo. Adds from one user on one frame
    /// id share a single entry.
    /// </summary>
    Dictionary<string, Dictionary<int, SkillInfo>> SkillMap1 = new Dictionary<string, Dictionary<int, SkillInfo>>();
    Dictionary<string, Dictionary<int, SkillInfo>> SkillMap2 = new Dictionary<string, Dictionary<int, SkillInfo>>();
    Dictionary<string, Dictionary<int, SkillInfo>> SkillMap3 = new Dictionary<string, Dictionary<int, SkillInfo>>();
    Dictionary<string, Dictionary<int, SkillInfo>> SkillMap4 = new Dictionary<string, Dictionary<int, SkillInfo>>();
    Dictionary<string, Dictionary<int, SkillInfo>> SkillMap5 = new Dictionary<string, Dictionary<int, SkillInfo>>();
    Dictionary<string, Dictionary<int, SkillInfo>> SkillMap6 = new Dictionary<string, Dictionary<int, SkillInfo>>();   // 保留
    Dictionary<string, Dictionary<int, SkillInfo>> SkillMap7 = new Dictionary<string, Dictionary<int, SkillInfo>>();
    Dictionary<string, Dictionary<int, SkillInfo>> SkillMapDianZan = new Dictionary<string, Dictionary<int, SkillInfo>>();
    Dictionary<string, Dictionary<int, SkillInfo>> SkillMapDaoDan = new Dictionary<string, Dictionary<int, SkillInfo>>();

    /// <summary>
    /// Holds, for each skill, the number of units removed by doSubSkillRondomOne that
    /// GetSkillDeduct has not yet collected.
    /// </summary>
    private Dictionary<SkillEnum, int> SkillDeduct = new Dictionary<SkillEnum, int>();
    // 定义一个名为SkillInfo的结构体，用于存储技能的相关信息
    private struct SkillInfo
    {
        // 结构体中定义了两个公共变量，分别为技能数量和剩余帧数
        public int num;
        /// <summary>
        /// num is how many stacked units the entry holds. remainFrame is how many more reducing
        /// GetSuDuAdd calls will count the entry before it is dropped.
        /// </summary>
        public int remainFrame;
    }
}
