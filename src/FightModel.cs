/*
 * Holds shared fight state in a singleton: two gift-effect queues, a join queue and a three-slot
 * join flag list. SendGiftEff puts each gift into both gift queues, so two separate consumers can
 * each dequeue it at their own pace, while PlayJoin queues join notices. initGift empties every
 * queue and resets the flags, so it should run before a new fight reuses the instance.
 */
using RaldeNix;
using System.Collections.Generic;

public class FightModel : Singleton<FightModel>
{
    private FightModel()
    {
        // 初始化礼物信息队列
        GamerSpineGiftInfo = new Queue<GiftEffectInfo>();
        GamerItemGiftInfo = new Queue<GiftEffectInfo>();
        JoinPlay = new Queue<JoinInfo>();

        // There are three flags, one per slot, and all start false. initGift rebuilds the list
        // with the same shape.
        isJoinList = new List<bool>()
        {
            false, false, false
        };
    }

    /// <summary>
    /// 是否初始化
    /// </summary>
    public bool isInit;

    /// <summary>
    /// 是否显示战场
    /// </summary>
    public bool IsShowOffice;

    /// <summary>
    /// 新开战场是否开启提示
    /// </summary>
    public bool isShowTip = false;

    /// <summary>
    /// 礼物信息队列
    /// </summary>
    public Queue<GiftEffectInfo> GamerSpineGiftInfo;
    public Queue<GiftEffectInfo> GamerItemGiftInfo;
    public Queue<JoinInfo> JoinPlay;

    public List<bool> isJoinList;


    /// <summary>
    /// isJoinList is replaced with a new list rather than cleared. Any caller still holding the old
    /// list keeps seeing its old values.
    /// </summary>
    public void initGift()
    {
        isShowTip = false;
        GamerSpineGiftInfo.Clear();
        GamerItemGiftInfo.Clear();
        JoinPlay.Clear();
        isInit = false;

        isJoinList = new List<bool>()
        {
            false, false, false
        };
    }

    /// <summary>
    /// 发送待使用的技能特效信息
    /// </summary>
    /// <param name="giftInfo"></param>
    public void SendGiftEff(GiftEffectInfo giftInfo)
    {
        // The same object reference goes into both queues. A change made to it through one queue
        // is visible through the other.
        GamerSpineGiftInfo.Enqueue(giftInfo);
        GamerItemGiftInfo.Enqueue(giftInfo);

    }

    public void PlayJoin(JoinInfo giftInfo)
    {

        JoinPlay.Enqueue(giftInfo);
    }

}


/// <summary>
/// 礼物特效数据结构
/// </summary>
public class GiftEffectInfo
{
    public int Int_EffectSkillId;
    public int Int_EffectNum;

    public string PlayName;
    public string AvatarUrl;

    public int Camp;
    public string CampName;

    public GiftEffectInfo(int id, int num, string playName, string avatarUrl, int camp, string campName)
    {
        Int_EffectSkillId = id;
        Int_EffectNum = num;

        PlayName = playName;
        AvatarUrl = avatarUrl;
        Camp = camp;
        CampName = campName;
    }
}

public class JoinInfo
{
    public string PlayName;
    public string AvatarUrl;
    public int CampIndex;
    public string CampName;

    public JoinInfo(string playName, string avatarUrl, int campIndex, string campName)
    {
        PlayName = playName;
        AvatarUrl = avatarUrl;
        CampIndex = campIndex;
        CampName = campName;
    }
}
