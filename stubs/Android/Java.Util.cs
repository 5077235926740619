// Stand-in for java.util.TimeZone and java.util.Calendar (Mono.Android's Java.Util): a lenient
// calendar in one zone, months counted from 0, out-of-range fields rolled into the next unit.
using System;

namespace Java.Util
{
    public class TimeZone
    {
        internal TimeZoneInfo Info { get; private set; }

        /// <summary>The device's time zone.</summary>
        public static TimeZone Default => new TimeZone { Info = TimeZoneInfo.Local };
    }

    public class Calendar
    {
        private TimeZone zone;
        private int year, month, day, hour, minute, second, millisecond;

        /// <summary>The current time in that zone.</summary>
        public static Calendar GetInstance(TimeZone zone)
        {
            var now = TimeZoneInfo.ConvertTime(DateTimeOffset.UtcNow, zone.Info);
            var calendar = new Calendar { zone = zone, second = now.Second, millisecond = now.Millisecond };
            calendar.Set(now.Year, now.Month - 1, now.Day, now.Hour, now.Minute);
            return calendar;
        }

        /// <summary>All fields back to the start of 1970, the zone kept.</summary>
        public void Clear()
        {
            Set(1970, 0, 1, 0, 0);
            second = millisecond = 0;
        }

        /// <summary>Leaves seconds and milliseconds as they were.</summary>
        public void Set(int year, int month, int day, int hour, int minute)
        {
            this.year = year;
            this.month = month;
            this.day = day;
            this.hour = hour;
            this.minute = minute;
        }

        /// <summary>Milliseconds since 1970 (UTC) of the wall-clock fields read in this zone.</summary>
        public long TimeInMillis
        {
            get
            {
                var wallClock = new DateTime(year, 1, 1, 0, 0, 0, DateTimeKind.Unspecified)
                    .AddMonths(month).AddDays(day - 1).AddHours(hour).AddMinutes(minute)
                    .AddSeconds(second).AddMilliseconds(millisecond);
                var utc = wallClock - zone.Info.GetUtcOffset(wallClock);
                return (long)(utc - DateTime.UnixEpoch).TotalMilliseconds;
            }
        }
    }
}
