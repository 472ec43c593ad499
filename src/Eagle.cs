/*
 * Singleton holding a readiness flag, a short seed value, a Profiles instance and a list of sample
 * avatar URLs, one of which FnGetHeadUrl picks at random.
 */
using RaldeNix;
using System;
using UnityEngine;
using UnityEngine.Networking;

public class Eagle : Singleton<Eagle>
{
    public bool Is_Confused;                            /*Is_Confused是一种信号量，True表明最新的crypt已组装好，可以使用了*/
    public short Short_Seed;                            /*Short_Seed是加密的种子*/

    public string[] arrUrl_Head = new string[] {
    "http://avatars.example/head/sample_01.jpg",
    "https://avatars.example/head/sample_02.jpeg",
    "https://avatars.example/head/sample_03.jpeg" };

    private Eagle()
    {
        this.Is_Confused = false;                       /*迷惑方法信号量为false*/
        this.Short_Seed = 0;                            /*加密的种子初始为零*/
        this.Cls_Profile = new Profiles();
    }
    public Profiles Cls_Profile { get; private set; }

    public string FnGetHeadUrl()
    {
        // The int overload of Random.Range excludes the upper bound, so with three URLs the index
        // is 0, 1 or 2.
        return arrUrl_Head[UnityEngine.Random.Range(0, arrUrl_Head.Length)];
    }
}
