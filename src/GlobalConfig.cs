using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 全局静态类，用于声明，防止冲突
/// </summary>
public static class GlobalConfig
{

    //-------------------------------------玩法-------------------------------------
    /// <summary>
    /// 是否支持快捷键触发礼物，解开手动开启
    /// </summary>
    public static bool SupportKeyCode = false;
    /// <summary>
    /// 是否显示视频背景
    /// </summary>
    public static bool DaLaoVideoShow = true;
    /// <summary>
    /// 游戏Id 随意配
    /// </summary>
    public static int GameId = 22;
    //-----------------------------------------------------------------------------   

    /// <summary>
    /// 当前房间缓存
    /// </summary>
    public static Room PKRoom;
    /// <summary>
    /// 当前战场缓存
    /// </summary>
    public static Battle BattlePanel;
    /// <summary>
    /// 当前盛典模式战场缓存
    /// </summary>
    public static BattleVertival BattleVertivalPanel;
    /// <summary>
    /// 当前战场缓存
    /// </summary>
    public static BattlePK BattlePKPanel;
    /// <summary>
    /// 当前盛典模式战场缓存
    /// </summary>
    public static BattleBase BattleVertivalPKPanel;
    /// <summary>
    /// 退出房间的时间戳 拒绝该时间戳的请求
    /// </summary>
    public static long ExitRoomTick = -1;
    /// <summary>
    /// 重新进房最大次数
    /// </summary>
    public static int ReJoinLimit = 5;
    /// <summary>
    /// 超时时间
    /// </summary>
    public static int HeartbeatTimeout = 15;
    /// <summary>
    /// 每xx秒进行一次同步
    /// </summary>
    public static int SendInterval = 5;
    /// <summary>
    /// 等待xx秒后开始结算
    /// </summary>
    public static int SettleWait = 5;
    /// <summary>
    /// 尝试结算的次数
    /// </summary>
    public static int SettleTimes = 3;
    /// <summary>
    /// 资源路径
    /// </summary>
    public static string SelectPath;
    /// <summary>
    /// 视频背景最大半透明度
    /// </summary>
    public const float VideoBgMaxTransparent = 0.9f;
    /// <summary>
    /// 战场持续多久
    /// </summary>
    public static int[] TimeModeSeconds = new int[] { 300, 600, 1200 };
    /// <summary>
    /// 战场持续多久
    /// </summary>
    public static int BattleSeconed = TimeModeSeconds[0];
    /// <summary>
    /// 最大展示阵营数目
    /// </summary>
    public const int MaxShowCampNum = 20;
    /// <summary>
    /// 盛典模式 显示阵营数目
    /// </summary>
    public const int MaxShowCampNumVertival = 9;
    /// <summary>
    /// 盛典模式统一赛车数量
    /// </summary>
    public const int CarNumVertival = 13;
    /// <summary>
    /// 技能1,每增加一个可以参与的用户，长官就会速度增加的值
    /// </summary>
    public const float AddSpeedPreUser = 0.01f;
    /// <summary>
    /// 阵营基础速度
    /// </summary>
    public const float CampBaseSpeed = 0.33f;
    /// <summary>
    /// 剩余xs，倒计时双倍加速
    /// </summary>
    public const int CountDownDoubleTime = 60;
    /// <summary>
    /// 进入后赛车奖池积分
    /// </summary>
    public static int ScorePool;
    /// <summary>
    /// 是否开启倒计时双倍加速
    /// </summary>
    public static bool CountDownDouble = false;
    /// <summary>
    /// 当前选中主题id
    /// </summary>
    public static int ChoiceThemeIndex = 0;
    /// <summary>
    /// This is set once, when the class first initializes. ChoiceThemeIndex is declared above, so
    /// it is already 0 at that point. Changing ChoiceThemeIndex later does not update this copy
    /// unless it is assigned too.
    /// </summary>
    public static ThemeCfg ChoiceThemeCfg = AllThemeConfig.ThemeCfgList[ChoiceThemeIndex];

    //--------------------------------玩法配置-----------------------------------
    /// <summary>
    /// 进度条高度，记得改Spine
    /// </summary>
    public const float ProgressBarHeightMax = 760f;
    /// <summary>
    /// 进度条最小高
    /// </summary>
    public const float ProgressBarHeightMin = 140f;
    /// <summary>
    /// 进度条最大宽
    /// </summary>
    public const float ProgressBarWidthMax = 660f;
    /// <summary>
    /// 进度条最小宽
    /// </summary>
    public const float ProgressBarWidthMin = 100f;
    /// <summary>
    /// 点赞上限
    /// </summary>
    public static int LikeMaxNum = 6;
    /// <summary>
    /// 跑道数量
    /// </summary>
    public static int Skill2_DaoDanNum = 3;
    /// <summary>
    /// 三条跑道选择第几名阵营
    /// </summary>
    public static int Skill2_ChoseTopN = 5;
    /// <summary>
    /// 支持的语言
    /// </summary>
    public static string[] SupportLanuage = new string[] { "zh_tw",
            "en_us", "vi_et", "ar_sa", "ko_kr", "zh_cn" };
    /// <summary>
    /// 快手加入触发
    /// </summary>
    public static string[] JoinKeyStr = new string[] { "加入", "加", "join" ,"j"};
    /// <summary>
    /// 包含 0-20名之后 - 亿级
    /// </summary>
    public static int[] ProgressNums = new int[] {10, 20, 50, 100,
        200,500,
        1000, 2000, 5000, 10000,20000,50000,
        100000, 200000, 500000, 1000000, 2000000, 5000000,
        10000000,20000000,50000000,
        100000000,200000000,500000000};
    /// <summary>
    /// 技能映射
    /// </summary>
    public static Dictionary<SkillEnum, GiftCfgInfo> SkillCfgMap = new Dictionary<SkillEnum, GiftCfgInfo>()
    {
        {
            SkillEnum.Skill_DianZan,
            new GiftCfgInfo(){suDuPreFrame= 0.1f,effectFrame=3 * 30,addScore=3}
        },
        {
            SkillEnum.Skill_DaoDan,
            new GiftCfgInfo(){suDuPreFrame= -0.04f,effectFrame=(int)(4f*30),addScore=15}
        },
        {
            SkillEnum.Skill_1,
            new GiftCfgInfo(){suDuPreFrame=CampBaseSpeed,effectFrame=10*30,addScore=75}
        },
        {
            SkillEnum.Skill_2,
            new GiftCfgInfo(){suDuPreFrame=-2.7f/Skill2_DaoDanNum,effectFrame=10*30,addScore=10*75}
        },
        {
            SkillEnum.Skill_3,
            new GiftCfgInfo(){suDuPreFrame=6f,effectFrame=10*30,addScore=1500}
        },
        {
            SkillEnum.Skill_4,
            new GiftCfgInfo(){suDuPreFrame=-18f,effectFrame=15*30,addScore=7425}
        },
        {
            SkillEnum.Skill_5,
            new GiftCfgInfo(){suDuPreFrame=3f,effectFrame= 20*60*30,addScore=14925}
        },
        {
            SkillEnum.Skill_6,
            new GiftCfgInfo(){suDuPreFrame=80f,effectFrame=20*30,addScore=37500}
        },
    };
    /// <summary>
    /// 头像Mock数据
    /// </summary>
    public static UserInfoBase[] MockUser = {
        new UserInfoBase { userId ="User_1",nickname="测试用户1", avatarUrl="http://avatar.example/mock/user_1.jpg" },
        new UserInfoBase { userId ="User_2", nickname="测试用户2", avatarUrl="http://avatar.example/mock/user_2.jpg" },

        new UserInfoBase { userId ="User_3", nickname="测试用户3", avatarUrl="http://avatar.example/mock/user_3.jpg" },
        new UserInfoBase { userId ="User_4", nickname="测试用户4", avatarUrl="http://avatar.example/mock/user_4.jpg" },
        new UserInfoBase { userId ="User_5", nickname="测试用户5", avatarUrl="http://avatar.example/mock/user_5.jpg" },
        new UserInfoBase { userId ="User_6", nickname="测试用户6", avatarUrl="http://avatar.example/mock/user_6.jpg" },
        new UserInfoBase { userId ="User_7", nickname="测试用户7", avatarUrl="http://avatar.example/mock/user_7.jpg" },
        new UserInfoBase { userId ="User_8", nickname="测试用户8", avatarUrl="http://avatar.example/mock/user_8.jpg" },
        new UserInfoBase { userId ="User_9", nickname="测试用户9", avatarUrl="http://avatar.example/mock/user_9.jpg" },
        new UserInfoBase { userId ="User_10", nickname="测试用户10", avatarUrl="http://avatar.example/mock/user_10.jpg" },
        new UserInfoBase { userId ="User_11", nickname="测试用户11", avatarUrl="https://avatar.example/mock/user_11.jpeg" },
        new UserInfoBase { userId ="User_12", nickname="测试用户12", avatarUrl="https://avatar.example/mock/user_12.jpeg" },
        new UserInfoBase { userId ="User_13", nickname="测试用户13", avatarUrl="https://avatar.example/mock/user_13.jpeg" },
        new UserInfoBase { userId ="User_14", nickname="测试用户14", avatarUrl="https://avatar.example/mock/user_14.jpeg" },
        new UserInfoBase { userId ="User_15", nickname="测试用户15", avatarUrl="https://avatar.example/mock/user_15.jpeg" },
        new UserInfoBase { userId ="User_16", nickname="测试用户16", avatarUrl="https://avatar.example/mock/user_16.jpeg" },
        new UserInfoBase { userId ="User_17", nickname="测试用户17", avatarUrl="https://avatar.example/mock/user_17.jpeg" },
        new UserInfoBase { userId ="User_18", nickname="测试用户18", avatarUrl="https://avatar.example/mock/user_18.jpeg" },
        new UserInfoBase { userId ="User_19", nickname="测试用户19", avatarUrl="https://avatar.example/mock/user_19.jpeg" },
        new UserInfoBase { userId ="User_20", nickname="测试用户20", avatarUrl="https://avatar.example/mock/user_20.jpeg" },

    };
    /// <summary>
    /// 加载超过说会很影响体验的时间
    /// </summary>
    public static int LoadTimeLimit = 3;
    /// <summary>
    /// 10s自动开始游戏，选好语言一定等待10s没操作自动进入界面
    /// </summary>
    public const float AutoStartSecond = 10;
    /// <summary>
    /// 技能音效
    /// </summary>
    public static AudioPlayer SkillAudioPlayer;
    /// <summary>
    /// 全服大礼物播报
    /// </summary>
    public static AudioPlayer AllGiftAudioPlayer;
    /// <summary>
    /// 背景音乐
    /// </summary>
    public static AudioBgPlayer bgPlayer;
    /// <summary>
    /// 视频自动播放UI
    /// </summary>
    public static CmpVideoAutoPlayer cmpVideoAutoPlayer;
    /// <summary>
    /// Tip 提示UI
    /// </summary>
    public static CmpMsgShow msgShowCmp;
    /// <summary>
    /// 当前战场类型
    /// </summary>
    public static BattleType BattleType
    {
        // Prefs are read on every get, so a new layout choice applies at once. Any pair not listed
        // below, including unsaved prefs (0, 0), falls through to Battle_V_PK.
        get
        {
            // PlayerPrefs.GetInt returns 0 for a key that was never saved. The layout or mode then
            // matches none of the checks below.
            int layoutType = PlayerPrefs.GetInt(SaveKeyEnum.SetLayoutType);
            // Mode 1 is the normal race and 2 the PK race. Layout 1 is the standard screen and 2
            // the festival screen.
            int modeType = PlayerPrefs.GetInt(SaveKeyEnum.SetModeType);

            //标准版
            if (layoutType == (int)LayoutType.Horizontal && modeType == (int)ModeType.SingleMode)
                return BattleType.Battle_H;
            //PK标准版
            if (layoutType == (int)LayoutType.Horizontal && modeType == (int)ModeType.MultMode)
                return BattleType.Battle_H_PK;
            //盛典
            if (layoutType == (int)LayoutType.Vertivcal && modeType == (int)ModeType.SingleMode)
                return BattleType.Battle_V;
            //盛典PK版
            return BattleType.Battle_V_PK;
        }
    }
    /// <summary>
    /// 随机返回一个Mock的用户
    /// </summary>
    /// <returns></returns>
    public static UserInfoBase MockUserRandomGet()
    {
        // The int overload of Random.Range excludes the max, so every index 0..Length-1 can be
        // picked. An empty MockUser would throw.
        return MockUser[UnityEngine.Random.Range(0, MockUser.Length)];
    }
    /// <summary>
    /// 是否包含加入关键词
    /// </summary>
    /// <param name="context"></param>
    public static (bool,string) HasJoinJey(string context)
    {
        // Lowercasing lets "JOIN" and "Join" match. Keys are tried in array order and the first
        // match wins, so "加入" must stay ahead of "加" and "join" ahead of "j". For example, "加入红队"
        // gives "红队" rather than "入红队", and "Join Blue" gives "Blue" rather than "oin Blue". Any
        // text containing "j" counts as a join. A null context throws here.
        string lower = context.ToLower();
        foreach (var key in JoinKeyStr)
        {
            if (lower.Contains(key))
            {
                // IndexOf finds the first place the key occurs, so the team text is everything
                // after that first hit, as it was written.
                var index = lower.IndexOf(key) + key.Length; // 获取 "加入" 后的索引
                // The rest is trimmed, so "join  " returns (true, ""). An empty team name still
                // counts as a join.
                string parsedContent = context.Substring(index).Trim();
                return (true, parsedContent);
            }
        }
        // No key matched, so callers get an empty string, never null.
        return (false, string.Empty);
    }
    /// <summary>
    /// 是否点赞随机自动加入
    /// </summary>
    /// <returns></returns>
    public static bool IsDianZanRandomJoin()
    {
        // The default is 0, so random join by likes stays off until the setting has been saved as
        // 1.
        return PlayerPrefs.GetInt(SaveKeyEnum.SetDianZanJoin, 0) == 1;
    }
    /// <summary>
    /// 播放音频
    /// </summary>
    /// <param name="audioName"></param>
    /// <param name="pitch"></param>
    public static void PlayAudio(string audioName,float pitch = 1f)
    {
        // This uses Unity's object truth test, so a player that is unassigned or destroyed skips
        // the sound quietly and does not throw.
        if (SkillAudioPlayer)
        {
            SkillAudioPlayer.Play(audioName, pitch);
        }
    }
    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="msg"></param>
    public static void ShowMsg(string msg)
    {
        // There is no null check here, so msgShowCmp must be assigned before any message is shown.
        msgShowCmp.ShowTipMsg(msg);
    }
    /// <summary>
    /// 返回设备ID
    /// </summary>
    /// <returns></returns>
    public static string GetDeviceId()
    {
        // The id is made only once per install and then kept in prefs, so later calls return the
        // same string.
        if (!PlayerPrefs.HasKey(SaveKeyEnum.DeviceId))
        {
            //生成UId
            string deviceId = Guid.NewGuid().ToString();
            PlayerPrefs.SetString(SaveKeyEnum.DeviceId, deviceId);
        }

        // Reading back from prefs means the first call and later calls take the same path.
        return PlayerPrefs.GetString(SaveKeyEnum.DeviceId);
    }
}

/// <summary>
/// 主题配置
/// </summary>
public struct ThemeCfg
{
    /// <summary>
    /// 主题名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 描述
    /// </summary>
    public string Desc;
    /// <summary>
    /// Game rules text, kept apart from Desc. It is read through GetGameDesc under the same
    /// language rule as Desc.
    /// </summary>
    public string GameDesc;
    /// <summary>
    /// 背景图
    /// </summary>
    public string Bg;
    /// <summary>
    /// 是否可编辑
    /// </summary>
    public bool IsEditable;
    /// <summary>
    /// 是否支持多语言
    /// </summary>
    public bool IsMutlLanguage;
    /// <summary>
    /// 本地未知，无需加载
    /// </summary>
    public bool IsLocal;
    /// <summary>
    /// Camp names by camp index, read through GetCampName. Each entry is a language key when the
    /// theme is multi-language and not local.
    /// </summary>
    public List<string> OptList;

    /// <summary>
    /// 获取名称
    /// </summary>
    /// <returns></returns>
    public string GetName()
    {
        // When both flags hold, Name is a language key and not display text. Local themes keep
        // their raw text even if IsMutlLanguage is set.
        if (IsMutlLanguage && !IsLocal)
        {
            // The text then follows the current language of LangMng.
            return Localization.LangMng.GetData(Name);
        }
        // Used for single-language themes and local themes.
        return Name;
    }
    /// <summary>
    /// 获取描述
    /// </summary>
    /// <returns></returns>
    public string GetDesc()
    {
        // Same rule as GetName: Desc is a language key only for non-local multi-language themes.
        if (IsMutlLanguage && !IsLocal)
        {
            return Localization.LangMng.GetData(Desc);
        }
        return Desc;
    }
    /// <summary>
    /// Same rule as GetName, applied to GameDesc.
    /// </summary>
    public string GetGameDesc()
    {
        if (IsMutlLanguage && !IsLocal)
        {
            return Localization.LangMng.GetData(GameDesc);
        }
        return GameDesc;
    }

    /// <summary>
    /// 获取人名
    /// </summary>
    /// <returns></returns>
    public string GetCampName(int i)
    {
        // An index outside 0..Count-1 gives an empty string, not an exception. A null OptList
        // would still throw.
        if (i < OptList.Count && i >= 0)
        {
            if (IsMutlLanguage && !IsLocal)
            {
                // Each camp name is looked up on its own, so a missing key affects only that camp.
                return Localization.LangMng.GetData(OptList[i]);
            }
            return OptList[i];

        }

        // Callers get "" for any camp past the end of the theme's list.
        return "";
    }
}
