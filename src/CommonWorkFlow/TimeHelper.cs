/*
 * Time helpers: the logic loops per second and Unix time stamps.
 */
using System;

namespace CommonWorkFlow
{
    public class TimeHelper
    {
        //每秒逻辑循环次数（帧率）
        public const int GameIndex = 60;

        static readonly DateTime UnixStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        //时间转时间戳（秒）
        public static long ConvertDateTimeInt(DateTime time)
        {
            return (long)(time.ToUniversalTime() - UnixStart).TotalSeconds;
        }

        public static DateTime GetCurrentTime()
        {
            return DateTime.Now;
        }
    }
}
