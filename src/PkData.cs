/*
 * Test pairs a platform number with a count. PkData holds one PK match's state: its id, the
 * fight's random seed and the next frame index. It also keeps a queue of pending frame JSON,
 * frames already played keyed by index, and a bool dictionary of frame ids still to be filled in.
 * The constructor creates all three collections empty.
 */
using BestHTTP.WebSocket;
using System.Collections;
using System.Collections.Generic;
using RaldeNix;
using Best.HTTP;
using Best.HTTP.Shared.Streams;
using GameEvent;
using LitJson;
using UnityEngine;

public struct Test
{
    public int Platform;
    public int Num;

    public Test(int platform, int num)
    {
        Platform = platform;
        Num = num;
    }
}


public class PkData
{
    public string pkId;//pk场次id
    public int randomSeed;//战斗随机数种子
    public int frameIndex;//下一帧数据的引索 
    public Queue<JsonData> frameData;
    public Dictionary<int,JsonData> overFrame;//已经播放完的数据
    /// <summary>
    /// 需要补齐的帧数据ids
    /// </summary>
    public Dictionary<int, bool> repairIds;

    public PkData(string pkId, int randomSeed)
    {
        this.pkId = pkId;
        this.randomSeed = randomSeed;
        frameData = new Queue<JsonData>();
        overFrame = new Dictionary<int, JsonData>();
        repairIds = new Dictionary<int, bool>();
    }
}
