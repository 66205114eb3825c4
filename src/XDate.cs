/*
 * Keeps a clock synced to a given time. Init records a date string and the local time, and NowDate
 * adds the local time elapsed since then to that date. The other Now properties, the comparisons
 * and the day start all derive from NowDate, which parses the stored string again on each read.
 */
using System;

public class XDate
{
    #region Property
    public static DateTime NowDate
    {
        get
        {
            DateTime now = DateTime.Now;
            TimeSpan past = now - _StartDate;
            // Before Init, _StartDate is DateTime's default, so the whole local date since year 1
            // is added to the initial _SetDate value.
            return DateTime.Parse(_SetDate).Add(past);
        }
    }

    public static int NowDay
    {
        get
        {
            return NowDate.Day;
        }
    }

    public static long NowSecond
    {
        get
        {
            // The seconds component, 0 to 59, not a count of seconds.
            return NowDate.Second;
        }
    }

    public static int NowUnixTime
    {
        get
        {
            return GetUnixTime(NowDate);
        }
    }

    public static int NowWeek
    {
        get
        {
            // Sunday is 0 and Saturday is 6.
            return (int)NowDate.DayOfWeek;
        }
    }
    #endregion

    static DateTime _StartDate;
    static string _SetDate = "2000/01/01 00:00:00";

    public static void Init(string NowDate)
    {
        _SetDate = NowDate;
        _StartDate = DateTime.Now;
    }

    /// <summary>
    /// An equal time is neither future nor past.
    /// </summary>
    public static bool IsFuture(DateTime datetime)
    {
        TimeSpan span = (NowDate - datetime);
        return span.TotalSeconds < 0;
    }

    public static bool IsPast(DateTime datetime)
    {
        TimeSpan span = (NowDate - datetime);
        return span.TotalSeconds > 0;
    }

    public static DateTime GetDate(string targetTime)
    {
        return DateTime.Parse(targetTime);
    }

    static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0);
    public static int GetUnixTime(string targetTime)
    {
        return GetUnixTime(DateTime.Parse(targetTime));
    }

    public static int GetUnixTime(DateTime targetTime)
    {
        // A time parsed without zone information has an unspecified kind, which ToUniversalTime
        // treats as local time before the epoch is subtracted.
        targetTime = targetTime.ToUniversalTime();
        return (int)(targetTime - UNIX_EPOCH).TotalSeconds;
    }


    public static DateTime NowDayStart
    {
        get
        {
            int year = NowDate.Year;
            int month = NowDate.Month;
            int day = NowDate.Day;

            // The string is built as month/day/year and read back with the invariant culture, which
            // reads month first.
            string date = month.ToString("D2") + "/" + day.ToString("D2") + "/" + year.ToString("D4") + " 00:00:00";
            return DateTime.Parse(date, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
