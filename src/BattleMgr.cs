using UnityEngine;
using System.Collections.Generic;

// 无UI逻辑的战斗数据
public class BattleData
{
    int ThemeCfgIndex;                  // 类型对应CommonCfg中的配置
    int RemainSecond;                   // 距离结束的总时长, 秒为单位
    int ScorePool;                      // 奖池分数
    int JiangBeiNum;                    // 奖池的奖杯数量
    List<BattleCampData> CampList = new(); // 阵营相关数据
}

// 阵营相关数据
public class BattleCampData
{
    int CampIndex;                      // 阵营索引
    /// <summary>
    /// Each camp keeps its own speed and score as floats.
    /// </summary>
    float Speed;                        // 阵营的速度
    float Score;                        // 阵营的分数
}
