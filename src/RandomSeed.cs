using System;
using RaldeNix;

/// <summary>
/// 随机数
/// </summary>
public class RandomSeed : Singleton<RandomSeed>
{
    private RandomSeed() { }

    private readonly Random Random = new Random(Environment.TickCount);

    /// <summary>
    /// 返回 [min, max) 内的随机整数，与 UnityEngine.Random.Range(int, int) 一致
    /// </summary>
    public int Range(int min, int max)
    {
        if (max <= min)
        {
            return min;
        }
        return Random.Next(min, max);
    }
}
