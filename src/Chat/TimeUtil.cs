/*
 * Converts compact digit strings laid out as yyyyMMddHHmmss, and counts of Unix seconds, into
 * DateTime values.
 */
using System;



namespace Chat
{
    static class TimeUtil
    {
        /// <summary>
        /// This is the epoch for FromUnixSeconds; it is built without a DateTimeKind, so the
        /// results are unspecified-kind, not UTC.
        /// </summary>
        static DateTime start = new DateTime(1970, 1, 1);
        public static DateTime ParseCompactTimestamp(String timeStr)
        {
            // A field missing from a shorter string stays 0. Hour, minute and second may be 0, but
            // a string shorter than 8 characters leaves month or day at 0, so the DateTime
            // constructor throws. Non-digit characters make int.Parse throw.
            int Year = 0;
            int Month = 0;
            int Day = 0;
            int Hour = 0;
            int Minute = 0;
            int Second = 0;

            if (timeStr.Length >= 4)
            {
                Year = int.Parse(timeStr.Substring(0, 4));
            }
            if (timeStr.Length >= 6)
            {
                Month = int.Parse(timeStr.Substring(4, 2));
            }
            if (timeStr.Length >= 8)
            {
                Day = int.Parse(timeStr.Substring(6, 2));
            }
            if (timeStr.Length >= 10)
            {
                Hour = int.Parse(timeStr.Substring(8, 2));
            }
            if (timeStr.Length >= 12)
            {
                Minute = int.Parse(timeStr.Substring(10, 2));
            }
            if (timeStr.Length >= 14)
            {
                Second = int.Parse(timeStr.Substring(12, 2));
            }

            DateTime dt = new DateTime(Year, Month, Day, Hour, Minute, Second);

            return dt;
        }

        public static DateTime FromUnixSeconds(long times)
        {
            // Adds the seconds to the epoch; for example, 86400 gives one day after it, and a
            // negative value gives an earlier time.
            TimeSpan span = TimeSpan.FromSeconds(times);

            return start +span;
        }

    }
}
