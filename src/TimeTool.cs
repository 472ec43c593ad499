/*
 * Converts between Unix-second timestamps, dates and display strings, using server time as the
 * clock. SetServerTime stores the offset between the server's stamp and the device's UTC clock,
 * and GetTimeStamp adds it back, so the day, countdown and "ago" helpers measure against server
 * time. Day boundaries in GetZeroTime, BetweenDays and IntToStamp come from the fixed UTC+8 offset
 * in TIME_ZONE, while GetDateTime and the date formatters render in the device's local zone.
 * ToTargetTime polls once a second through DOTween until server time reaches a target.
 */
using UnityEngine;
using System;
using DG.Tweening;

/// <summary>
/// 日期工具
/// </summary>
public class TimeTool
{
    /// <summary>
    /// 一天内的秒
    /// </summary>
    public static readonly int secondesPerDay = 24 * 60 * 60;
    /// <summary>
    /// 一小时内的秒
    /// </summary>
    public static readonly int secondesPerHour = 60 * 60;
    /// <summary>
    /// 一小时内的分钟
    /// </summary>
    public static readonly int minutePerHour = 60;
    /// <summary>
    /// This Unix epoch has Kind Unspecified, and subtracting it ignores the other value's Kind, so
    /// only UTC inputs give true Unix seconds.
    /// </summary>
    public static readonly DateTime origin = new DateTime(1970, 1, 1);
    public static readonly TimeSpan timeSpanOneSec = TimeSpan.FromSeconds(1);
    /// <summary>
    /// The last accepted offset, which SetServerTime compares against to ignore small jitter.
    /// </summary>
    static int oldServerTimeDiff = 0;
    /// <summary>
    /// 与后台时差差值
    /// </summary>
    static int ServerTimeDiff = 0;

    /// <summary>
    /// The 64-bit offset used by the long overloads of DiffCurrentTimeStamp and
    /// DiffComingTimeStamp; it is refreshed only when a new int offset is accepted.
    /// </summary>
    static long LongServerTimeDiff = 0;

    /// <summary>
    /// 设置时差
    /// </summary>
    /// <param name="serverTime"></param>
    public static void SetServerTime(int serverTime)
    {
        // The offset is the server stamp minus the device's UTC seconds, which GetLocalTimeStamp
        // rounds to the nearest whole second.
        ServerTimeDiff = serverTime - GetLocalTimeStamp();
        // A change under 3 s keeps the old offset. For example, old 5 and new 6 stays 5, while new
        // 9 is adopted. On the first call the old value is 0, so a new offset from -2 to 2 snaps
        // to 0 and LongServerTimeDiff stays 0.
        if (Math.Abs(oldServerTimeDiff - ServerTimeDiff) < 3) ServerTimeDiff = oldServerTimeDiff;
        else
        {
            oldServerTimeDiff = ServerTimeDiff;
            LongServerTimeDiff = serverTime - GetLocalLongTimeStamp();
        }
    }
    /// <summary>
    /// 获得游戏中的时间
    /// </summary>
    /// <returns></returns>
    public static int GetTimeStamp()
    {
        // Device UTC seconds plus the accepted offset; the offset is 0 until SetServerTime runs.
        return GetLocalTimeStamp() + ServerTimeDiff;
    }

    /// <summary>
    /// 获取今天过去時間
    /// </summary>
    /// <returns></returns>
    public static int GetTodayPassedSecond()
    {
        // Seconds since the latest 00:00 in UTC+8, always from 0 to 86399.
        return GetTimeStamp() - GetZeroTime(0);
    }


    /// <summary>
    /// 计算时间点
    /// </summary>
    /// <param name="velue">0标识今天，1为明天，-1为昨天，以此类推</param>
    /// <returns></returns>
    public static int GetZeroTime(int velue)
    {
        int nowTimt = GetTimeStamp();
        // Subtracts the seconds passed since midnight in the fixed UTC+8 zone, then adds whole
        // days. For example, now = 100000 gives (100000 + 28800) % 86400 = 42400, so the result is
        // 57600, which is 00:00 UTC+8; velue 1 gives 144000.
        return (nowTimt - ((nowTimt + TIME_ZONE * secondesPerHour) % secondesPerDay)) + (velue * secondesPerDay);
    }
    /// <summary>
    /// 设置为0点以来的精确到秒
    /// </summary>
    static readonly int DAILY_RESET_TIME = 0;

    /// <summary>
    /// 本地时区
    /// </summary>
    static readonly int TIME_ZONE = 8;

    /// <summary>
    /// 获得本地的时间
    /// </summary>
    /// <returns></returns>
    public static int GetLocalTimeStamp()
    {
        // 时间戳是1970.1.1到现在的秒数
        return Convert.ToInt32((DateTime.UtcNow - origin).TotalSeconds);
    }

    /// <summary>
    /// 获得本地的毫秒时间戳
    /// </summary>
    /// <returns></returns>
    public static long GetLocalTimeStampMill()
    {
        // The device clock in milliseconds, without the server offset.
        return Convert.ToInt64((DateTime.UtcNow - origin).TotalMilliseconds);
    }

    /// <summary>
    /// 获得本地时间
    /// </summary>
    /// <returns></returns>
    public static long GetLocalLongTimeStamp()
    {
        // 时间戳是1970.1.1到现在的秒数
        return Convert.ToInt64((DateTime.UtcNow - origin).TotalSeconds);
    }

    /// <summary>
    /// 获得时间
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static int DiffCurrentTimeStamp(int timeStamp)
    {
        // Positive when timestamp lies in the past, for example 60 for a stamp one minute ago.
        return TimeTool.GetTimeStamp() - timeStamp;
    }

    /// <summary>
    /// 计算的此时间与时间戳的时间差
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static long DiffCurrentTimeStamp(long timeStamp)
    {
        // Works like the int overload, but with the 64-bit offset.
        return GetLocalLongTimeStamp() + LongServerTimeDiff - timeStamp;
    }

    /// <summary>
    /// 计算的此时间与时间戳的时间差
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static int DiffComingTimeStamp(int timeStamp)
    {
        int time = TimeTool.GetTimeStamp();
        // Positive while timestamp is still ahead of server time, and negative once it has passed.
        return timeStamp - time;
    }

    /// <summary>
    /// 计算的此时间与时间戳的时间差
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static long DiffComingTimeStamp(long timeStamp)
    {
        long time = GetLocalLongTimeStamp() + LongServerTimeDiff;
        return timeStamp - time;
    }

    /// <summary>
    /// 时间戳转时间
    /// </summary>
    /// <param name="timeStamp"></param>
    public static DateTime GetDateTime(long timeStamp)
    {
        DateTime start = DateTimeOffset.FromUnixTimeSeconds(timeStamp).UtcDateTime;
        TimeZoneInfo zone = TimeZoneInfo.Local;
        // Renders in the device's local zone, not the fixed UTC+8 used for day boundaries, so
        // displayed dates and day counts can disagree on devices in other zones.
        return TimeZoneInfo.ConvertTimeFromUtc(start, zone);
    }

    /// <summary>
    /// 时间转时间戳
    /// </summary>
    public static int GetTimeStamp(DateTime dt)
    {
        // Ignores dt.Kind and floors the seconds, so a local DateTime gives a stamp shifted by the
        // device's UTC offset.
        return (int)Math.Floor((dt - origin).TotalSeconds);
    }


    /// <summary>
    /// 时间秒转 （时：分：秒）
    /// </summary>
    /// <param name="second">时间秒</param>
    public static string SecondConversionHMS(long second)
    {
        // Zero or negative input shows as all zeros.
        if (second <= 0)
        {
            return "00:00:00";
        }
        string time = "";

        // Hours do not wrap at 24 and may exceed two digits: 90061 gives h 25, m 1501 % 60 = 1 and
        // s 1, so the result is "25:01:01". The long divisions already truncate.
        string h = Mathf.Floor(second / secondesPerHour).ToString();
        string m = Mathf.Floor((second / 60) % 60).ToString();
        string s = Mathf.Floor(second % 60).ToString();

        time += (h.Length < 2 ? "0" + h + ":" : h + ":");
        time += (m.Length < 2 ? "0" + m + ":" : m + ":");
        time += (s.Length < 2 ? "0" + s : s);

        return time;

    }

    /// <summary>
    /// 时间秒转 （分：秒）
    /// </summary>
    /// <param name="second">时间秒</param>
    public static string SecondConversionMS(long second)
    {
        if (second <= 0)
        {
            return "00:00";
        }
        string time = "";

        // Hours are dropped, not folded into minutes: 3725 s gives 62 % 60 = 2 minutes, so the
        // result is "02:05".
        string m = Mathf.Floor((second / 60) % 60).ToString();
        string s = Mathf.Floor(second % 60).ToString();
        

        time += (m.Length < 2 ? "0" + m + ":" : m + ":");
        time += (s.Length < 2 ? "0" + s : s);

        return time;

    }

    /// <summary>
    /// 时间秒转 （时分秒）
    /// </summary>
    /// <param name="second">时间秒</param>
    public static string SecondConversionHMSPuls(float second)
    {
        string time = "";

        // With float input, Floor does the truncation: 3661.5 gives 1, 1 and 1, so the result is
        // "01时01分01秒"; zero gives "00时00分00秒".
        string h = Mathf.Floor((second / secondesPerHour)).ToString();
        string m = Mathf.Floor((second / 60) % 60).ToString();
        string s = Mathf.Floor(second % 60).ToString();

        time += (h.Length < 2 ? "0" + h + "时" : h + "时");
        time += (m.Length < 2 ? "0" + m + "分" : m + "分");
        time += (s.Length < 2 ? "0" + s + "秒" : s + "秒");

        return time;

    }



    /// <summary>
    /// Negative input fails the day check and falls through to SecondConversionHMS, which returns
    /// "00:00:00".
    /// </summary>
    public static string ConversionHMSContainDay(long second)
    {
        string hms = "";

        // The day prefix appears from 1 full day (86400 s). 90000 s shows as "1天01:00:00".
        if (second / secondesPerDay >= 1) //超过一天
        {
            var day = (int)(second / secondesPerDay);
            var sec = second - (day * secondesPerDay);
            hms = day.ToString() + "天" + SecondConversionHMS(sec);
        }
        else
        {
            hms = SecondConversionHMS(second);
        }
        return hms;
    }


    /// <summary>
    /// 时间戳
    /// </summary>
    /// <param name="seconds">总秒数</param>
    public static string TimeSpanToAgoStr(long seconds)
    {
        // This default covers zero, negative and under-60-second inputs.
        string ret = "1分钟前";
        if (seconds > 0)
        {
            // seconds / 60 is long division, so each unit is already whole; under 60 seconds every
            // unit is 0 and the default stays.
            float createMinuts = Mathf.Floor(seconds / 60);
            float createHour = Mathf.Floor(createMinuts / 60);
            float createDay = Mathf.Floor(createHour / 24);
            float createWeek = Mathf.Floor(createDay / 7);
            float createMonth = Mathf.Floor(createDay / 30);
            float createYear = Mathf.Floor(createDay / 365);

            // Each later check overwrites the earlier one, so the largest non-zero unit wins. For
            // example, 200000 s gives 3333 min, 55 h, 2 days and 0 weeks, so the result is "2天前";
            // 35 days gives 5 weeks and 1 month, so the result is "1月前".
            if (createMinuts > 0)
            {
                ret = createMinuts.ToString() + "分钟前";
            }
            if (createHour > 0)
            {
                ret = createHour.ToString() + "小时前";
            }
            if (createDay > 0)
            {
                ret = createDay.ToString() + "天前";
            }
            if (createWeek > 0)
            {
                ret = createWeek.ToString() + "周前";
            }
            if (createMonth > 0)
            {
                ret = createMonth.ToString() + "月前";
            }
            if (createYear > 0)
            {
                ret = createYear.ToString() + "年前";
            }
        }
        return ret;
    }

    public static string TimeStampConversionDayAgo(int timeStamp)
    {
        //求时间差
        int timespan = DiffCurrentTimeStamp(timeStamp); //最后一次登陆时间按 - 减去 - 现在的时间差  = 总共的时间差 = 上次登陆时间差

        //转换为天数 小时数
        return TimeSpanToAgoStr(timespan);
    }

    /// <summary>
    /// 获得在线状态
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static string TimeStampConversionOnlineState(int timeStamp)
    {
        int timespan = DiffCurrentTimeStamp(timeStamp);
        string onlineState = "";

        // Up to 180 s since the stamp, or a stamp in the future, counts as online; anything older
        // shows the "ago" text inside a rich-text colour tag.
        if (timespan > 3 * 60) //求时间差
            onlineState = "<color=#659FE5>" + TimeSpanToAgoStr(timespan) + "</color>";
        else
            onlineState = "<color=#63FF9E>在线</color>";
        return onlineState;
    }



    public static string[] weekName
    {
        get
        {
            // Built on first read and indexed by DayOfWeek, where Sunday is 0.
            if (m_weekName == null)
            {
                m_weekName = new string[] { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };
            }
            return m_weekName;
        }
    }

    public static string[] m_weekName = null;

    /// <summary>
    /// 解析时间戳
    /// </summary>
    /// <param name="timeStampSec"> 时间戳(秒） </param>
    /// <returns></returns>
    public static string TimeFormat(long timeStampSec)
    {
        DateTime dt = GetDateTime(timeStampSec);
        // The day gap counts UTC+8 calendar days, while dt is in device local time.
        long days = Math.Abs(BetweenDays(GetTimeStamp(), timeStampSec));
        // Seven or more days shows the full date and time, one to six days shows the weekday plus
        // time, and the same day shows the time only.
        if (days >= 7)
        {
            return dt.ToString("yyyy年MM月dd日HH:mm");
        }
        else if (days >= 1)
        {
            return weekName[(int)dt.DayOfWeek] + dt.ToString("HH:mm");
        }
        else
        {
            return dt.ToString("HH:mm");
        }
    }

    /// <summary>
    /// 时间戳转成时间字符串（到秒）
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <param name="format"></param>
    /// <returns></returns>
    public static string FormatTimeStamp(long timeStamp, string format = "")
    {
        // An empty format falls back to the default pattern; null goes on to DateTime.ToString,
        // which then uses its general format.
        if (format == System.String.Empty) format = "yyyy年MM月dd日HH:mm";
        return GetDateTime(timeStamp).ToString(format);
    }

    /// <summary>
    /// 时间戳是否同一天
    /// </summary>
    /// <param name="timestamp1"></param>
    /// <param name="timestamp2"></param>
    /// <returns></returns>
    public static bool IsSameDay(int timestamp1, int timestamp2)
    {
        // Compares calendar days in UTC+8, not in the device's zone.
        return BetweenDays(timestamp1, timestamp2) == 0;
    }

    /// <summary>
    /// 两个时间相差天数,
    /// </summary>
    /// <param name="timestamp1">时间戳1</param>
    /// <param name="timestamp2">时间戳2</param>
    /// <returns></returns>
    public static long BetweenDays(long timestamp1, long timestamp2)
    {
        long timezoneDiff = TIME_ZONE * secondesPerHour;
        // Shifting by 8 h and dividing gives a UTC+8 day index, and the result is the absolute
        // gap. For example, 57599 and 57600 give indexes 0 and 1, so one second across midnight
        // counts as 1 day.
        return Math.Abs((timestamp1 + timezoneDiff) / TimeTool.secondesPerDay - (timestamp2 + timezoneDiff) / TimeTool.secondesPerDay);
    }

    /// <summary>
    /// 这个时间戳同现在的时间差
    /// </summary>
    /// <param name="timestamp"></param>
    /// <returns></returns>
    public static long BetweenNowDays(long timestamp)
    {
        long timezoneDiff = TIME_ZONE * secondesPerHour;
        // This version is signed: positive when timestamp falls on an earlier UTC+8 day than now,
        // negative for a later day.
        return (GetTimeStamp() + timezoneDiff) / TimeTool.secondesPerDay - (timestamp + timezoneDiff) / TimeTool.secondesPerDay;
    }



    public static DateTime ConvertToDateTime(string timestamp)
    {
        DateTime startTime = DateTime.MinValue;
        // The epoch is moved to device local time, so the result is a local DateTime.
        DateTime dt2 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Only 10-digit strings (seconds) and 13-digit strings (milliseconds) are parsed; any
        // other length returns DateTime.MinValue.
        if (timestamp.Length == 10)
        {
            startTime = dt2.AddSeconds(Double.Parse(timestamp));
        }
        else if (timestamp.Length == 13)// 13位是精确到毫秒   
        {
            startTime = dt2.AddMilliseconds(Double.Parse(timestamp));
        }
        return startTime;
    }



    public static string RemainDays(long timestamp, int target)
    {
        DateTime dt = ConvertToDateTime(timestamp.ToString());
        dt = dt.AddDays(target);
        // Adds target days to the stamp and reports how many whole days remain from now. dt is
        // local time, so it goes back to UTC before GetTimeStamp, which reads it as UTC.
        return RemainDays(GetTimeStamp(dt.ToUniversalTime()) - GetTimeStamp());
    }

    /// <summary>
    /// 获取获得的几天
    /// </summary>
    /// <param name="timestamp">总时间戳</param>
    /// <returns>显示多少天，不足一天显示不足一天</returns>
    public static string RemainDays(int timestamp)
    {
        string remainDays = string.Empty;
        TimeSpan ts = new TimeSpan(0, 0, timestamp);
        // ts.Days truncates: 86399 s gives "不足一天" and 172800 s gives "2天"; zero and negative spans
        // also give "不足一天".
        if (ts.Days > 0)
        {
            //标识天数不足，忽略时分秒
            remainDays = string.Format("{0}天", ts.Days);
        }
        else
        {
            remainDays = "不足一天";
        }

        return remainDays;
    }

    /// <summary>
    /// 获取获得的几天
    /// </summary>
    /// <param name="timestamp">总时间戳</param>
    /// <param name="maxShowTime">最大显示天数</param>
    /// <returns>达到最大天数显示最大天数+，其他显示多少天，不足一天显示1天</returns>
    public static string RemainDays(int timestamp, int maxShowTime)
    {

        string remainDays = string.Empty;
        TimeSpan ts = new TimeSpan(0, 0, timestamp);
        // Anything under one day, including zero or negative spans, shows "1天". From maxShowTime
        // days up the value is capped: with max 7, both 7 days and 8 days give "7天+".
        if (ts.Days > 0)
        {
            if (ts.Days < maxShowTime)
            {
                //标识天数不足，忽略时分秒
                remainDays = string.Format("{0}天", ts.Days);
            }
            else
            {
                remainDays = string.Format("{0}天+", maxShowTime);
            }
        }
        else
        {
            remainDays = string.Format("{0}天", 1);

        }

        return remainDays;
    }

    /// <summary>
    /// 计算时间戳距今的天数
    /// </summary>
    /// <param name="timestamp"></param>
    /// <returns></returns>
    public static int DiffCurrentTimeStampToDays(int timestamp)
    {
        int timespan = DiffCurrentTimeStamp(timestamp); //最后一次登陆时间按 - 减去 - 现在的时间差  = 总共的时间差 = 上次登陆时间差
        TimeSpan ts = new TimeSpan(0, 0, timespan);
        // Whole days since timestamp, truncated toward zero; a future stamp gives zero or a
        // negative count.
        return ts.Days;
    }



    /// <summary>
    /// 计算当前时间距离0点的时间
    /// </summary>
    /// <param name="timestamp"></param>
    /// <returns></returns>
    public static int DiffCurrentTimeStampToZoreDay(int timestamp)
    {
        // Seconds from timestamp to tomorrow's 00:00 in UTC+8, rounded up to whole days. One hour
        // before that midnight gives 3600 s, which rounds up to 1; exactly today's midnight gives
        // 86400 s, which is also 1.
        int timespan = GetZeroTime(1) - timestamp;
        TimeSpan ts = new TimeSpan(0, 0, timespan);
        int days = ts.Days;
        if (ts.Hours > 0 || ts.Minutes > 0 || ts.Seconds > 0)
        {
            days++;
        }
        return days;
    }

    /// <summary>
    /// 转成xx天xx小时xx时
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static string SecondToString(int time)
    {
        string remainTime = string.Empty;
        if (time <= 0)
        {
            return "0秒";
        }

        TimeSpan ts = new TimeSpan(0, 0, time);
        // Zero parts are skipped, so 3605 s gives "1时5秒" and 86400 s gives "1天".
        if (ts.Days > 0)
        {
            remainTime += string.Format("{0}天", ts.Days);
        }
        if (ts.Hours > 0)
        {
            remainTime += string.Format("{0}时", ts.Hours);
        }
        if (ts.Minutes > 0)
        {
            remainTime += string.Format("{0}分", ts.Minutes);
        }
        if (ts.Seconds > 0)
        {
            remainTime += string.Format("{0}秒", ts.Seconds);
        }

        return remainTime;
    }

    /// <summary>
    /// 时间是否是今年
    /// </summary>
    /// <param name="someDate"></param>
    /// <returns></returns>
    public static bool IsThisYear(DateTime someDate)
    {
        return GetDateTime(GetTimeStamp()).Year == someDate.Year;
    }

    /// <summary>
    /// input:0 或者 12    输出将是 第二天[0点或者12点]的时间戳
    /// </summary>
    /// <param name="time"></param>
    public static long IntToStamp(int time)
    {
        int currentTime = GetTimeStamp();
        // Accepts hours 0 to 24 in UTC+8; anything else logs an error and returns the current
        // server time.
        if (time < 0 || time > 24)
        {
            MyDebug.LogError(string.Format("输入错误{0}", time));
            return currentTime;
        }

        int targetCurrentTime = GetZeroTime(0) + (secondesPerHour) * time;

        // Returns the next occurrence of that hour: today's if it is still ahead, otherwise
        // tomorrow's. At 10:00, 12 gives today 12:00 and 0 gives tomorrow 00:00; 24 always gives
        // tomorrow 00:00.
        if (currentTime >= targetCurrentTime)
        {
            return GetZeroTime(1) + (secondesPerHour) * time;
        }
        else
        {
            return targetCurrentTime;
        }
    }


    /// <summary>
    /// 计算两个时间戳的时间间隔 毫秒为单位
    /// </summary>
    /// <param name="utcTimeNew"></param>
    /// <param name="utcTimeold"></param>
    /// <returns></returns>
    public static double DiffTime(System.DateTime utcTimeNew, System.DateTime utcTimeold)
    {

        TimeSpan ts = utcTimeNew - utcTimeold;
        // Positive when utcTimeNew is later; both values are subtracted as given, whatever their
        // Kind.
        return ts.TotalMilliseconds;

    }

    #region
    /// <summary>
    /// 执行到目标时间然后做
    /// </summary>
    /// <param name="TargetTime"></param>
    public static void ToTargetTime(long TargetTime, Action cb)
    {
        // When the target is already reached, cb runs synchronously before this method returns.
        if (GetTimeStamp() >= TargetTime)
        {
            cb?.Invoke();
        }
        else
        {
            ToTargetTimeGetState(TargetTime, cb);
        }
    }

    public static void ToTargetTimeGetState(long TargetTime, Action cb)
    {
        // An empty DOTween sequence acts as a one-second timer; each completion re-checks server
        // time and schedules another, so cb runs up to about a second after the target.
        DOTween.Sequence().SetDelay(1.0f).OnComplete(() =>
        {
            if (GetTimeStamp() >= TargetTime)
            {
                cb?.Invoke();
            }
            else
            {
                ToTargetTimeGetState(TargetTime, cb);
            }
        });
    }
    #endregion

    public static int HourToDays(int hours, bool isCeil = true)
    {

        // With isCeil, 25 h gives 2 days; without it the value truncates, so 25 h gives 1. 48 h
        // gives 2 either way.
        if (isCeil) return Mathf.CeilToInt((float)TimeSpan.FromHours(hours).TotalDays);

        return TimeSpan.FromHours(hours).Days;
    }
}
